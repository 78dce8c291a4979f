/*
 * Declares the contract between a mail-source reader and its consumer. The consumer subscribes to
 * the found-events and calls Scan, then receives each mailbox, folder and item as it is discovered
 * rather than as a returned list. IReader2 adds fetches by folder or item id on request. The
 * abstract factory builds readers from create parameters, from a saved session or from plain
 * paths. In Main_UI, Scan runs on a worker thread and StopProcess is called from the UI thread, so
 * handlers run on the scanning thread.
 */
using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    #region Delegates

    /// <summary>
    /// Mail items arrive typed as the base class, and Main_UI casts them to Mail to reach their
    /// folder id.
    /// </summary>
    public delegate void MailFound(GenericMessageItem p_objItem);
    public delegate void FolderFound(Folder p_objFolder);
    public delegate void MailboxFound(Mailbox p_objMailbox);
    public delegate void AttachmentFound(TORTEZA.SysMessagingItems.Attachment p_objAttachment);
    /// <summary>
    /// Main_UI clamps the value to 0..100 before showing it.
    /// </summary>
    public delegate void UpdatePercentage(int p_iPercentage);
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void TaskFound(TaskItem p_objTask);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void NoteFound(NoteItem p_objNote);

    #endregion Delegates

    /// <summary>
    /// A reader of a mail source: scans it and raises an event for each mailbox, folder and item found
    /// </summary>
    public interface IReader
    {
        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event AttachmentFound eGetAttachment;
        event UpdatePercentage eGetPercentage;
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event DistributionListFound eventDistListFound;
        event JournalFound eventJournalFound;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;

        Guid m_ReaderGuid { get; set; }
        string m_strDestFolderPath { get; set; }
        string m_strSrcFilePath { get; set; }

        /// <summary>
        /// Main_UI passes ScanType.ALL, so items are raised along with folders.
        /// </summary>
        bool Scan(ScanParams p_objScanParams);
        bool StopProcess();
        void Reset();
        /// <summary>
        /// Finds one attachment by the id stored in Attachment.Attachment_ID, which names the
        /// owning item, its kind and the attachment's own index.
        /// </summary>
        TORTEZA.SysMessagingItems.Attachment GetAttachment(AttachmentID p_objAttachmentID);
    }
}

namespace TORTEZA.Reader.Reader2
{
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);

    /// <summary>
    /// Item count of a folder whose items have all been raised
    /// </summary>
    public class ClsFolderCompletion
    {
        public FolderID m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }

    /// <summary>
    /// A reader that also fetches the items of one folder, or one item, on request
    /// </summary>
    public interface IReader2 : TORTEZA.Reader.IReader
    {
        event FolderItemsCompletion eFolderItemsCompletion;

        uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds);
        Mail GetMail(GetParams p_objGetParams, MailID p_objMailId);
        AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID);
        TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
    }

    /// <summary>
    /// Creates the readers of one source kind
    /// </summary>
    public abstract class IReaderFactory2
    {
        /// <summary>
        /// This is the only overload that returns IReader2. Main_UI uses it with the Attach folder
        /// as the destination path and a product key.
        /// </summary>
        public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey);

        public abstract object InitialiseSession();

        public abstract TORTEZA.Reader.IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey);

        public abstract TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey);

        public abstract TORTEZA.Reader.IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey);
    }
}
