/*
 * A WPF dialog that starts an asset export to a given path on a background thread, shows its
 * progress and closes or aborts it. The constructor creates an ExportAssetData for the path and
 * subscribes to its events, which feed the queue counters and the remaining-time text shown by the
 * bindings. The first OK click locks the URL-check box, shows Abort and starts the export thread.
 * When the export raises ExportEnding, the dialog re-enables OK, hides Abort, opens the export
 * path and forwards the event. Any later OK click, like Abort, disposes the export and closes the
 * dialog.
 */
using System;
using System.Windows;
using CALNORA.CatalogueVersion3.Features;
using CALNORA.CatalogueVersion3.UserControls;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for AssetsExportStateDialog.xaml
    /// </summary>
    public partial class AssetsExportStateDialog
    {
        /// <summary>
        /// Invoked last by the export's end handler, and only if something has subscribed.
        /// </summary>
        public Action ExportEnding;
        bool _exported = false;
        /// <summary>
        /// Queue totals and positions for the whole export and for the current step, all starting
        /// at zero.
        /// </summary>
        int _queueSize = 0, _queueState = 0, _queueStepSize = 0, _queueStepState = 0;
        private bool _isOKConditions;
        private bool _isAbortConditions;
        private string _stateDialogTitle;
        private ExportAssetData _exportAssetData;
        /// <summary>
        /// Holds minutes, not seconds: the RemainingSeconds setter divides by 60 before storing.
        /// </summary>
        private double _remainingMinutes;
        private string _remainingTime;

        public bool Exported
        {
            get { return _exported; }
            set { _exported = value; }
        }
        public int QueueSize
        {
            get { return _queueSize; }
            set 
            {
                _queueSize = value;
                RaisePropertyChanged("QueueSize");
            }
        }

        public int QueueState
        {
            get { return _queueState; }
            set 
            {
                _queueState = value;
                RaisePropertyChanged("QueueState");
            }
        }
       
        public int QueueStepSize
        {
            get { return _queueStepSize; }
            set 
            {
                _queueStepSize = value; 
                RaisePropertyChanged("QueueStepSize");
            }
        }
        
        public int QueueStepState
        {
            get { return _queueStepState; }
            set
            {
                _queueStepState = value;
                RaisePropertyChanged("QueueStepState");
            }
        }

        public bool IsOkConditions
        {
            get
            {
                return _isOKConditions;
            }
            set
            {
                _isOKConditions = value;
                RaisePropertyChanged("IsOkConditions");
            }
        }
        public bool IsAbortConditions
        {
            get
            {
                return _isAbortConditions;
            }
            set
            {
                _isAbortConditions = value;
                RaisePropertyChanged("IsAbortConditions");
            }
        }
        public string StateDialogTitle
        {
            get { return _stateDialogTitle; }
            set
            {
                _stateDialogTitle = value;
                RaisePropertyChanged("StateDialogTitle");
                // Copies the text into the window title as well, so the title and bound controls
                // stay in step.
                Title = _stateDialogTitle;
            }
        }
        public ExportAssetData ExportAssetDataToCSV
        {
            get { return _exportAssetData; }
            private set { _exportAssetData = value; }
        }
        /// <summary>
        /// The getter returns the stored minutes, so the setter's own reads of RemainingSeconds
        /// work in minutes.
        /// </summary>
        public double RemainingSeconds
        {
            get { return _remainingMinutes; }
            set
            {
                _remainingMinutes = value / 60d;
                // Example: 7500 s gives 125 min, which is over 60, so the text is " 2 h" (125 / 60
                // = 2.08, truncated); 1800 s gives 30 min and " 30 min".
                if (_remainingMinutes > 60d)
                {
                    RemainingTime = String.Format(" {0} h", Math.Truncate(RemainingSeconds / 60d));
                }
                else
                {
                    RemainingTime = String.Format(" {0} min", Math.Truncate(RemainingSeconds));
                }
                RaisePropertyChanged("RemainingSeconds");
            }
        }
        public string RemainingTime
        {
            get { return _remainingTime; }
            set
            {
                _remainingTime = value;
                RaisePropertyChanged("RemainingTime");
            }
        }
        /// <summary>
        /// The order matters: the export object must exist before its events are wired.
        /// </summary>
        public AssetsExportStateDialog(string exportPath)
        {
            InitializeComponent();
            InitializeNewProperties();
            InitilizeExportAssetData(exportPath);
            InitializeExportAssatDataEvents();
            // OK is visible and enabled from the start, because the first OK click is what starts
            // the export.
            ShowOkButton();
            SetOkConditionsTrue();

            // These delegates read the flags each time they are called, so setting IsOkConditions
            // or IsAbortConditions later changes their result.
            OKCondition = x => IsOkConditions;
            AbortCondition = x => IsAbortConditions;
            OkClickedEvent += OKClick;
            base.AbortClickedEvent += AbortExport;

        }

        public void ProgressBar_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void InitializeNewProperties()
        {
            QueueSize = 0;
            QueueState = 0;
            QueueStepState = 0;
            QueueStepSize = 0;
        }

        private void InitilizeExportAssetData(string exportPath)
        {
            _exportAssetData = new ExportAssetData(exportPath);
        }


        /// <summary>
        /// Subscribes the dialog to the export's events; the handlers attached to ExportEnding run
        /// in the order added.
        /// </summary>
        private void InitializeExportAssatDataEvents()
        {
            _exportAssetData.ExportEnding += ()=>SetOkConditionsTrue();
            _exportAssetData.ExportEnding += () => ShowOkButton();
            _exportAssetData.ExportEnding += () => HideAbortButton();
            // Process.Start opens the exported path with the shell's default handler once the
            // export ends.
            _exportAssetData.ExportEnding += () => { Process.Start(_exportAssetData.ExportToPath); };
            _exportAssetData.ExportEnding += () => { if (ExportEnding != null) ExportEnding(); };

            // The progress events map one-to-one onto the bound counter and time properties.
            _exportAssetData.QueueStateEvent += ChangeQueueState;
            _exportAssetData.QueueSizeEvent += ChangeQueueSize;
            _exportAssetData.StepSizeEvent += ChangeQueueStepSize;
            _exportAssetData.StepStateEvent += ChangeQueueStepState;
            _exportAssetData.RemainingSecondsEvent += ChangeRemainingSeconds;
        }

        
        /// <summary>
        /// set OkCondition to true
        /// </summary>
        public void SetOkConditionsTrue()
        {
            IsOkConditions = true;
        }
        /// <summary>
        /// set OkCondition to false
        /// </summary>
        public void SetOkConditionsFalse()
        {
            IsOkConditions = false;
        }
        /// <summary>
        /// set AbortCondition to True
        /// </summary>
        public void SetAbortConditionsTrue()
        {
            IsAbortConditions = true;
        }
        /// <summary>
        /// Set AbortCondition to False
        /// </summary>
        public void SetAbortConditionsFalse()
        {
            IsAbortConditions = false;
        }
        /// <summary>
        /// Set Visibility of OK button
        /// </summary>
        public void ShowOkButton()
        {
            // Dispatcher.Invoke runs the change on the dialog's UI thread, so this can be called
            // from any thread, including the export thread.
            Dispatcher.Invoke(() => IsButtonOKVisible = true);
        }
        /// <summary>
        /// Hide Abort Button
        /// </summary>
        public void HideAbortButton()
        {
            Dispatcher.Invoke(() => IsButtonAbortVisible = false);
        }
        /// <summary>
        /// Show Abort Button
        /// </summary>
        public void ShowAbortButton()
        {
            Dispatcher.Invoke(() => IsButtonAbortVisible = true);
        }
        /// <summary>
        /// Close State Dialog
        /// </summary>
        public void CloseStateDialog()
        {
            // Marshals the close onto the UI thread for the same reason as the button helpers.
            Dispatcher.Invoke(() => CloseDialog());
            
        }
        /// <summary>
        /// Change Queue State
        /// </summary>
        /// <param name="queueState"></param>
        public void ChangeQueueState(int queueState)
        {
            QueueState = queueState;
            
        }
        /// <summary>
        /// Change Queue Size
        /// </summary>
        /// <param name="queueSize"></param>
        public void ChangeQueueSize(int queueSize)
        {
            QueueSize = queueSize;
        }
        /// <summary>
        /// Change Queue Step State
        /// </summary>
        /// <param name="queueStepState"></param>
        public void ChangeQueueStepState(int queueStepState)
        {
            QueueStepState = queueStepState;
        }

        /// <summary>
        /// Change Queue Step Size
        /// </summary>
        /// <param name="queueStepSize"></param>
        public void ChangeQueueStepSize(int queueStepSize)
        {
            QueueStepSize = queueStepSize;
        }

        /// <summary>
        /// Change Remaining Seconds
        /// </summary>
        /// <param name="seconds"></param>
        public void ChangeRemainingSeconds(double seconds)
        {
            RemainingSeconds = seconds;
        }

        /// <summary>
        /// The OK button has two roles: it starts the export the first time, and afterwards it
        /// behaves like Abort.
        /// </summary>
        private void OKClick()
        {
            if (!Exported)
            {
                SetOkConditionsFalse();
                // Locks the URL-check option so it can't change after its value has been handed to
                // the export.
                cbUrlCheck.IsEnabled = false;
                ShowAbortButton();
                SetAbortConditionsTrue();
                // IsChecked is a nullable bool; comparing it with true turns an unset state into
                // false.
                _exportAssetData.UrlCheck = cbUrlCheck.IsChecked == true;
                // The export runs on a separate thread so the UI thread stays free to show
                // progress.
                Thread thread = new Thread(StartExportThread);
                thread.Start();
                // Exported is set once and never reset, so every later OK click goes to
                // AbortExport.
                Exported = true;

            }
            else
            {
                AbortExport();
            }
        }

        /// <summary>
        /// Disposes the export and closes the dialog; reached both from the Abort button and from
        /// OK after the export has started.
        /// </summary>
        private void AbortExport()
        {
            _exportAssetData.Dispose();
            CloseStateDialog();
        }

        /// <summary>
        /// Entry point of the export thread; it runs StartExport on that thread, and the UI is
        /// updated only through the subscribed events.
        /// </summary>
        public void StartExportThread()
        {
            _exportAssetData.StartExport();
        }

    }
}
