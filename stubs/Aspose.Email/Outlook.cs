// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// Outlook items; a message saved by this library is kept in the plain text form of Store.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Aspose.Email.Mail;

namespace Aspose.Email.Outlook
{
    #region Properties
    /// <summary>
    /// In this stub, MAPI properties are kept as readable strings in a dictionary keyed by tag
    /// name, not as typed binary values. Messages and Outlook items are saved as the text form
    /// built by ItemText, not in Outlook's binary MSG format, so they can be read back only by this
    /// code.
    /// </summary>
    public static class MapiPropertyTag
    {
        public const long PR_CODE_PAGE_ID = 0x66C30003, PR_SUBJECT = 0x0037001E, PR_IN_REPLY_TO_ID = 0x1042001E, PR_CONTACT_EMAIL_ADDRESSES = 0x3A56101E,
            PR_COMPANY_NAME = 0x3A16001E, PR_CREATION_TIME = 0x30070040, PR_DEFERRED_DELIVERY_TIME = 0x000F0040, PR_ENTRYID = 0x0FFF0102,
            PR_EXPIRY_TIME = 0x00150040, PR_FLAG_ICON = 0x10950003, PR_FLAG_STATUS = 0x10900003, PR_LAST_MODIFICATION_TIME = 0x30080040,
            PR_RECEIVED_BY_NAME = 0x0040001E, PR_SENT_REPRESENTING_EMAIL_ADDRESS = 0x0065001E, PR_SENDER_EMAIL_ADDRESS = 0x0C1F001E,
            PR_SENDER_NAME = 0x0C1A001E, PR_SENSITIVITY = 0x00360003, PR_HASATTACH = 0x0E1B000B, PR_KEYWORD = 0x3A0B001E, PR_KEYWORD_W = 0x3A0B001F,
            PR_IMPORTANCE = 0x00170003, PR_PRIORITY = 0x00260003;

        // The constant's name, or the tag in hex ("0x8000101F")
        internal static string NameOf(long p_lTag)
        {
            FieldInfo field = typeof(MapiPropertyTag).GetFields().FirstOrDefault(f => (long)f.GetValue(null) == p_lTag);
            return null != field ? field.Name : "0x" + p_lTag.ToString("X8");
        }
    }

    public enum MapiPropertyType { PtMvString = 0x101F }

    public class MapiProperty
    {
        internal long Tag;
        internal byte[] Data;
        internal string[] Values;

        public MapiProperty(long p_lTag, byte[] p_arrData)
        {
            Tag = p_lTag;
            Data = p_arrData;
        }

        public MapiProperty(long p_lTag, object p_objValue)
        {
            Tag = p_lTag;
            Values = p_objValue as string[];
            Data = p_objValue as byte[];
            if (null == Values && null == Data) Data = Encoding.Unicode.GetBytes(ItemText.Format(p_objValue));
        }

        // Readable value: 32-bit numbers as numbers, file times as local dates, UTF-16 text as text, other bytes in the code page
        internal string ToText(int p_iCodePage)
        {
            if (null != Values) return string.Join("; ", Values);
            long lType = Tag & 0xFFFF;
            if (lType == 0x0040 && Data.Length == 8) return ItemText.Format(DateTime.FromFileTime(BitConverter.ToInt64(Data, 0)));
            if ((lType == 0x0003 || lType == 0x000B) && Data.Length == 4) return BitConverter.ToInt32(Data, 0).ToString();
            int iZeros = 0;
            for (int i = 1; i < Data.Length; i += 2) if (Data[i] == 0) iZeros++;
            return Data.Length % 2 == 0 && iZeros * 4 >= Data.Length ? Encoding.Unicode.GetString(Data) : Encoding.GetEncoding(p_iCodePage).GetString(Data);
        }
    }

    // Holds the MAPI properties set on an item, by tag name (or by the name of its named-property mapping)
    public abstract class MapiPropertyContainer
    {
        internal Dictionary<string, string> Properties = new Dictionary<string, string>();
        internal Dictionary<long, string> m_names = new Dictionary<long, string>();
        internal int m_iCodePage = 65001;

        internal string KeyOf(long p_lTag)
        {
            string strName;
            return m_names.TryGetValue(p_lTag, out strName) ? strName : MapiPropertyTag.NameOf(p_lTag);
        }

        public virtual void SetProperty(MapiProperty p_objProperty)
        {
            if (p_objProperty.Tag == MapiPropertyTag.PR_CODE_PAGE_ID) m_iCodePage = BitConverter.ToInt32(p_objProperty.Data, 0);
            Properties[KeyOf(p_objProperty.Tag)] = p_objProperty.ToText(m_iCodePage);
        }
    }

