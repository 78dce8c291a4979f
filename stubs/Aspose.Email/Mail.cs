// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// .eml / .emlx files are read through MimeKit, .msg files through MsgReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Text;
using Aspose.Email.Outlook;

namespace Aspose.Email
{
    /// <summary>
    /// This stub's License has no members, so nothing here applies a licence file. Aspose.Email's
    /// License offers SetLicense for that.
    /// </summary>
    public class License
    {
    }
}

namespace Aspose.Email.Mail
{
    #region Addresses
    public class MailAddress
    {
        internal string DisplayName;
        public string Address { get; }

        public MailAddress(string p_strAddress) : this(p_strAddress, false)
        {
        }

        // p_bIgnoreSmtpCheck: the text need not be an SMTP address (Notes names such as "CN=A B/O=Org")
        public MailAddress(string p_strAddress, bool p_bIgnoreSmtpCheck)
        {
            MailAddressText objText = new MailAddressText(p_strAddress ?? "");
            if (!p_bIgnoreSmtpCheck && objText.Address.IndexOf('@') <= 0) throw new FormatException("'" + p_strAddress + "' is not a valid e-mail address.");
            Address = objText.Address;
            DisplayName = objText.DisplayName;
        }

        internal MailAddress(string p_strAddress, string p_strDisplayName)
        {
            Address = p_strAddress ?? "";
            DisplayName = p_strDisplayName ?? "";
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? Address : DisplayName + " <" + Address + ">";
        }
    }

    public class MailAddressCollection : List<MailAddress>
    {
        public void Add(string p_strAddress)
        {
            Add(new MailAddress(p_strAddress));
        }

        public static implicit operator MailAddressCollection(MailAddress p_objAddress)
        {
            return new MailAddressCollection { p_objAddress };
        }
    }

    // Numbered in the order of TORTEZA Mail.Importance: 0 Normal, 1 High, 2 Low
    public enum MailPriority { Normal = 0, High = 1, Low = 2 }
    #endregion Addresses

    #region Attachments and views
    // Content held in a stream; disposing closes the stream and the content can no longer be read
    public abstract class AttachmentBase : IDisposable
    {
        internal string Name;
        internal MemoryStream m_objContent;

        internal AttachmentBase(byte[] p_arrData, string p_strName)
        {
            m_objContent = new MemoryStream(p_arrData, false);
            Name = p_strName;
        }

        internal byte[] Data
        {
            get
            {
                if (!m_objContent.CanRead) throw new ObjectDisposedException(Name, "The content of a disposed attachment or view can no longer be read.");
                return m_objContent.ToArray();
            }
        }

        public void Dispose()
        {
            m_objContent.Dispose();
        }
    }

    public class Attachment : AttachmentBase
    {
        public Attachment(string p_strFileName) : base(File.ReadAllBytes(p_strFileName), Path.GetFileName(p_strFileName))
        {
        }

        internal Attachment(byte[] p_arrData, string p_strName) : base(p_arrData, p_strName)
        {
        }
    }

    public class LinkedResource : AttachmentBase
    {
        public string ContentId;
        public ContentType ContentType;

        public LinkedResource(string p_strFileName) : this(File.ReadAllBytes(p_strFileName), Path.GetFileName(p_strFileName), MediaTypeNames.Application.Octet)
        {
        }

        internal LinkedResource(byte[] p_arrData, string p_strName, string p_strMediaType) : base(p_arrData, p_strName)
        {
            ContentType = new ContentType(p_strMediaType) { Name = p_strName };
        }
    }

    public class LinkedResourceCollection : List<LinkedResource>
    {
    }

    public class AlternateView : AttachmentBase
    {
        internal string MediaType;
        Encoding m_objEncoding;

        AlternateView(string p_strContent, Encoding p_objEncoding, string p_strMediaType) : base(p_objEncoding.GetBytes(p_strContent ?? ""), null)
        {
            m_objEncoding = p_objEncoding;
            MediaType = p_strMediaType;
        }

