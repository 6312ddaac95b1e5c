/*
 * Asks the user to confirm removing the downloaded application data and, on OK, runs
 * PurgeApplicationData.Purge on a worker task. IsPurging blocks the OK and Abort conditions until
 * the continuation on the UI thread clears it. That continuation logs any failure, lets every
 * feature report its size and hides the dialog.
 */
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.UserControls;
using System.Threading.Tasks;
using System.Windows;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary>
    /// Asks before the downloaded content is removed (PurgeApplicationData); OK removes it.
    /// </summary>
    public partial class PurgeApplication : GUIDialog
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("PurgeApplication");

        private bool _isPurging;

        #endregion

        #region Constructors

        public PurgeApplication()
        {
            // Both buttons are blocked while the purge runs, so the dialog cannot close before the
            // continuation.
            OKCondition = x => !IsPurging;
            AbortCondition = x => !IsPurging;
            InitializeComponent();

            OkClickedEvent += Enter_Click;
            AbortClickedEvent += Abort_Click;
        }

        #endregion

        #region Properties

        public bool IsPurging
        {
            get { return _isPurging; }
            set { _isPurging = value; }
        }

        #endregion

        #region Methods

        private void Abort_Click()
        {
            RaiseDialogHideIsRequested();
        }

        /// <summary>
        /// The purge runs beside the window; afterwards the features show their new size.
        /// </summary>
        private void Enter_Click()
        {
            IsPurging = true;
            PurgeBusy.Visibility = Visibility.Visible;

            // The continuation runs on the UI thread. A failed purge is only logged, so the sizes
            // are refreshed and the dialog closes whether the purge worked or not.
            Task.Run(() => PurgeApplicationData.Purge()).ContinueWith(purge =>
            {
                IsPurging = false;
                PurgeBusy.Visibility = Visibility.Collapsed;
                if (purge.Exception != null)
                {
                    Log.Error(string.Format("Unable to purge the application data due to: {0}", purge.Exception.GetBaseException().Message), purge.Exception);
                }

                CurrentRuntime.Features.FeatureList.ForEach(feature => feature.RaiseSizeChange());
                RaiseDialogHideIsRequested();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