    public class MapiNamedPropertyMappingStorage
    {
        MapiPropertyContainer m_objOwner;
        long m_lNextId = 0x8000;

        internal MapiNamedPropertyMappingStorage(MapiPropertyContainer p_objOwner)
        {
            m_objOwner = p_objOwner;
        }

        // Next free id of the named-property range (0x8000 up) joined with the type
        public long GetNextAvailablePropertyId(MapiPropertyType p_type)
        {
            while (m_objOwner.Properties.Keys.Any(k => k.StartsWith("0x" + m_lNextId.ToString("X4")))) m_lNextId++;
            return (m_lNextId++ << 16) | (long)p_type;
        }

        // From now on the property is kept under its name
        public void AddNamedPropertyMapping(MapiProperty p_objProperty, string p_strName, Guid p_guidPropertySet)
        {
            string strOldKey = m_objOwner.KeyOf(p_objProperty.Tag), strValue;
            m_objOwner.m_names[p_objProperty.Tag] = p_strName;
            if (m_objOwner.Properties.TryGetValue(strOldKey, out strValue))
            {
                m_objOwner.Properties.Remove(strOldKey);
                m_objOwner.Properties[p_strName] = strValue;
            }
        }
    }
    #endregion Properties

    #region Message
    // Marks the Outlook item types (note, calendar, contact, task, journal, distribution list)
    public interface IMapiMessageItem
    {
    }

    public enum MapiRecipientType { MAPI_ORIG = 0, MAPI_TO = 1, MAPI_CC = 2, MAPI_BCC = 3, Unknown = -1 }

