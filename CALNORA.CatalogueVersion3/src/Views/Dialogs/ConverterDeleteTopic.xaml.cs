/*
 * Asks for confirmation before deleting a converter topic. OK is allowed only while a topic is
 * held. Enter deletes it through the converter database, clears it, and requests that the dialog
 * be hidden. Abort clears the topic without deleting. A failed delete is logged and the dialog
 * stays open with the topic kept.
 */
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;
using System;
using log4net;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    public partial class ConverterDeleteTopic : GUIDialog
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("ConverterDeleteTopic");

        private Topic _internalTopic;

        #endregion

        #region Constructors and Destructors

        public ConverterDeleteTopic(Topic topic)
        {
            // The delegate ignores its argument and only checks whether a topic is still held.
            OKCondition = x => OKConditionChecker();
            InitializeComponent();
            InternalTopic = topic;
        }

        #endregion

        #region Properties

        public Topic InternalTopic
        {
            get { return _internalTopic; }
            set { _internalTopic = value; }
        }

        #endregion

        #region Methods

        private bool OKConditionChecker()
        {
            if (InternalTopic != null)
            {
                return true;
            }
            return false;
        }

        private void Abort_Click()
        {
            // Clearing the topic also makes OKConditionChecker return false.
            InternalTopic = null;
            RaiseDialogHideIsRequested();
        }

        private void Enter_Click()
        {
            try
            {
                CurrentRuntime.Databases.ConverterDatabase.DeleteAnTopic(InternalTopic);
                // Cleared and hidden only after a successful delete; an exception skips both
                // steps.
                InternalTopic = null;
                RaiseDialogHideIsRequested();
            }
            catch (Exception e)
            {
                // The topic is still set at this point, so its ID can be logged.
                Log.Error(string.Format("Unable to delete topic with id '{0}' due to: {1}", InternalTopic.ID, e.Message), e);
            }
        }

        #endregion
    }
}
