/*
 * Defines ten string constants that name message fields: subject, sender address, received time,
 * attachment names and count, the plain, RTF and HTML bodies, an inline-attachment marker and a
 * digitized time.
 */
using System.Security.Cryptography;

using log4net;

using Microsoft.Win32;

namespace TORTEZA.MessagingHelper
{
    public class MessageCLASS
    {
        /// <summary>
        /// Unlike most keys here, this value is capitalized, so any case-sensitive match must use
        /// exactly this spelling.
        /// </summary>
        public const string Subject = "Subject";
        public const string SenderEmailAddress = "senderemailaddress";
        public const string ReceivedDateTime = "receiveddatetime";
        public const string AttachmentsFileName = "attachmentsfilename";
        public const string AttachmentCount = "attachmentcount";
        public const string RTFBody = "rtfbody";
        public const string Body = "body";
        public const string HTMLBody = "htmlbody";
        /// <summary>
        /// This value and the next also keep mixed case, unlike the lowercase field keys above.
        /// </summary>
        public const string STR_INLINE_ATTACHMENT = "InlineAttachment";
        public const string DateTimeDigitized = "DateTimeDigitized";
    }
}
