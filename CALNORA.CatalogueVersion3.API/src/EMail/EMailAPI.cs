/*
 * Builds a MIME message from an EMail, writes it to a uniquely named .eml file in the local temp
 * export folder and asks the shell to open that file. The asset overloads turn each asset's
 * document path into an attachment and pass the mail on to SendEmail(EMail), which calls
 * CreateMessage. CreateMessage uses EncodeHeader for the subject and file names and EncodeBase64
 * for the body and file contents. Failures are logged and reported as false, never thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Assets;
using log4net;

namespace CALNORA.CatalogueVersion3.API.EMail
{
    /// <summary>
    /// Hands a mail to the default mail program: the mail is written as an unsent message file
    /// (.eml, MIME) with its attachments into the local temp export folder, and that file is
    /// opened, so the user's mail program shows it ready to send.
    /// </summary>
    public static class EMailAPI
    {
        private const string MessageFileExtension = ".eml";
        /// <summary>
        /// RFC 2045 limits base64 lines to 76 characters, so EncodeBase64 breaks its output at this
        /// length.
        /// </summary>
        private const int Base64LineLength = 76;

        private static readonly ILog Log = LogManager.GetLogger("EMailAPI");

        /// <summary>
        /// A mail with the documents of the assets attached.
        /// </summary>
        public static bool SendEmail(string subject, string body, List<Asset> assets)
        {
            EMail mail = new EMail();
            mail.SubjectText = subject;
            mail.BodyText = body;
            // Recipients stay empty, so the To header is blank and the user fills it in; a
            // document that is not on disk is dropped later by CreateMessage.
            mail.Attachments = assets.Select(asset => new Attachment(asset.GetLocalDocumentFilePath())).ToList();
            return SendEmail(mail);
        }

        public static bool SendEmail(string subject, string body, Asset asset)
        {
            return SendEmail(subject, body, new List<Asset> { asset });
        }

        public static bool SendEmail(EMail mail)
        {
            try
            {
                Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_Export_AbsolutPath);
                // A new GUID for each message puts it in its own file, so no earlier message file
                // is overwritten.
                string messageFilePath = LocalDirectories.Folder_LocalTemp_Export_AbsolutPath + LocalDirectories.DirectorySeparator + Guid.NewGuid() + MessageFileExtension;
                // Subject, body and file names are all base64 text, so ASCII is enough to hold
                // them.
                File.WriteAllText(messageFilePath, CreateMessage(mail), Encoding.ASCII);

                // UseShellExecute is needed to open a file with its associated program instead of
                // running it; the X-Unsent header asks mail programs that honour it to show the
                // message as a draft.
                Process.Start(new ProcessStartInfo(messageFilePath) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to hand over the mail '{0}' due to: {1}", mail.SubjectText, ex.Message), ex);
            }
            return false;
        }

        /// <summary>
        /// The MIME text of the mail: a text part and one part for each existing attachment.
        /// </summary>
        private static string CreateMessage(EMail mail)
        {
            // Message lines start with "--" only at boundaries: base64 text has no '-', so the
            // boundary cannot occur inside a part.
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            StringBuilder message = new StringBuilder();
            message.Append("X-Unsent: 1\r\n");
            message.AppendFormat("To: {0}\r\n", string.Join(", ", mail.Recipients.Select(recipient => recipient.Address)));
            message.AppendFormat("Subject: {0}\r\n", EncodeHeader(mail.SubjectText));
            message.Append("MIME-Version: 1.0\r\n");
            message.AppendFormat("Content-Type: multipart/mixed; boundary=\"{0}\"\r\n\r\n", boundary);

            message.AppendFormat("--{0}\r\n", boundary);
            message.Append("Content-Type: text/plain; charset=utf-8\r\n");
            message.Append("Content-Transfer-Encoding: base64\r\n\r\n");
            message.Append(EncodeBase64(Encoding.UTF8.GetBytes(mail.BodyText ?? string.Empty)));

            // Attachments whose file is missing are skipped without a log entry, so the message
            // can hold fewer attachments than the list.
            foreach (Attachment attachment in mail.Attachments.Where(attachment => File.Exists(attachment.FilePath)))
            {
                string fileName = EncodeHeader(Path.GetFileName(attachment.FilePath));
                message.AppendFormat("--{0}\r\n", boundary);
                message.AppendFormat("Content-Type: application/octet-stream; name=\"{0}\"\r\n", fileName);
                message.Append("Content-Transfer-Encoding: base64\r\n");
                message.AppendFormat("Content-Disposition: attachment; filename=\"{0}\"\r\n\r\n", fileName);
                message.Append(EncodeBase64(File.ReadAllBytes(attachment.FilePath)));
            }

            message.AppendFormat("--{0}--\r\n", boundary);
            return message.ToString();
        }

        private static string EncodeHeader(string text)
        {
            // Example: "Test" gives the UTF-8 bytes 54 65 73 74, base64 "VGVzdA==", and so
            // "=?utf-8?B?VGVzdA==?="; null becomes an encoded empty string.
            return string.Format("=?utf-8?B?{0}?=", Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        private static string EncodeBase64(byte[] content)
        {
            string base64 = Convert.ToBase64String(content);
            StringBuilder lines = new StringBuilder();
            // Example: 200 base64 characters give lines of 76, 76 and 48 characters, each ended by
            // CRLF; empty content gives an empty string.
            for (int start = 0; start < base64.Length; start += Base64LineLength)
            {
                lines.Append(base64, start, Math.Min(Base64LineLength, base64.Length - start)).Append("\r\n");
            }
            return lines.ToString();
        }
    }
}
