/*
 * Defines the plain data model shared by readers and writers: id classes that locate a mailbox, a
 * folder and an item, the mailbox and folder records, one class per Outlook item kind deriving
 * from GenericMessageItem, and the recurrence description of appointments and tasks. All types are
 * field bags with no validation. Unset strings stay null and unset dates stay DateTime.MinValue,
 * which MailManipulator and the filter treat as no date. Ids nest by reference: an item id holds a
 * FolderID, which holds a MailboxID, and GetUniqueID joins the folder id and the item's own id
 * into one key.
 */
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    #region Enums

    /// <summary>
    /// Folder kind; the member name also gives the PST container class ("IPF." + name)
    /// </summary>
    public enum FolderType { Unknown, Root, Mail, Contacts, Contact, Appointment, Task, Note, Journal }

    /// <summary>
    /// Item kind; IPM_NOTE is the message class of a mail
    /// </summary>
    public enum IPMClassType { Mail, IPM_NOTE = Mail, ContactItem, DistList, Appointment, Task, Note, Journal }

    /// <summary>
    /// Daily is 0 through Yearly 3; RecurrenceInfo.RecurrencePattern picks which of its four
    /// sub-objects is meaningful.
    /// </summary>
    public enum RecType { Daily, Weekly, Monthly, Yearly }

    /// <summary>
    /// Starts at 1 so the values count weeks of a month; Last is 6, after Fifth.
    /// </summary>
    public enum Weeks { First = 1, Second, Third, Fourth, Fifth, Last }

    #endregion Enums

    #region IDs

    /// <summary>
    /// Names a mailbox within one reader; both strings stay null until a reader fills them.
    /// </summary>
    public class MailboxID
    {
        public string m_strMailboxID;
        public string m_strReaderID;
    }

    public class FolderID
    {
        public string m_strFolderID;
        /// <summary>Numeric value of the folder's FolderType</summary>
        public int m_FolderType;
        /// <summary>
        /// Created along with the FolderID so the protected GenericItemID constructor can write
        /// straight into it.
        /// </summary>
        public MailboxID m_objMailboxId = new MailboxID();
    }

    /// <summary>
    /// Id of an item: the folder it lies in plus the item's own id string
    /// </summary>
    public class GenericItemID
    {
        /// <summary>
        /// Created eagerly, so m_objFolderID is never null on a freshly built id, even when the
        /// default constructor is used.
        /// </summary>
        public FolderID m_objFolderID = new FolderID();
        /// <summary>
        /// The own key of a plain GenericItemID; the derived ids ignore it because they override
        /// ItemKey.
        /// </summary>
        public string m_strUniqueGenericID;

        /// <summary>
        /// Leaves the folder id, mailbox id and reader id null for the caller to fill field by
        /// field.
        /// </summary>
        public GenericItemID()
        {
        }

        /// <summary>
        /// Fills the nested folder and mailbox ids in place; the derived constructor stores the
        /// item's own id.
        /// </summary>
        protected GenericItemID(string p_strReaderID, string p_strMailboxID, string p_strFolderID)
        {
            m_objFolderID.m_strFolderID = p_strFolderID;
            m_objFolderID.m_objMailboxId.m_strReaderID = p_strReaderID;
            m_objFolderID.m_objMailboxId.m_strMailboxID = p_strMailboxID;
        }

        /// <summary>
        /// Own id string of the item within its folder
        /// </summary>
        protected virtual string ItemKey
        {
            get { return m_strUniqueGenericID; }
        }

        /// <summary>
        /// Key of the item, stable for its lifetime: folder id and the item's own id
        /// </summary>
        public string GetUniqueID()
        {
            // For example, folder "F1" and mail id "M7" give "F1_M7". A null part concatenates as
            // empty, so an id with no item key gives "F1_". Uniqueness rests on the reader's item
            // ids being unique within a folder.
            return m_objFolderID.m_strFolderID + "_" + ItemKey;
        }
    }

    /// <summary>
    /// The id of a mail; it is the only id constructor that also records the folder type.
    /// </summary>
    public class MailID : GenericItemID
    {
        public string m_strMailID;

        public MailID()
        {
        }

        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strMailID, FolderType p_FolderType)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID)
        {
            m_strMailID = p_strMailID;
            // Stored as an int in the FolderID; for example, FolderType.Mail is 2.
            m_objFolderID.m_FolderType = (int)p_FolderType;
        }

        protected override string ItemKey
        {
            get { return m_strMailID; }
        }
    }

    /// <summary>
    /// The id of an appointment; its constructor leaves the folder type at 0, which is Unknown.
    /// </summary>
    public class AppointmentID : GenericItemID
    {
        public string strCalendarID;

        public AppointmentID()
        {
        }

        public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strCalendarID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID)
        {
            strCalendarID = p_strCalendarID;
        }

        protected override string ItemKey
        {
            get { return strCalendarID; }
        }
    }

    /// <summary>
    /// The id of a task; as with AppointmentID, the folder type is left at 0.
    /// </summary>
    public class TaskID : GenericItemID
    {
        public string strTaskID;

        public TaskID()
        {
        }

        public TaskID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strTaskID)
            : base(p_strReaderID, p_strMailboxID, p_strFolderID)
        {
            strTaskID = p_strTaskID;
        }

        protected override string ItemKey
        {
            get { return strTaskID; }
        }
    }

    /// <summary>
    /// Locates one attachment for IReader.GetAttachment by the owning item id, that item's kind and
    /// the attachment's own id string.
    /// </summary>
    public class AttachmentID
    {
        /// <summary>Id of the owning item</summary>
        public GenericItemID m_objItemID;
        public IPMClassType m_objItemType;
        /// <summary>"...-N", N the 1-based index of the attachment in its item</summary>
        public string m_strAttachmentID;
    }

    #endregion IDs

    #region Mailbox and Folder

    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
    }

    /// <summary>
    /// The record raised through FolderFound. Main_UI copies it, builds m_folderPath from the
    /// parent's path and hands the copy to the writer.
    /// </summary>
    public class Folder
    {
        public FolderID m_objFolderID = new FolderID();
        /// <summary>
        /// Enum copy of the kind; m_objFolderID.m_FolderType holds an int and is set separately.
        /// </summary>
        public FolderType m_FolderType;
        public string m_folderPath;
        /// <summary>
        /// The string id of the parent folder, matched against m_objFolderID.m_strFolderID of an
        /// earlier folder. Main_UI treats a null or unknown id as a top-level folder.
        /// </summary>
        public string m_parentFolderID;
        public string m_strFolderName;
        public string m_strMailboxName;
    }

    #endregion Mailbox and Folder

    #region Items

    /// <summary>
    /// Base of every item kind. Each derived constructor passes its own IPMClassType, so a consumer
    /// can switch on the tag instead of testing types.
    /// </summary>
    public abstract class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        /// <summary>
        /// An untyped list, so elements must be cast when read; it is created empty, so it is never
        /// null on a new item.
        /// </summary>
        public ArrayList Attachments = new ArrayList();
        public string Subject;
        /// <summary>
        /// The plain-text, HTML and RTF forms may all be set. MailManipulator uses HTMLBody first,
        /// else RTFBody converted to HTML, and Body as the text part.
        /// </summary>
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string Categories;

        protected GenericMessageItem(IPMClassType p_objIPMClassType)
        {
            m_objIPMClassType = p_objIPMClassType;
        }
    }

    public class Attachment
    {
        public AttachmentID Attachment_ID = new AttachmentID();
        public byte[] AsArray;
        public string Attachment_Path;
        /// <summary>
        /// Starts as empty rather than null, so it is empty until set.
        /// </summary>
        public string FileName = "";
        public string Extension;
        public string ContentID;
        public bool Hidden;
        public bool AttachmentContactPhoto;
        /// <summary>True when EmbeddedMessage holds a Mail</summary>
        public bool IsEmbeded;
        /// <summary>
        /// Typed as the base class. When IsEmbeded is set, a cast to Mail lets
        /// MailManipulator.convertEmailItemToMsg write it as an Outlook message.
        /// </summary>
        public GenericMessageItem EmbeddedMessage;
    }

    public class Mail : GenericMessageItem
    {
        /// <summary>
        /// Created with the mail, so m_objMailID.m_objFolderID is available to handlers such as
        /// Main_UI.Reader_MailFound.
        /// </summary>
        public MailID m_objMailID = new MailID();
        public string m_strEMLFilePath;
        public string FolderPath;
        public string MD5;
        public string SHA1;
        public string To;
        public string CC;
        public string BCC;
        public string ReplyTo;
        public string SenderName;
        public string SenderEmailAddress;
        public string SentOnBehalfOfEmailAddress;
        public string ReceivedByName;
        public string BodyPrefix;
        public string Companies;
        public string Contacts;
        public string ConversationIndex;
        public string ConversationTopic;
        public string EntryID;
        public string InetAcctID;
        public string InetAcctName;
        public string InternetMessageID;
        public string IPMClass;
        public string TransportMessageHeader;
        /// <summary>
        /// DateTime.MinValue marks an unset date, and MailManipulator and applyFilter fall back
        /// from SentOn to ReceivedDateTime. A mail with both unset is dated MinValue, which fails
        /// any filter whose dtFrom is later.
        /// </summary>
        public DateTime SentOn;
        public DateTime ReceivedDateTime;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        public DateTime DeferredDeliveryTime;
        public DateTime ExpiryTime;
        public DateTime FlagDueBy;
        public DateTime ReminderTime;
        public bool ReminderSet;
        public bool UnRead;
        /// <summary>0 Normal, 1 High, 2 Low</summary>
        public int Importance;
        /// <summary>0 Normal, 1 Personal, 2 Private, 3 Confidential</summary>
        public int Sensitivity;
        public int FlagIcon;
        public int FlagStatus;
        /// <summary>
        /// 65001 is the UTF-8 code page, kept until the reader sets the mail's own.
        /// </summary>
        public int InternetCodepage = 65001;

        public Mail() : base(IPMClassType.Mail)
        {
        }
    }

    /// <summary>
    /// The appointment's id is created with it, so Main_UI.Reader_CalendarFound can read its folder
    /// id.
    /// </summary>
    public class AppointmentItem : GenericMessageItem
    {
        public AppointmentID Appointment_ID = new AppointmentID();
        public string FolderPath;
        public string ICSPath;
        public string MD5;
        public string SHA1;
        public string To;
        public string CC;
        public string BCC;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public string Organizer;
        public string SenderEmailAddress;
        public string Location;
        public string StartTimeZone;
        public DateTime Start;
        public DateTime End;
        public DateTime ReminderTime;
        public bool AllDayEvent;
        public bool ReminderSet;
        public bool ReminderPlaySound;
        /// <summary>0 text, 1 HTML, 2 RTF</summary>
        public int BodyFormat;
        /// <summary>0 Free, 1 Tentative, 2 Busy, 3 OutOfOffice</summary>
        public int BusyStatus = 2;
        /// <summary>
        /// Null until the reader sets it; when set, RecurrencePattern tells which sub-object
        /// counts.
        /// </summary>
        public RecurrenceInfo RecurrenceObject;

        public AppointmentItem() : base(IPMClassType.Appointment)
        {
        }
    }

    /// <summary>
    /// Several of the ints hold raw MAPI values, so their meaning follows the MAPI property rather
    /// than this class.
    /// </summary>
    public class TaskItem : GenericMessageItem
    {
        public TaskID Task_ID = new TaskID();
        public string To;
        public string CC;
        public string BCC;
        public string Owner;
        public string Delegator;
        public string SenderName;
        public string SenderEmailAddress;
        public string SenderEmailType;
        public string ReminderSoundFile;
        /// <summary>1/1/4500 means "no date"</summary>
        public DateTime StartDate;
        public DateTime DueDate;
        public DateTime DateCompleted;
        public DateTime ReminderTime;
        public bool ReminderSet;
        public bool Complete;
        /// <summary>
        /// Aspose's task status enum, so this assembly depends on Aspose.Email.
        /// </summary>
        public Aspose.Email.Outlook.MapiTaskStatus Status;
        public int PercentComplete;
        public int ActualWork;
        public int TotalWork;
        /// <summary>raw PR_IMPORTANCE: 0 low, 1 normal, 2 high</summary>
        public int Importance = 1;
        /// <summary>raw PR_PRIORITY</summary>
        public int Priority;
        /// <summary>raw PidLidTaskState, PidLidTaskHistory, PidLidTaskMode, PidLidTaskOwnership</summary>
        public int TaskState;
        public int TaskHistory;
        public int TaskMode;
        public int Ownership;
        /// <summary>0 daily, 1 weekly, 2 monthly, ...; -1 not recurring</summary>
        public int RecurrenceType = -1;
        /// <summary>
        /// Null until the reader sets it; RecurrenceType tells whether it applies.
        /// </summary>
        public RecurrenceInfo ObjectRecurrence;

        public TaskItem() : base(IPMClassType.Task)
        {
        }
    }

    /// <summary>
    /// Flat strings and dates as the reader found them, with no parsing or validation.
    /// </summary>
    public class ContactItem : GenericMessageItem
    {
        public string VCardPath;
        public string FullName, Title, FirstName, MiddleName, LastName, Suffix, Initials, NickName, FileAs;
        public int FileUnderId;
        public string CompanyName, Department, JobTitle, Profession, ManagerName, AssistantName, OfficeLocation;
        public string WebPage, BusinessHomePage, PersonalHomePage, FTPSite, ComputerNetworkName, ContactAccount, CustomerID;
        public string IMAddress, InternetFreeBusyAddress;
        public string AssistantTelephoneNumber, BusinessTelephoneNumber, Business2TelephoneNumber, CallbackTelephoneNumber, CarTelephoneNumber;
        public string CompanyMainTelephoneNumber, HomeTelephoneNumber, Home2TelephoneNumber, MobileTelephoneNumber, OtherTelephoneNumber;
        public string PagerNumber, PrimaryTelephoneNumber, RadioTelephoneNumber, TelexNumber, TTYTDDTelephoneNumber, ISDNNumber;
        public string BusinessFaxNumber, HomeFaxNumber;
        public string HomeAddress, HomeAddressCity, HomeAddressCountry, HomeAddressCountryCode, HomeAddressPostalCode;
        public string HomeAddressPostOfficeBox, HomeAddressState, HomeAddressStreet;
        public string BusinessAddress, BusinessAddressCity, BusinessAddressCountry, WorkAddressCountryCode, BusinessAddressPostalCode;
        public string BusinessAddressPostOfficeBox, BusinessAddressState, BusinessAddressStreet;
        public string OtherAddress, OtherAddressCity, OtherAddressCountry, OtherAddressCountryCode, OtherAddressPostalCode;
        public string OtherAddressPostOfficeBox, OtherAddressState, OtherAddressStreet;
        public string Email1Address, Email1AddressType, Email1DisplayName;
        public string Email2Address, Email2AddressType, Email2DisplayName;
        public string Email3Address, Email3AddressType, Email3DisplayName;
        /// <summary>0 unspecified, 1 female, 2 male</summary>
        public int Gender;
        public string GovernmentIDNumber, OrganizationalIDNumber, Hobby, Language, Location, ReferredBy, Spouse;
        public DateTime Birthday, Anniversary, CreationTime, FlagDueBy, ReminderTime;
        public string FlagRequest;

        public ContactItem() : base(IPMClassType.ContactItem)
        {
        }
    }

    public class NoteItem : GenericMessageItem
    {
        /// <summary>0 blue, 1 green, 2 pink, 3 yellow, 4 white</summary>
        public int Color = 3;
        public int Height;
        public int Width;
        public DateTime CreationTime;

        public NoteItem() : base(IPMClassType.Note)
        {
        }
    }

    public class JournalItem : GenericMessageItem
    {
        public string Type;
        public string TypeDescription;
        public string Companies;
        /// <summary>1/1/4500 means "no date"</summary>
        public DateTime Start;
        public DateTime End;
        /// <summary>Minutes</summary>
        public int Duration;
        public bool DocPosted;
        public bool DocPrinted;
        public bool DocRouted;
        public bool DocSaved;

        public JournalItem() : base(IPMClassType.Journal)
        {
        }
    }

    public class DistListItem : GenericMessageItem
    {
        public string DLName;
        /// <summary>DistListEntry elements</summary>
        public ArrayList Members = new ArrayList();

        public DistListItem() : base(IPMClassType.DistList)
        {
        }
    }

    /// <summary>
    /// One member of a distribution list; flags is kept as text.
    /// </summary>
    public class DistListEntry
    {
        public string Name;
        public string EmailID;
        public string Type;
        public string EntryID;
        public string flags;
    }

    #endregion Items

    #region Recurrence

    /// <summary>
    /// Recurrence of an appointment or a task; RecurrencePattern tells which of the four patterns applies
    /// </summary>
    public class RecurrenceInfo
    {
        public RecType RecurrencePattern;
        public DateTime RecurrenceStartDate;
        public DateTime RecurrenceEndDate;
        /// <summary>
        /// All four pattern objects are created up front, so each one is non-null whichever pattern
        /// is chosen.
        /// </summary>
        public Daily DailyRecurrence = new Daily();
        public Weekly WeeklyRecurrence = new Weekly();
        public Monthly MonthlyRecurrence = new Monthly();
        public Yearly YearlyRecurrence = new Yearly();
    }

    public class Daily
    {
        public int Interval;
        public int Occurrence;
    }

    public class Weekly
    {
        public int Interval;
        public int Occurrence;
        /// <summary>English day names joined by ',' without spaces, e.g. "Monday,Wednesday"</summary>
        public string WeekDays = "";
    }

    public class Monthly
    {
        public int Interval;
        public int Occurrence;
        /// <summary>Start offset</summary>
        public int Week;
        /// <summary>"Monday" ... "Friday"</summary>
        public string Week_Day;
        /// <summary>CalendarDay number of the week start</summary>
        public int WeekDaysInNumber;
    }

    public class Yearly
    {
        public int Interval;
        public int Occurrence;
        /// <summary>Start offset</summary>
        public int WeekDaysInNumber;
        /// <summary>
        /// The week within the month, from First (1) to Last (6).
        /// </summary>
        public Weeks WeekEnum;
    }

    #endregion Recurrence
}