        internal string Text { get { return m_objEncoding.GetString(Data); } }

        public static AlternateView CreateAlternateViewFromString(string p_strContent, Encoding p_objEncoding, string p_strMediaType)
        {
            return new AlternateView(p_strContent, p_objEncoding ?? Encoding.UTF8, p_strMediaType);
        }
    }

    public class AlternateViewCollection : List<AlternateView>
    {
    }
    #endregion Attachments and views

    #region Load options
    public class EmlLoadOptions
    {
    }

    public class EmlxLoadOptions
    {
    }

    public class MsgLoadOptions
    {
    }
    #endregion Load options

    #region MailMessage
    public class MailMessage : IDisposable
    {
        public string Subject, Body, HtmlBody;
        public bool IsBodyHtml;
        public MailAddress From;
        public MailAddressCollection To = new MailAddressCollection(), CC = new MailAddressCollection(), Bcc = new MailAddressCollection(), ReplyToList = new MailAddressCollection();
        public DateTime Date;
        public MailPriority Priority;
        public Encoding BodyEncoding, SubjectEncoding;
        public LinkedResourceCollection LinkedResources = new LinkedResourceCollection();
        public AlternateViewCollection AlternateViews = new AlternateViewCollection();
        /// <summary>
        /// Attachments is internal in this stub, so callers outside the assembly can only add
        /// through AddAttachment. In Aspose.Email, MailMessage.Attachments is a public collection.
        /// </summary>
        internal List<Attachment> Attachments = new List<Attachment>();

        public void AddAlternateView(AlternateView p_objView)
        {
            AlternateViews.Add(p_objView);
        }

        public void AddAttachment(Attachment p_objAttachment)
        {
            Attachments.Add(p_objAttachment);
        }

        public void Dispose()
        {
            foreach (AttachmentBase objPart in Attachments.Cast<AttachmentBase>().Concat(LinkedResources).Concat(AlternateViews)) objPart.Dispose();
        }

        #region Load
        /// <summary>
        /// The options argument is ignored here, as in the other two Load overloads. Aspose.Email
        /// reads its load options to steer how the file is parsed.
        /// </summary>
        public static MailMessage Load(string p_strPath, EmlLoadOptions p_objOptions)
        {
            return FromMime(MimeKit.MimeMessage.Load(p_strPath));
        }

        // .emlx: a line with the byte count of the message, the message, then an XML property list
        public static MailMessage Load(string p_strPath, EmlxLoadOptions p_objOptions)
        {
            byte[] arrFile = File.ReadAllBytes(p_strPath);
            int iNewLine = Array.IndexOf(arrFile, (byte)'\n');
            int iLength = int.Parse(Encoding.ASCII.GetString(arrFile, 0, iNewLine).Trim());
            return FromMime(MimeKit.MimeMessage.Load(new MemoryStream(arrFile, iNewLine + 1, iLength)));
        }

