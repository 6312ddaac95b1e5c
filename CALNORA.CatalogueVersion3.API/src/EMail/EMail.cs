/*
 * Gathers what EMailAPI.CreateMessage writes into a message file: recipients become the To header,
 * the subject and each attachment's file name are encoded, and the body goes into a text part.
 */
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.API.EMail
{
    /// <summary>
    /// A mail to hand over to the default mail program.
    /// </summary>
    public class EMail
    {
        private List<Recipient> _recipients;
        private List<Attachment> _attachments;
        private string _subjectText;
        private string _bodyText;

        public List<Recipient> Recipients
        {
            get { return _recipients; }
            set { _recipients = value; }
        }

        public List<Attachment> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; }
        }

        public string SubjectText
        {
            get { return _subjectText; }
            set { _subjectText = value; }
        }

        public string BodyText
        {
            get { return _bodyText; }
            set { _bodyText = value; }
        }

        /// <summary>
        /// Lists and texts start empty rather than null, so a mail with only some members set can
        /// still be written; the setters themselves accept null.
        /// </summary>
        public EMail()
        {
            Recipients = new List<Recipient>();
            Attachments = new List<Attachment>();
            SubjectText = string.Empty;
            BodyText = string.Empty;
        }
    }
}
