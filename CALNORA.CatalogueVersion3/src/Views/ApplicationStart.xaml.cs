using System.ComponentModel;
using System.Windows;
using log4net;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.ViewModels.Views;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The start window. It loads the catalogue (ApplicationStartViewModel.startAplicationLoading)
    /// on a background worker and shows the step it is at; when loading is done it opens the main
    /// window, when loading fails it ends the application.
    /// </summary>
    public partial class ApplicationStart : Window
    {
        private static readonly ILog Log = LogManager.GetLogger("ApplicationStart");

        private ApplicationStartViewModel _viewModel;
        private BackgroundWorker _loadingWorker;

        public ApplicationStartViewModel ViewModel
        {
            get { return _viewModel; }
            private set { _viewModel = value; }
        }

        /// <summary>
        /// The databases and the language dictionary must be ready, because the view model reads
        /// both when it is built.
        /// </summary>
        public ApplicationStart()
        {
            InitializeComponent();

            ViewModel = new ApplicationStartViewModel(this);
            DataContext = ViewModel;

            Loaded += ApplicationStart_Loaded;
        }

        private void ApplicationStart_Loaded(object sender, RoutedEventArgs e)
        {
            _loadingWorker = new BackgroundWorker();
            _loadingWorker.DoWork += ViewModel.startAplicationLoading;
            _loadingWorker.RunWorkerCompleted += LoadingWorker_RunWorkerCompleted;
            _loadingWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread.
        /// </summary>
        private void LoadingWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log.Error(string.Format("Loading the application failed due to: {0}", e.Error.Message), e.Error);
                MessageBox.Show(CurrentLanguage.MessageApplicationStartFailed, CurrentLanguage.WordForApplicationError);
                ViewModel.ExitApplication();
                return;
            }

            ViewModel.StartApplication();
        }

        private void SkipSolrIndexUpdate_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SolrIndexUpdateCanceled();
        }
    }
}