        public static MailMessage Load(string p_strPath, MsgLoadOptions p_objOptions)
        {
            using (MsgReader.Outlook.Storage.Message objMsg = new MsgReader.Outlook.Storage.Message(p_strPath))
            {
                MailMessage objMail = new MailMessage { Subject = objMsg.Subject, Body = objMsg.BodyText, HtmlBody = objMsg.BodyHtml, Date = (objMsg.SentOn ?? objMsg.ReceivedOn ?? DateTimeOffset.MinValue).UtcDateTime };
                objMail.IsBodyHtml = null != objMail.HtmlBody;
                string strImportance = Convert.ToString(objMsg.Importance);
                objMail.Priority = strImportance == "High" ? MailPriority.High : strImportance == "Low" ? MailPriority.Low : MailPriority.Normal;
                if (null != objMsg.Sender) objMail.From = new MailAddress(objMsg.Sender.Email, objMsg.Sender.DisplayName);
                foreach (MsgReader.Outlook.Storage.Recipient objRecipient in objMsg.Recipients)
                {
                    MailAddressCollection lstTarget = objRecipient.Type == MsgReader.Outlook.RecipientType.Cc ? objMail.CC : objRecipient.Type == MsgReader.Outlook.RecipientType.Bcc ? objMail.Bcc : objMail.To;
                    lstTarget.Add(new MailAddress(objRecipient.Email, objRecipient.DisplayName));
                }
                foreach (object objPart in objMsg.Attachments)
                {
                    MsgReader.Outlook.Storage.Attachment objAttach = objPart as MsgReader.Outlook.Storage.Attachment;
                    if (null == objAttach) continue;
                    if (objAttach.IsInline && !string.IsNullOrEmpty(objAttach.ContentId))
                        objMail.LinkedResources.Add(new LinkedResource(objAttach.Data, objAttach.FileName, objAttach.MimeType ?? MediaTypeNames.Application.Octet) { ContentId = objAttach.ContentId });
                    else
                        objMail.Attachments.Add(new Attachment(objAttach.Data, objAttach.FileName));
                }
                return objMail;
            }
        }

        static MailMessage FromMime(MimeKit.MimeMessage p_objMime)
        {
            MailMessage objMail = new MailMessage { Subject = p_objMime.Subject, Body = p_objMime.TextBody, HtmlBody = p_objMime.HtmlBody, Date = p_objMime.Date.UtcDateTime };
            objMail.IsBodyHtml = null != objMail.HtmlBody;
            objMail.Priority = p_objMime.Importance == MimeKit.MessageImportance.High ? MailPriority.High : p_objMime.Importance == MimeKit.MessageImportance.Low ? MailPriority.Low : MailPriority.Normal;
            MimeKit.MailboxAddress objFrom = p_objMime.From.Mailboxes.FirstOrDefault();
            if (null != objFrom) objMail.From = new MailAddress(objFrom.Address, objFrom.Name);
            CopyAddresses(p_objMime.To, objMail.To);
            CopyAddresses(p_objMime.Cc, objMail.CC);
            CopyAddresses(p_objMime.Bcc, objMail.Bcc);
            CopyAddresses(p_objMime.ReplyTo, objMail.ReplyToList);
            foreach (MimeKit.MimeEntity objEntity in p_objMime.BodyParts)
            {
                MemoryStream objData = new MemoryStream();
                MimeKit.MimePart objPart = objEntity as MimeKit.MimePart;
                MimeKit.MessagePart objMessagePart = objEntity as MimeKit.MessagePart;
                if (null != objMessagePart)
                {
                    objMessagePart.Message.WriteTo(objData);
                    objMail.Attachments.Add(new Attachment(objData.ToArray(), (objMessagePart.Message.Subject ?? "message") + ".eml"));
                }
                else if (null != objPart && (objPart.IsAttachment || !(objPart is MimeKit.TextPart)))
                {
                    objPart.Content.DecodeTo(objData);
                    string strName = objPart.FileName ?? objPart.ContentId ?? "attachment";
                    if (!objPart.IsAttachment && null != objPart.ContentId)
                        objMail.LinkedResources.Add(new LinkedResource(objData.ToArray(), strName, objPart.ContentType.MimeType) { ContentId = objPart.ContentId });
                    else
                        objMail.Attachments.Add(new Attachment(objData.ToArray(), strName));
                }
            }
            return objMail;
        }

        static void CopyAddresses(MimeKit.InternetAddressList p_lstFrom, MailAddressCollection p_lstTo)
        {
            foreach (MimeKit.MailboxAddress objMailbox in p_lstFrom.Mailboxes) p_lstTo.Add(new MailAddress(objMailbox.Address, objMailbox.Name));
        }
        #endregion Load
    }
    #endregion MailMessage
}
