using System;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using Logger;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Conversions of message bodies and messages
    /// </summary>
    public class MailManipulator
    {
        private const string CLASS_NAME = "MailManipulator";
        /// <summary>
        /// Static, so all instances share one logger, created the first time the class is used.
        /// </summary>
        private static ExceptionLogger m_objLog = new ExceptionLogger("MessagingHelper");

        /// <summary>
        /// Returns the HTML of an RTF body ("" when it cannot be converted)
        /// </summary>
        public string convertRTF_To_HTML(string p_strRtf)
        {
            try
            {
                // Null or empty input returns "" without calling the converter.
                if (!string.IsNullOrEmpty(p_strRtf))
                    return RtfPipe.Rtf.ToHtml(p_strRtf);
            }
            catch (Exception ex)
            {
                m_objLog.LogError(CLASS_NAME, "convertRTF_To_HTML", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes a mail (e.g. one embedded in another item) as an Outlook message file at p_strMsgFilePath:
        /// subject, sender, recipients, date (SentOn, else ReceivedDateTime) and body (HTML, else RTF as HTML, and text)
        /// </summary>
        /// <returns>True when the file was written</returns>
        public bool convertEmailItemToMsg(ref Mail p_objMail, string p_strMsgFilePath, string p_strTempFolder)
        {
            try
            {
                // A MIME message is built first and then converted, so the library fills the
                // message file's properties from the MIME fields.
                using (MailMessage f_objMessage = new MailMessage())
                {
                    f_objMessage.Subject = p_objMail.Subject ?? string.Empty;
                    if (!string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                        f_objMessage.From = new MailAddress(p_objMail.SenderEmailAddress, true);
                    addRecipients(f_objMessage.To, p_objMail.To);
                    addRecipients(f_objMessage.CC, p_objMail.CC);
                    addRecipients(f_objMessage.Bcc, p_objMail.BCC);
                    // DateTime.MinValue means unset. When both dates are unset, the message keeps
                    // its own default date.
                    if (p_objMail.SentOn != DateTime.MinValue)
                        f_objMessage.Date = p_objMail.SentOn;
                    else if (p_objMail.ReceivedDateTime != DateTime.MinValue)
                        f_objMessage.Date = p_objMail.ReceivedDateTime;
                    if (!string.IsNullOrEmpty(p_objMail.Body))
                        f_objMessage.Body = p_objMail.Body;
                    // RTF is used only when HTML is empty. A failed conversion gives "", and then
                    // no HTML body is set.
                    string f_strHtml = string.IsNullOrEmpty(p_objMail.HTMLBody) ? convertRTF_To_HTML(p_objMail.RTFBody) : p_objMail.HTMLBody;
                    if (!string.IsNullOrEmpty(f_strHtml))
                    {
                        f_objMessage.HtmlBody = f_strHtml;
                        f_objMessage.IsBodyHtml = true;
                    }
                    using (MapiMessage f_objMsg = MapiMessage.FromMailMessage(f_objMessage, MapiConversionOptions.UnicodeFormat))
                        f_objMsg.Save(p_strMsgFilePath);
                }
                // True only when Save returned without throwing.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad path or address, is logged and reported as false.
                // The caller decides whether to go on.
                m_objLog.LogError(CLASS_NAME, "convertEmailItemToMsg", "Mail not written to " + p_strMsgFilePath, ex);
                return false;
            }
        }

        /// <summary>
        /// Adds the addresses of a list separated by ';' or ','
        /// </summary>
        private static void addRecipients(MailAddressCollection p_objList, string p_strAddresses)
        {
            if (string.IsNullOrEmpty(p_strAddresses))
                return;
            // "a; b,,c" gives "a", "b" and "c". Empty and blank entries are dropped, and each
            // entry is trimmed before it is parsed.
            foreach (string f_strAddress in p_strAddresses.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                if (!string.IsNullOrEmpty(f_strAddress.Trim()))
                    p_objList.Add(new MailAddress(f_strAddress.Trim(), true));
        }
    }
}
