/*
 * Builds the commands behind the contact view: opening the web page, mailing log files to
 * technical support, mailing an invitation request to a Yammer group, and zooming in and out. The
 * constructor prepares subjects and recipients once. It ties each command's enabled state to a
 * flag read from the view, then registers keyboard shortcuts by reflection over its own public
 * properties. The two mail commands share one recipient list and one EMail object. Each send fills
 * them just before sending and empties them right after, so every send starts from an empty list.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using CALNORA.CatalogueVersion3.API.EMail;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Views.Controls;
using System.Collections.Generic;
using log4net;
using System.IO;
using System.Reflection;

namespace CALNORA.CatalogueVersion3.ViewModels.Commands
{
    public class ContactContentCommands
    {
        #region Logger
        private static readonly ILog Log = LogManager.GetLogger("ContactContentCommands");
        #endregion


        #region Private Fields

        /// <summary>
        /// Built once in the constructor, so the date and time in the subject mark when this object
        /// was created, not when a mail is sent.
        /// </summary>
        private string Subject;
        private string YammGroupSubject;
        Recipient CALNORARecipient;
        Recipient WGRecipient;
        Recipient CALNORAYammerRecipient;

        /// <summary>
        /// Shared by both mail commands; cleared after each send so recipients from one send do not
        /// carry into the next.
        /// </summary>
        List<Recipient> recipientsList;
        /// <summary>
        /// One EMail instance reused by both mail commands; recipients and subject are overwritten
        /// per send.
        /// </summary>
        EMail LogMail;
        #endregion

        #region Public Properties

        public DelegateCommand GoToWebPage
        {
            get;
            private set;
        }

        public DelegateCommand SendEmailToSupport
        {
            get;
            private set;
        }

        public DelegateCommand SendEmailInvitationRequestsToYammerGroup
        {
            get; private set;
        }
        
        public DelegateCommand ZoomIn
        {
            get;
            private set;
        }

        public DelegateCommand ZoomOut
        {
            get;
            private set;
        }

        #endregion

        #region Constructor  

        public ContactContentCommands(ContactContent view)
        {
            Subject = string.Format("{0} {1} {2}", CurrentLanguage.EmailTechnicalSupportSubject, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
            YammGroupSubject = string.Format("{0} {1} {2}", CurrentLanguage.EmailInvitationRequestsToYammerGroupSubject, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
            CALNORARecipient = new Recipient(CurrentLanguage.EmailTechnicalSupportRecipientCALNORA);
            WGRecipient = new Recipient(CurrentLanguage.EmailTechnicalSupportRecipientMELVINEX);
            CALNORAYammerRecipient = new Recipient(CurrentLanguage.EmailYammerGroupRecipientMELVINEX);

            recipientsList = new List<Recipient>();
            LogMail = new EMail();

            //Predicates
            Predicate<object> goToWebPagePredicate = delegate(object resultObject) { return true; };

            // These predicates read the view's flags each time they are evaluated, so the commands
            // follow the view's current state.
            Predicate<object> zoomInPredicate = delegate(object resultObject)
            {
                return view.IsZoomInPossible;
            };

            Predicate<object> zoomOutPredicate = delegate(object resultObject)
            {
                return view.IsZoomOutPossible;
            };

            Predicate<object> sendLogFilesPredicate = delegate(object resultObject)
            {
                return view.IsSendPerMailPossible;
            };

            //Action
            GoToWebPage = new DelegateCommand("Open Publications", delegate(object f) { Process.Start(CurrentLanguage.UrlWebPageCALNORA); }, goToWebPagePredicate, new KeyGesture(Key.W, ModifierKeys.Control));
            
            // Ctrl+H. Adds both support recipients and attaches what the view's
            // CreateLogAttachment returns. It keeps the lock screen up during the send, then
            // resets the shared state and hides the screen.
            SendEmailToSupport = new DelegateCommand("Send E-Mail to technical support", delegate(object f) 
            {
                recipientsList.Add(CALNORARecipient);
                recipientsList.Add(WGRecipient);

                LogMail.Attachments = view.CreateLogAttachment();
                LogMail.Recipients = recipientsList;
                LogMail.SubjectText = Subject;

                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();
                EMailAPI.SendEmail(LogMail);

                // The attachment list is emptied in place on the object the view returned.
                recipientsList.Clear();
                LogMail.Attachments.Clear();

                // Removes the zipped log file from the local temp folder after sending; a failed
                // delete is only logged, so the dialog screen below is still hidden.
                if (File.Exists(LocalDirectories.Folder_LocalTemp_AbsolutPath + "\\CALNORALogfiles.zip"))
                {
                    try
                    {
                        File.Delete(LocalDirectories.Folder_LocalTemp_AbsolutPath + "\\CALNORALogfiles.zip");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(string.Format("Unable to delete CALNORALogfiles.zip due to: {0}", ex.Message), ex);
                    }
                }

                CurrentRuntime.MainWindow.HideCurrentDialogScreen();
            }, sendLogFilesPredicate, new KeyGesture(Key.H, ModifierKeys.Control));

            // Sets no attachments itself, so it mails whatever list LogMail currently holds; after
            // a support mail that list is empty, and the null-conditional clear covers a list that
            // was never set.
            SendEmailInvitationRequestsToYammerGroup = new DelegateCommand("Send E-Mail requests to Yammer group", delegate (object f)
            {
                recipientsList.Add(CALNORAYammerRecipient);
                LogMail.Recipients = recipientsList;
                LogMail.SubjectText = YammGroupSubject;
                CurrentRuntime.MainWindow.ShowApplicationLockedScreen();
                EMailAPI.SendEmail(LogMail);
                recipientsList.Clear();
                LogMail.Attachments?.Clear();
                CurrentRuntime.MainWindow.HideCurrentDialogScreen();
            }, sendLogFilesPredicate, null);

            ZoomIn = new DelegateCommand("Zoom In", delegate(object f) { view.ZoomIn(); }, zoomInPredicate, new KeyGesture(Key.OemPlus, ModifierKeys.Control));
            // Ctrl+Plus and Ctrl+Minus call the view's zoom methods, each enabled only while the
            // view reports that zoom direction as possible.
            ZoomOut = new DelegateCommand("Zoom In", delegate(object f) { view.ZoomOut(); }, zoomOutPredicate, new KeyGesture(Key.OemMinus, ModifierKeys.Control));

            // Must come last, since registration reads the already assigned command properties by
            // reflection.
            RegisterInputBindings(view);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers the commands' keyboard shortcuts as input bindings of the view
        /// </summary>
        private void RegisterInputBindings(ContactContent view)
        {
            // Covers every public property of this class, that is, the five commands. A value that
            // is null or not a BaseCommand throws, is logged, and the loop moves to the next
            // property.
            foreach (PropertyInfo commandMember in typeof(ContactContentCommands).GetProperties())
            {
                try
                {
                    BaseCommand command = (BaseCommand)commandMember.GetValue(this, null);
                    if (command.InputBinding != null)
                    {
                        view.InputBindings.Add(command.InputBinding);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to register input bindings to view '{0}' due to: {1}", view.ToString(), ex.Message), ex);
                }
            }
        }

        #endregion

    }
}