    public class MapiRecipient
    {
        internal string EmailAddress, DisplayName;
        internal MapiRecipientType RecipientType;

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? EmailAddress : DisplayName + " <" + EmailAddress + ">";
        }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string p_strEmailAddress, string p_strDisplayName, MapiRecipientType p_type)
        {
            Add(new MapiRecipient { EmailAddress = p_strEmailAddress, DisplayName = p_strDisplayName, RecipientType = p_type });
        }
    }

    public class MapiAttachment
    {
        internal string Name, ContentId;
        internal byte[] Data;
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
        public void Add(string p_strName, byte[] p_arrData)
        {
            Add(new MapiAttachment { Name = p_strName, Data = p_arrData });
        }
    }

    // Messages are kept as Unicode text whatever the options
    public class MapiConversionOptions
    {
        public static readonly MapiConversionOptions UnicodeFormat = new MapiConversionOptions();
    }

    [Flags]
    public enum MapiMessageFlags { MSGFLAG_READ = 0x1 }

    public enum BodyContentType { PlainText, Html, Rtf }

    public class MapiMessage : MapiPropertyContainer, IDisposable
    {
        #region Fields
        internal string MessageClass = "IPM.Note";
        public string Subject;
        internal string SenderName, SenderEmailAddress, ReplyTo, Body, BodyHtml;
        public string BodyRtf;
        internal DateTime Date;
        internal MailPriority Priority;
        public MapiMessageFlags Flags;
        internal MapiRecipientCollection Recipients = new MapiRecipientCollection();
        public MapiAttachmentCollection Attachments = new MapiAttachmentCollection();
        internal FollowUpOptions FollowUp;
        internal IMapiMessageItem Item;
        MapiNamedPropertyMappingStorage m_objMapping;
        #endregion Fields

        public MapiNamedPropertyMappingStorage NamedPropertyMapping
        {
            get { return m_objMapping ?? (m_objMapping = new MapiNamedPropertyMappingStorage(this)); }
        }

        #region Conversion
        public static MapiMessage FromMailMessage(MailMessage p_objMail, MapiConversionOptions p_objOptions)
        {
            return FromMailMessage(p_objMail);
        }

        // Subject, sender, recipients, date, priority, bodies and attachments; a text/calendar view makes the message hold a MapiCalendar
        public static MapiMessage FromMailMessage(MailMessage p_objMail)
        {
            MapiMessage objMessage = new MapiMessage { Subject = p_objMail.Subject, Body = p_objMail.Body, Date = p_objMail.Date, Priority = p_objMail.Priority, Flags = MapiMessageFlags.MSGFLAG_READ };
            objMessage.BodyHtml = p_objMail.HtmlBody ?? (p_objMail.IsBodyHtml ? p_objMail.Body : null);
            if (null != p_objMail.From)
            {
                objMessage.SenderName = p_objMail.From.DisplayName;
                objMessage.SenderEmailAddress = p_objMail.From.Address;
            }
            foreach (MailAddress objAddress in p_objMail.To) objMessage.Recipients.Add(objAddress.Address, objAddress.DisplayName, MapiRecipientType.MAPI_TO);
            foreach (MailAddress objAddress in p_objMail.CC) objMessage.Recipients.Add(objAddress.Address, objAddress.DisplayName, MapiRecipientType.MAPI_CC);
            foreach (MailAddress objAddress in p_objMail.Bcc) objMessage.Recipients.Add(objAddress.Address, objAddress.DisplayName, MapiRecipientType.MAPI_BCC);
            if (p_objMail.ReplyToList.Count > 0) objMessage.ReplyTo = string.Join("; ", p_objMail.ReplyToList);
            foreach (Attachment objAttachment in p_objMail.Attachments) objMessage.Attachments.Add(objAttachment.Name, objAttachment.Data);
            foreach (LinkedResource objResource in p_objMail.LinkedResources) objMessage.Attachments.Add(new MapiAttachment { Name = objResource.Name, Data = objResource.Data, ContentId = objResource.ContentId });
            foreach (AlternateView objView in p_objMail.AlternateViews)
            {
                if (objView.MediaType == "text/calendar")
                {
                    MapiCalendar objCalendar = Appointment.Parse(objView.Text).ToMapiCalendar();
                    objCalendar.Attachments = objMessage.Attachments;
                    objMessage.Item = objCalendar;
                    objMessage.Subject = objCalendar.Subject;
                    objMessage.MessageClass = "IPM.Appointment";
                }
                else if (objView.MediaType == "text/html" && string.IsNullOrEmpty(objMessage.BodyHtml)) objMessage.BodyHtml = objView.Text;
                else if (objView.MediaType == "text/plain" && string.IsNullOrEmpty(objMessage.Body)) objMessage.Body = objView.Text;
            }
            return objMessage;
        }

        // Reads a message (or an Outlook item) saved by this library
        public static MapiMessage FromStream(Stream p_objStream)
        {
            // Only the text written by Save is understood here, unlike Aspose.Email, which parses
            // Outlook MSG files. A text that holds an Outlook item instead of a message is wrapped
            // in a new message whose class and subject come from that item.
            object objRead = ItemText.FromText(new StreamReader(p_objStream, Encoding.UTF8).ReadToEnd());
            MapiMessage objMessage = objRead as MapiMessage;
            if (null != objMessage) return objMessage;
            objMessage = new MapiMessage { Item = (IMapiMessageItem)objRead, MessageClass = ItemText.Kind(objRead) };
            objMessage.Subject = ItemText.Get(objRead, "Subject") as string;
            return objMessage;
        }

        public void Save(string p_strPath)
        {
            // Writes text, not an MSG file. When the message holds an Outlook item, such as a
            // calendar made from a text/calendar view, that item is written in place of the
            // message.
            File.WriteAllText(p_strPath, ItemText.ToText((object)Item ?? this));
        }

        // A contact keeps the follow-up options set on its message
        public IMapiMessageItem ToMapiMessageItem()
        {
            MapiContact objContact = Item as MapiContact;
            if (null != objContact) objContact.FollowUp = FollowUp;
            return Item;
        }
        #endregion Conversion

        // Message class, subject and sender properties are the message's own fields
        public override void SetProperty(MapiProperty p_objProperty)
        {
            string strText = p_objProperty.ToText(m_iCodePage);
            switch (p_objProperty.Tag >> 16)
            {
                case 0x001A: MessageClass = strText; break;
                case 0x0037: Subject = strText; break;
                case 0x0C1A: SenderName = strText; break;
                case 0x0C1F: SenderEmailAddress = strText; break;
                default: base.SetProperty(p_objProperty); break;
            }
        }

        public void SetMessageFlags(MapiMessageFlags p_flags)
        {
            Flags = p_flags;
        }

        public void Dispose()
        {
            Properties.Clear();
            Recipients = new MapiRecipientCollection();
            Attachments = new MapiAttachmentCollection();
            Item = null;
        }
    }

    public class FollowUpOptions
    {
        internal string FlagRequest;
        internal DateTime StartDate, DueDate, ReminderTime;
        public string RecipientsFlagRequest;
        public DateTime RecipientsReminderTime;

        public FollowUpOptions(string p_strFlagRequest, DateTime p_dtStart, DateTime p_dtDue, DateTime p_dtReminder)
        {
            FlagRequest = p_strFlagRequest;
            StartDate = p_dtStart;
            DueDate = p_dtDue;
            ReminderTime = p_dtReminder;
        }
    }

    public static class FollowUpManager
    {
        public static void SetFlag(MapiMessage p_objMessage, string p_strFlagRequest, DateTime p_dtStart, DateTime p_dtDue)
        {
            // This stub only keeps the follow-up options as a field on the message object and sets
            // no flag properties. Aspose.Email records the flag as message properties.
            p_objMessage.FollowUp = new FollowUpOptions(p_strFlagRequest, p_dtStart, p_dtDue, DateTime.MinValue);
        }

        public static void SetOptions(MapiMessage p_objMessage, FollowUpOptions p_objOptions)
        {
            p_objMessage.FollowUp = p_objOptions;
        }
    }
    #endregion Message

    #region Note
    public enum NoteColor { Blue = 0, Green = 1, Pink = 2, Yellow = 3, White = 4 }

    public enum NoteSaveFormat { Msg }

    public class MapiNote : IMapiMessageItem
    {
        public string Subject, Body;
        public string[] Categories;
        public NoteColor Color;
        public DateTime CreationDate;
        public int Height, Width;

        public void Save(Stream p_objStream, NoteSaveFormat p_format)
        {
            // p_format is ignored, and the note goes to the stream as UTF-8 text instead of an MSG
            // file.
            byte[] arrData = Encoding.UTF8.GetBytes(ItemText.ToText(this));
            p_objStream.Write(arrData, 0, arrData.Length);
        }
    }
    #endregion Note

    #region Calendar
    public enum MapiCalendarBusyStatus { Free = 0, Tentative = 1, Busy = 2, OutOfOffice = 3 }

    public class MapiCalendarAttendees
    {
        public MapiRecipientCollection AppointmentRecipients = new MapiRecipientCollection();
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public string Subject, Location, Body;
        internal string BodyHtml, BodyRtf, Organizer, Recurrence, StartTimeZone, ReminderActions;
        internal DateTime StartDate, EndDate;
        public MapiCalendarAttendees Attendees;
        public MapiCalendarBusyStatus BusyStatus;
        public string[] Categories;
        public bool IsAllDay, ReminderSet;
        public int ReminderDelta;
        public MapiAttachmentCollection Attachments = new MapiAttachmentCollection();

        MapiCalendar()
        {
        }

        public MapiCalendar(string p_strLocation, string p_strSubject, string p_strBody, DateTime p_dtStart, DateTime p_dtEnd, string p_strOrganizer, MapiRecipientCollection p_lstAttendees)
        {
            Location = p_strLocation;
            Subject = p_strSubject;
            Body = p_strBody;
            StartDate = p_dtStart;
            EndDate = p_dtEnd;
            Organizer = p_strOrganizer;
            Attendees = new MapiCalendarAttendees { AppointmentRecipients = p_lstAttendees ?? new MapiRecipientCollection() };
        }

        public void SetBodyContent(string p_strContent, BodyContentType p_type)
        {
            MapiTask.SetBody(p_strContent, p_type, ref Body, ref BodyHtml, ref BodyRtf);
        }
    }
    #endregion Calendar

    #region Journal
    public enum MapiJournalDocumentStatus { UnknownStatus = 0, DocumentPosted, DocumentPrinted, DocumentRouted, DocumentSaved }

    public enum MapiJournalFlags { NoFlags = 0, HasAttachment = 1 }

    public class MapiJournal : IMapiMessageItem
    {
        public string Subject, Body, Description;
        public string[] Categories, Companies;
        public MapiJournalDocumentStatus DocumentStatus;
        public MapiJournalFlags Flags;
        public DateTime StartTime, EndTime;
        public MapiAttachmentCollection Attachments = new MapiAttachmentCollection();
    }
    #endregion Journal

    #region Distribution list
    public enum MapiDistributionListEntryIdType { OneOff = 0, ContactId = 1 }

    public class MapiDistributionListMember
    {
        internal string DisplayName, EmailAddress;
        public string AddressType;
        public byte[] EntryId;
        public MapiDistributionListEntryIdType EntryIdType;

        MapiDistributionListMember()
        {
        }

        public MapiDistributionListMember(string p_strDisplayName, string p_strEmailAddress)
        {
            DisplayName = p_strDisplayName;
            EmailAddress = p_strEmailAddress;
        }
    }

    public class MapiDistributionListMemberCollection : List<MapiDistributionListMember>
    {
    }

    public class MapiDistributionList : IMapiMessageItem
    {
        internal string DisplayName;
        internal MapiDistributionListMemberCollection Members = new MapiDistributionListMemberCollection();

        MapiDistributionList()
        {
        }

        public MapiDistributionList(string p_strDisplayName, MapiDistributionListMemberCollection p_lstMembers)
        {
            DisplayName = p_strDisplayName;
            Members = p_lstMembers ?? Members;
        }
    }
    #endregion Distribution list
}
