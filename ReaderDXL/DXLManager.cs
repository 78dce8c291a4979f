/*
 * Abstract reader that walks a folder tree or a single .dxl file, turns each DXL file into a mail,
 * task or appointment through the derived class's DXLtoMSG, and reports what it finds through
 * events. Scan first counts folders for progress, then GetFolderItems(string, ...) recurses
 * depth-first. It raises the mailbox event once per scan and a folder event for each visited
 * directory, and it registers every folder id with its path in m_GenericdictList. Later calls to
 * GetFolderItems(GetParams, FolderID), GetMail, GetTask and GetCalendar look the folder or item up
 * in that dictionary and convert the file again on demand. The counters f_cnt, cnt and percent,
 * the static m_folderCount and the path map are shared state that Scan resets. m_bStopProcess, set
 * by StopProcess and cleared by Reset, ends the file loops early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysReader2Helper;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using Logger;

namespace ReaderDXL
{
  /// <summary>
  /// Implements both reader interfaces; a derived class supplies only DXLtoMSG. Mailbox, folder and
  /// item ids all depend on state set up by the CreateParam constructor and by Scan, so the lookup
  /// methods work only after a scan has registered folders.
  /// </summary>
  public abstract class DXLManager : IReader2, IReader
  {
    #region Class Members

    /// <summary>
    /// Stored by Scan so the recursive walk can read m_objScanType; it stays null until Scan runs,
    /// so the walk needs Scan to have set it first.
    /// </summary>
    private ScanParams m_ScanParams = null;
    internal const short NODE_PAGE_SIZE = 512;
    internal const short NODE_PAGE_SIZE_2013 = 4096;
    /// <summary>
    /// True while Scan is running; Scan sets it on entry and clears it after the walk, but an
    /// exception reaching Scan's catch leaves it true.
    /// </summary>
    internal bool m_ScanProgress = false;
    /// <summary>
    /// Stop flag polled by the file loops and before raising events; StopProcess sets it and Reset
    /// clears it, and Scan does not clear it, so Reset must run before scanning again after a stop.
    /// </summary>
    internal bool m_bStopProcess = false;
    internal const int MAX_FOLDER_ID = 0x200024;

    /// <summary>
    /// Identifier for the IPM_ROOT folder
    /// </summary>
    internal const short IPM_ROOT_ID = 0x122;

    /// <summary>
    /// String representation of the root folder id
    /// </summary>
    internal const string STR_IPM_ROOT = "290";

    /// <summary>
    /// Separator for mailbox path if multiple mailboxes are found
    /// </summary>
    internal const string MAILBOX_PATH_SEP = "\\\\";

    /// <summary>
    /// Separator for folder path
    /// </summary>
    internal const string FOLDER_PATH_SEP = "\\";

    /// <summary>
    /// Extension for emails
    /// </summary>
    internal const string STR_EXT_EML = ".eml";

    /// <summary>
    /// Name of the IPM Root
    /// </summary>
    internal const string ROOT_NAME = "IPMRoot";

    public string MailID = null;
    public string CalenderID = null;
    public Guid AttchmentID;
    /// <summary>
    /// Set to 1 by Scan; the directory walk raises the mailbox event only while it is 1 and then
    /// increments it, so one mailbox is reported per directory scan.
    /// </summary>
    public int f_cnt = 1;
    /// <summary>
    /// Set to 1 by Scan; GetFolderObject parents the first folder it builds to the mailbox and
    /// increments this, so every later folder looks its parent up in FolderPathANDId instead.
    /// </summary>
    public int cnt = 1;
    /// <summary>
    /// Running progress in percent; each visited directory adds percentPerFolder and the value,
    /// rounded by Convert.ToInt32, is reported through eGetPercentage.
    /// </summary>
    private double percent = 0;
    /// <summary>
    /// 100 divided by m_folderCount, set by Scan; for example a counted total of 4 folders gives 25
    /// per folder.
    /// </summary>
    private double percentPerFolder;
    public string globalparent = null;
    /// <summary>
    /// Holds the id of the folder being processed during the walk and is set back to null once that
    /// folder's files have been scanned.
    /// </summary>
    public string m_FolderKey = null;
    public bool flag = true;
    public string parentTrack = null;
    public string f_parentTrack = null;
    /// <summary>
    /// Static, so one count is shared by every DXLManager instance; it starts at 1 for the root,
    /// CountTotalNoofFolder adds one per subfolder, and Scan sets it back to 1 after the walk.
    /// </summary>
    public static int m_folderCount = 1;
    /// <summary>
    /// Folder most recently built by GetFolderObject; the walk overwrites it at every recursion
    /// level, and raiseMailFoundEvent reads its folder type.
    /// </summary>
    public Folder m_objFolder = null;
    public string m_strMailBoxID = null;

    #endregion

    public delegate void Folder_Found(object p_Object);

    public delegate void Item_Found(object p_Object);

    /// <summary>
    /// Converts a DXL file into a messaging item
    /// </summary>
    public abstract void DXLtoMSG(string p_dxlFilePath, string p_destPath, Folder p_objFolder, string p_strMailID, string p_strFolderID, out GenericMessageItem p_objItem);

    #region Constructors

    /// <summary>
    /// Class constructor
    /// </summary>
    public DXLManager()
    {
      // The parameterless path only creates the logger, leaving m_objCreateInstanceParams null and
      // both GUIDs empty.
      Initialization();
    }

    /// <summary>
    /// Class Parameterized Constructor
    /// </summary>
    /// <param name="p_objCreateInstanceParams">CreateInstanceParams object</param>
    public DXLManager(CreateParam p_objCreateInstanceParams)
    {
      // Kept for later reads: RaiseMailBoxFoundEvent takes the mailbox name from its source path,
      // and the two path properties read and write through it.
      m_objCreateInstanceParams = p_objCreateInstanceParams;
      Initialization();
      // Two independent GUIDs: m_Reader_Guid, exposed as m_ReaderGuid, becomes the mailbox's
      // reader id, while m_objInstanceGuid, as text in m_strReaderID, becomes the reader id inside
      // mail and appointment ids.
      m_Reader_Guid = Guid.NewGuid();
      m_objInstanceGuid = Guid.NewGuid();
      m_strReaderID = Convert.ToString(m_objInstanceGuid);
    }

    #endregion

    #region Reader State

    private string CLASS_NAME = "DXLManager";
    private ExceptionLogger m_ObjLog = null;
    protected Guid m_Reader_Guid;
    protected Guid m_objInstanceGuid;

    /// <summary>
    /// Mailbox found in the source
    /// </summary>
    protected Mailbox m_objMailbox = null;

    public string m_strReaderID = null;
    public string m_strFolderPath = null;
    public string m_strDestPath = null;
    internal string m_strMailBoxName = null;
    /// <summary>
    /// GetAttachment takes the item whose attachments it returns from this field rather than
    /// looking the item up by attachment id.
    /// </summary>
    internal GenericMessageItem m_GenericMessagingItem = null;
    /// <summary>
    /// Maps each visited directory path to its generated folder id; the walk adds an entry before
    /// recursing, so GetFolderObject can resolve a child's parent by its path, and Scan clears it.
    /// The m_GenericdictList below instead maps folder id to a FolderEntry holding the folder path
    /// and a unique-id-to-path list, and Scan does not clear it.
    /// </summary>
    protected Dictionary<string, string> FolderPathANDId = new Dictionary<string, string>();

    //Dictionary<FolderUniqueID,FolderEntry>
    internal Dictionary<string, FolderEntry> m_GenericdictList = new Dictionary<string, FolderEntry>();
    /// <summary>
    /// Folder id of the latest GetFolderItems(GetParams, FolderID) call, compared there with each
    /// converted item's own folder id.
    /// </summary>
    internal string m_strCurrentFolderID = string.Empty;
    public CreateParam m_objCreateInstanceParams;

    #endregion

    /// <summary>
    /// Do Initialization stuff
    /// </summary>
    private void Initialization()
    {
      try
      {
        // The logger is the only thing set up here; every catch block in this class writes through
        // it under CLASS_NAME.
        m_ObjLog = new ExceptionLogger("DXLReader");
      }
      catch (Exception p_oEx)
      {
        m_ObjLog.LogError(CLASS_NAME, "Initialization", p_oEx);
      }
    }

    /// <summary>
    /// Raise eFolderItemsCompletion event
    /// </summary>
    /// <param name="p_objFolderID">Folder id</param>
    /// <param name="p_iMailCount">Number of items found in the folder</param>
    protected void raiseFolderCompletionEvent(FolderID p_objFolderID, int p_iMailCount)
    {
      try
      {
        // Nothing is raised when no handler is attached or the folder id is null; the count is
        // cast to uint, so it is expected to be non-negative.
        if (eFolderItemsCompletion != null && null != p_objFolderID)
        {
          ClsFolderCompletion f_objFolderCompletion = new ClsFolderCompletion();
          f_objFolderCompletion.m_objFolderID = p_objFolderID;
          f_objFolderCompletion.m_uiFolderItemsCnt = (uint)p_iMailCount;

          eFolderItemsCompletion(f_objFolderCompletion);
        }
      }
      catch (Exception ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "raiseFolderCompletionEvent", ex);
      }
    }

    /// <summary>
    /// Raises the Folder Found Event for a particular folder
    /// </summary>
    /// <param name="p_objFolder">Folder for which event has to be raised</param>
    protected void raiseFolderFoundEvent(Folder p_objFolder)
    {
      // eGetFolder is invoked without a null check, so a handler must be attached; otherwise the
      // call throws to the caller, and in the walk that ends the current folder in its catch
      // before the folder is registered or its subfolders visited.
      eGetFolder(p_objFolder);
    }

    /// <summary>
    /// Raises Mail Box found event for a particular selected mail box
    /// </summary>
    protected void RaiseMailBoxFoundEvent()
    {
      try
      {
        // Each call builds a new Mailbox with a fresh GUID and replaces m_objMailbox, so folders
        // and items created afterwards carry the new mailbox id.
        m_objMailbox = new Mailbox();
        m_objMailbox.m_objMailboxID = new MailboxID();
        // Uses m_ReaderGuid, not m_strReaderID, so the mailbox's reader id differs from the reader
        // id placed in mail and appointment ids.
        m_objMailbox.m_objMailboxID.m_strReaderID = this.m_ReaderGuid.ToString();
        m_objMailbox.m_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
        // Needs m_objCreateInstanceParams; when it is null this line throws, the error is logged,
        // and m_objMailbox keeps an id but no name while eGetMailbox is not raised.
        m_objMailbox.m_strMailboxName = m_objCreateInstanceParams.m_strSourcePath;

        if (eGetMailbox != null)
          eGetMailbox(m_objMailbox);
      }
      catch (Exception ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "RaiseMailBoxFoundEvent", ex);
      }
    }

    /// <summary>
    /// go through the attachments of a particular mail
    /// </summary>
    /// <param name="p_strMailId">Mail ID</param>
    /// <param name="p_oAttachment">Array list having the attachment</param>
    /// <param name="p_sFolderId">Folder Id</param>
    internal void processAttachment(string p_strMailId, ArrayList p_oAttachment, string p_sFolderId, IPMClassType p_objIPMType, GenericItemID p_obGenID)
    {
      TORTEZA.SysMessagingItems.Attachment f_objNewAttach = null;

      try
      {
        // Each element must be an Attachment; a failed cast ends the loop in the catch, so
        // attachments already raised stay raised and the rest are skipped.
        for (int nIndex = 0; nIndex < p_oAttachment.Count; nIndex++)
        {
          f_objNewAttach = (TORTEZA.SysMessagingItems.Attachment)p_oAttachment[nIndex];
          // Stamps the owning item's id and IPM type onto the attachment before raising it, so
          // handlers can link it back to its item.
          f_objNewAttach.Attachment_ID.m_objItemID = p_obGenID;
          f_objNewAttach.Attachment_ID.m_objItemType = p_objIPMType;
          if (null != eGetAttachment)
            eGetAttachment(f_objNewAttach);
          f_objNewAttach = null;
        }
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "processAttachment", Ex);
      }
    }

    /// <summary>
    /// Builds the appointment id from the reader id, current mailbox id, folder id and calendar
    /// GUID, links every attachment to it, then raises eventCalendarFound. There is no catch, so a
    /// missing mailbox or handler throws to the caller, and whenever it returns the result is true.
    /// </summary>
    internal bool RaiseCalenderFoundEvent(AppointmentItem p_objAppointment, Folder p_objFolder, Guid p_objCalenderID)
    {
      p_objAppointment.Appointment_ID = new AppointmentID(this.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID.ToString(), p_objFolder.m_objFolderID.m_strFolderID.ToString(), p_objCalenderID.ToString());
      TORTEZA.SysMessagingItems.Attachment f_objToAssign;

      p_objAppointment.Appointment_ID.m_objFolderID.m_FolderType = (int)p_objFolder.m_FolderType;

      for (int i = 0; i < p_objAppointment.Attachments.Count; i++)
      {
        f_objToAssign = (TORTEZA.SysMessagingItems.Attachment)p_objAppointment.Attachments[i];

        f_objToAssign.Attachment_ID.m_objItemID = p_objAppointment.Appointment_ID;
        // After linking, the attachment's item id gets the fixed unique generic id "appointment";
        // asignItemId applies the same rule when an appointment is fetched again.
        f_objToAssign.Attachment_ID.m_objItemID.m_strUniqueGenericID = "appointment";
        p_objAppointment.Attachments[i] = f_objToAssign;
      }

      p_objAppointment.FolderPath = p_objFolder.m_folderPath;
      // The calendar GUID is kept in strCalendarID as well, which GetCalendar reads back to pass
      // to DXLtoMSG.
      p_objAppointment.Appointment_ID.strCalendarID = p_objCalenderID.ToString();
      eventCalendarFound(p_objAppointment);
      p_objAppointment = null;
      return true;
    }

    /// <summary>
    /// Gives the mail its id, links each attachment to that id and records the mail's unique id
    /// with its FolderPath in the folder's EntryList, which GetMail and the other getters search
    /// later. Returns false if anything throws, for example when Dictionary.Add meets a unique id
    /// already recorded for that folder.
    /// </summary>
    internal bool raiseMailFoundEvent(TORTEZA.SysMessagingItems.Mail p_ObjMail, string p_strFolderID, TORTEZA.SysMessagingItems.Folder p_objFolder, string p_strMailID)
    {
      bool flag = false;
      FolderEntry ObjFolderEntry = null;

      try
      {
        p_ObjMail.m_objMailID = new MailID(this.m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID.ToString(), p_strFolderID.ToString(), p_strMailID.ToString(), m_objFolder.m_FolderType);
        TORTEZA.SysMessagingItems.Attachment f_objToAssign;

        for (int i = 0; i < p_ObjMail.Attachments.Count; i++)
        {
          f_objToAssign = (TORTEZA.SysMessagingItems.Attachment)p_ObjMail.Attachments[i];
          f_objToAssign.Attachment_ID.m_objItemID = p_ObjMail.m_objMailID;
          p_ObjMail.Attachments[i] = f_objToAssign;
        }
        p_ObjMail.m_objMailID.m_strMailID = p_strMailID.ToString();
        // Only folders registered by the walk in m_GenericdictList are recorded into; for an
        // unknown folder id the mail gets its id but no entry, and true is still returned.
        if (m_GenericdictList.ContainsKey(p_ObjMail.m_objMailID.m_objFolderID.m_strFolderID))
        {
          m_GenericdictList.TryGetValue(p_ObjMail.m_objMailID.m_objFolderID.m_strFolderID, out ObjFolderEntry);
          // The walk registers every folder with a null EntryList, so the first mail recorded for
          // a folder creates the dictionary.
          if (null == ObjFolderEntry.EntryList)
          {
            ObjFolderEntry.EntryList = new Dictionary<string, string>();
            ObjFolderEntry.EntryList.Add(p_ObjMail.m_objMailID.GetUniqueID(), p_ObjMail.FolderPath);
          }
          else
          {
            ObjFolderEntry.EntryList.Add(p_ObjMail.m_objMailID.GetUniqueID(), p_ObjMail.FolderPath);
          }
        }

        p_ObjMail = null;
        flag = true;
      }
      catch (Exception)
      {
        flag = false;
      }

      return flag;
    }

    /// <summary>
    /// Method will return the Calender item from the storage.
    /// </summary>
    /// <param name="p_objCalendarID">Appointment Id</param>
    /// <returns></returns>
    public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
    {
      string strFilePath = null;
      GenericMessageItem ObjGenericAppointmentItem = null;
      FolderEntry ObjFolderEntry = null;

      try
      {
        string calenderID = p_objCalendarID.strCalendarID;

        // An unknown folder id skips the conversion and the method returns null.
        if (m_GenericdictList.ContainsKey(p_objCalendarID.m_objFolderID.m_strFolderID))
        {
          m_GenericdictList.TryGetValue(p_objCalendarID.m_objFolderID.m_strFolderID, out ObjFolderEntry);
          // Linear search for the entry whose key equals the id's unique id; with no match
          // strFilePath stays null and is passed to DXLtoMSG as is. A folder with no recorded
          // items still has a null EntryList, so iterating throws, the catch logs it and null is
          // returned.
          foreach (KeyValuePair<string, string> entry in ObjFolderEntry.EntryList)
          {
            if (String.Equals(entry.Key, p_objCalendarID.GetUniqueID()))
            {
              strFilePath = entry.Value;
              break;
            }
          }

          // The file is converted again on each request; the stored calendar id and folder id are
          // passed to DXLtoMSG with null destination and folder.
          DXLtoMSG(strFilePath, null, null, calenderID, p_objCalendarID.m_objFolderID.m_strFolderID, out ObjGenericAppointmentItem);
          if (null != ObjGenericAppointmentItem)
            ObjGenericAppointmentItem = asignItemId(ObjGenericAppointmentItem);
          ObjFolderEntry = null;
        }
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetCalendar", Ex);
      }

      return (AppointmentItem)ObjGenericAppointmentItem;
    }

    /// <summary>
    /// Method will return the list of Mail items from the storage.
    /// </summary>
    ///<param name="p_objFolderIds">Id of the folder for which the list of messages have to be fetched</param>    
    public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
    {
      // Counts the items actually raised; it is both the completion event's count and the return
      // value.
      int iMailCount = 0;
      bool bFlag = false;
      string f_MailId = null;
      string FilePath = null;
      FolderEntry ObjFolderEntry = null;
      GenericMessageItem f_objNewMsg = null;
      SysReader2CommanMethods objFilterMethods = null;
      try
      {
        // Remembered so each converted item's folder id can be checked against the requested one
        // below.
        m_strCurrentFolderID = p_objFolderIds.m_strFolderID;

        if (m_GenericdictList.ContainsKey(p_objFolderIds.m_strFolderID))
        {
          m_GenericdictList.TryGetValue(p_objFolderIds.m_strFolderID, out ObjFolderEntry);

          // A FolderEntry path is either a directory, from the directory walk, or a single .dxl
          // file, from a file scan; the two branches below handle each.
          FileAttributes attr = File.GetAttributes(ObjFolderEntry.folderPath);
          if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
          {
            // Only *.dxl files directly inside this directory are read; subfolders have their own
            // entries.
            var Files = Directory.GetFiles(ObjFolderEntry.folderPath, "*.dxl");
            foreach (string fileName in Files)
            {
              if (m_bStopProcess)
              {
                break;
              }
              // f_MailId is always null here, so DXLtoMSG gets no mail id; a null result is
              // skipped and not counted.
              DXLtoMSG(fileName, null, null, f_MailId, p_objFolderIds.m_strFolderID, out f_objNewMsg);
              if (null != f_objNewMsg)
              {
                // Types are compared by exact full type name; in the dispatch below anything that
                // is neither Mail nor TaskItem is cast to AppointmentItem.
                string Type = f_objNewMsg.GetType().ToString();
                if (String.Equals("TORTEZA.SysMessagingItems.Mail", Type))
                {
                  // If an item reports a different folder id than the requested one, the count
                  // drops to 0 and the loop ends; items already raised are not taken back, and the
                  // completion event then reports 0.
                  if (!m_strCurrentFolderID.Equals(((Mail)f_objNewMsg).m_objMailID.m_objFolderID.m_strFolderID))
                  {
                    iMailCount = 0;
                    break;
                  }
                }
                if (String.Equals("TORTEZA.SysMessagingItems.AppointmentItem", Type))
                {
                  if (!m_strCurrentFolderID.Equals(((AppointmentItem)f_objNewMsg).Appointment_ID.m_objFolderID.m_strFolderID))
                  {
                    iMailCount = 0;
                    break;
                  }
                }
                if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", Type))
                {
                  if (!m_strCurrentFolderID.Equals(((TaskItem)f_objNewMsg).Task_ID.m_objFolderID.m_strFolderID))
                  {
                    iMailCount = 0;
                    break;
                  }
                }
                // With an email filter active, applyFilter decides through the ref flag whether a
                // mail passes; appointments and tasks pass regardless of the flag.
                if (null != p_objGetParams && null != p_objGetParams.ObjectFilter && p_objGetParams.ObjectFilter.bIsEmailFilter)
                {
                  objFilterMethods = new SysReader2CommanMethods();
                  objFilterMethods.applyFilter(ref bFlag, p_objGetParams, f_objNewMsg, TORTEZA.SysReader2Helper.MailItemType.Mail);
                  string type = f_objNewMsg.GetType().ToString();
                  if ((bFlag || String.Equals(type, "TORTEZA.SysMessagingItems.AppointmentItem")) || String.Equals(type, "TORTEZA.SysMessagingItems.TaskItem"))
                  {
                    if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
                    {
                      // The stop flag is checked before raising and again after, so a stop
                      // requested by a handler during the event ends the loop at once.
                      if (!m_bStopProcess)
                      {
                        iMailCount++;
                        eGetMail(f_objNewMsg);
                      }
                      if (m_bStopProcess)
                      {
                        break;
                      }
                    }
                    else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
                    {
                      if (!m_bStopProcess)
                      {
                        iMailCount++;
                        eventTaskFound((TaskItem)f_objNewMsg);
                      }
                      if (m_bStopProcess)
                      {
                        break;
                      }
                    }
                    else
                    {
                      if (!m_bStopProcess)
                      {
                        iMailCount++;
                        eventCalendarFound((AppointmentItem)f_objNewMsg);
                      }
                      if (m_bStopProcess)
                      {
                        break;
                      }
                    }

                  }
                }
                else
                {
                  // Without a filter every converted item is counted and raised unless a stop was
                  // requested; in this branch the loop ends only at its top-of-loop check.
                  String type = f_objNewMsg.GetType().ToString();
                  if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
                  {
                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eGetMail(f_objNewMsg);
                    }
                  }
                  else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
                  {
                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eventTaskFound((TaskItem)f_objNewMsg);
                    }
                  }
                  else
                  {

                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eventCalendarFound((AppointmentItem)f_objNewMsg);
                    }
                  }
                }
              }
            }
          }
          else
          {
            // Single-file entry: the one file is converted and dispatched with the same filter and
            // type rules as above, without the folder id check.
            FilePath = ObjFolderEntry.folderPath;

            DXLtoMSG(FilePath, null, null, f_MailId, p_objFolderIds.m_strFolderID, out f_objNewMsg);
            if (null != f_objNewMsg)
            {

              if (null != p_objGetParams && null != p_objGetParams.ObjectFilter && p_objGetParams.ObjectFilter.bIsEmailFilter)
              {
                objFilterMethods = new SysReader2CommanMethods();
                objFilterMethods.applyFilter(ref bFlag, p_objGetParams, f_objNewMsg, TORTEZA.SysReader2Helper.MailItemType.Mail);
                string type = f_objNewMsg.GetType().ToString();

                if ((bFlag || String.Equals(type, "TORTEZA.SysMessagingItems.AppointmentItem")) || String.Equals(type, "TORTEZA.SysMessagingItems.TaskItem"))
                {
                  if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
                  {
                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eGetMail(f_objNewMsg);
                    }
                  }
                  else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
                  {
                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eventTaskFound((TaskItem)f_objNewMsg);
                    }
                  }
                  else
                  {

                    if (!m_bStopProcess)
                    {
                      iMailCount++;
                      eventCalendarFound((AppointmentItem)f_objNewMsg);
                    }
                  }

                }
              }
              else
              {
                String type = f_objNewMsg.GetType().ToString();
                if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
                {
                  if (!m_bStopProcess)
                  {
                    iMailCount++;
                    eGetMail(f_objNewMsg);
                  }
                }
                else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
                {
                  if (!m_bStopProcess)
                  {
                    iMailCount++;
                    eventTaskFound((TaskItem)f_objNewMsg);
                  }
                }
                else
                {

                  if (!m_bStopProcess)
                  {
                    iMailCount++;
                    eventCalendarFound((AppointmentItem)f_objNewMsg);
                  }
                }
              }
            }
          }

          // A stopped run raises no completion event but still returns the count reached so far.
          if (!m_bStopProcess)
          {
            raiseFolderCompletionEvent(p_objFolderIds, iMailCount);
          }
        }
        ObjFolderEntry = null;
        objFilterMethods = null;
        f_objNewMsg = null;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetFolderItems", Ex);
      }
      // On an exception the count reached before it is returned, since the catch only logs.
      return (uint)iMailCount;
    }

    /// <summary>
    /// Method will return the Mail item from the storage.
    /// </summary>
    /// <param name="p_objMailId">Mail Id</param>
    /// <returns></returns>
    public TORTEZA.SysMessagingItems.Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
    {
      bool bFlag = false;
      TORTEZA.SysMessagingItems.Mail ObjMailItem = null;
      FolderEntry ObjFolderEntry = null;
      SysReader2CommanMethods objFilterMethods = null;
      GenericMessageItem ObjGenericMailItem = null;

      try
      {
        string mailID = p_objMailId.m_strMailID;
        string strFilePath = null;

        // An unknown folder id returns null without converting anything.
        if (m_GenericdictList.ContainsKey(p_objMailId.m_objFolderID.m_strFolderID))
        {
          m_GenericdictList.TryGetValue(p_objMailId.m_objFolderID.m_strFolderID, out ObjFolderEntry);
          // Same linear search as GetCalendar: no match leaves the path null, and a null EntryList
          // throws and is logged, returning null.
          foreach (KeyValuePair<string, string> entry in ObjFolderEntry.EntryList)
          {
            if (String.Equals(entry.Key, p_objMailId.GetUniqueID()))
            {
              strFilePath = entry.Value;
              break;
            }
          }

          DXLtoMSG(strFilePath, null, null, mailID, p_objMailId.m_objFolderID.m_strFolderID, out ObjGenericMailItem);
          if (null != ObjGenericMailItem)
          {
            ObjGenericMailItem = asignItemId(ObjGenericMailItem);
            // With an email filter active, a mail that fails applyFilter gives null; otherwise the
            // item is cast to Mail, which throws for a task or appointment file and is logged,
            // returning null.
            if (null != p_objGetParams && null != p_objGetParams.ObjectFilter && p_objGetParams.ObjectFilter.bIsEmailFilter)
            {
              objFilterMethods = new SysReader2CommanMethods();
              objFilterMethods.applyFilter(ref bFlag, p_objGetParams, ObjGenericMailItem, TORTEZA.SysReader2Helper.MailItemType.Mail);
              if (bFlag)
              {
                ObjMailItem = (TORTEZA.SysMessagingItems.Mail)ObjGenericMailItem;
              }
            }
            else
            {
              ObjMailItem = (TORTEZA.SysMessagingItems.Mail)ObjGenericMailItem;
            }
          }
        }
        ObjGenericMailItem = null;
        objFilterMethods = null;
        ObjFolderEntry = null;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetMail", Ex);
      }
      return ObjMailItem;
    }

    /// <summary>
    /// Assigns the item id of a mail or appointment to each of its attachments
    /// </summary>
    /// <param name="p_objItem">Mail or appointment item</param>
    /// <returns>The item with updated attachments</returns>
    private GenericMessageItem asignItemId(GenericMessageItem p_objItem)
    {
      // Mail has each attachment linked to its MailID; any other type is cast to AppointmentItem,
      // so a TaskItem throws to the caller.
      string Type = p_objItem.GetType().ToString();
      TORTEZA.SysMessagingItems.Attachment f_objToAssign;

      if (String.Equals("TORTEZA.SysMessagingItems.Mail", Type))
      {
        Mail f_objMail = (Mail)p_objItem;
        for (int i = 0; i < f_objMail.Attachments.Count; i++)
        {
          f_objToAssign = (TORTEZA.SysMessagingItems.Attachment)f_objMail.Attachments[i];
          f_objToAssign.Attachment_ID.m_objItemID = f_objMail.m_objMailID;
          f_objMail.Attachments[i] = f_objToAssign;
        }
        p_objItem = f_objMail;
      }
      else
      {
        AppointmentItem f_objAppointment = (AppointmentItem)p_objItem;
        for (int i = 0; i < f_objAppointment.Attachments.Count; i++)
        {
          f_objToAssign = (TORTEZA.SysMessagingItems.Attachment)f_objAppointment.Attachments[i];
          f_objToAssign.Attachment_ID.m_objItemID = f_objAppointment.Appointment_ID;
          f_objToAssign.Attachment_ID.m_objItemID.m_strUniqueGenericID = "appointment";
          f_objAppointment.Attachments[i] = f_objToAssign;
        }
        p_objItem = f_objAppointment;
      }
      return p_objItem;
    }

    /// <summary>
    /// Method will return the Task item from the storage.
    /// </summary>
    /// <param name="p_objTaskID">Task Id</param>
    /// <returns></returns>
    public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
    {
      TaskItem f_TaskItem = null;
      FolderEntry ObjFolderEntry = null;
      GenericMessageItem ObjGenericTaskItem = null;

      try
      {
        string taskID = p_objTaskID.strTaskID;
        string strFilePath = null;

        if (m_GenericdictList.ContainsKey(p_objTaskID.m_objFolderID.m_strFolderID))
        {
          m_GenericdictList.TryGetValue(p_objTaskID.m_objFolderID.m_strFolderID, out ObjFolderEntry);
          foreach (KeyValuePair<string, string> entry in ObjFolderEntry.EntryList)
          {
            if (String.Equals(entry.Key, p_objTaskID.GetUniqueID()))
            {
              strFilePath = entry.Value;
              break;
            }
          }
          // Unlike GetMail and GetCalendar, attachments are not re-linked and no filter applies; a
          // result that is not a TaskItem throws at the cast and is logged, giving null.
          DXLtoMSG(strFilePath, null, null, taskID, p_objTaskID.m_objFolderID.m_strFolderID, out ObjGenericTaskItem);

          if (null != ObjGenericTaskItem)
          {
            f_TaskItem = (TaskItem)ObjGenericTaskItem;
          }
        }
        ObjFolderEntry = null;
        ObjGenericTaskItem = null;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetTask", Ex);
      }
      return f_TaskItem;
    }

    #region IReader Members

    #region Event Handlers

    /// <summary>
    /// This event will be raised when a Calendar Item is found
    /// </summary>
    public event CalendarFound eventCalendarFound;

    /// <summary>
    /// This event will be raised when a Contact Item is found
    /// </summary>
    public event ContactFound eventContactFound;

    /// <summary>
    /// This event will be raised when a Distribution List item is found
    /// </summary>
    public event DistributionListFound eventDistListFound;

    /// <summary>
    /// This event will be raised when a Journal Item is found
    /// </summary>
    public event JournalFound eventJournalFound;

    /// <summary>
    /// This event will be raised when a Note Item is found
    /// </summary>
    public event NoteFound eventNoteFound;

    /// <summary>
    /// This event will be raised when a Task Item is found
    /// </summary>
    public event TaskFound eventTaskFound;

    /// <summary>
    /// This event is raised when the folder items operation is completed.
    /// </summary>
    public event FolderItemsCompletion eFolderItemsCompletion;

    /// <summary>
    /// This event will be raised when a Email Attachment is found
    /// </summary>
    public event AttachmentFound eGetAttachment;

    /// <summary>
    /// This event is raised when a folder is found.
    /// </summary>
    public event FolderFound eGetFolder;

    /// <summary>
    /// This event will be raised when a Mail Item is found
    /// </summary>
    public event MailFound eGetMail;

    /// <summary>
    /// This event is raised when a mailbox is found.
    /// </summary>
    public event MailboxFound eGetMailbox;

    /// <summary>
    /// This event is raised when the scan progress changes.
    /// </summary>
    public event UpdatePercentage eGetPercentage;

    #endregion

    /// <summary>
    /// Reader GUID which uniquely identifies a Reader object
    /// </summary>
    public Guid m_ReaderGuid
    {
      get
      {
        return m_Reader_Guid;
      }
      set
      {
        m_Reader_Guid = value;
      }
    }

    /// <summary>
    /// Destination Path
    /// </summary>
    public string m_strDestFolderPath
    {
      // Both path properties read and write m_objCreateInstanceParams directly, so with the
      // parameterless constructor they throw.
      get
      {
        return m_objCreateInstanceParams.m_strDestinationPath;
      }
      set
      {
        m_objCreateInstanceParams.m_strDestinationPath = value;
      }
    }

    /// <summary>
    /// Source File Path
    /// </summary>
    public string m_strSrcFilePath
    {
      get
      {
        return m_objCreateInstanceParams.m_strSourcePath;
      }
      set
      {
        m_objCreateInstanceParams.m_strSourcePath = value;
      }
    }

    /// <summary>
    /// Method will return the Attachment object corresponding to the attachment id.
    /// </summary>
    /// <param name="p_objAttachmentID">Attachment ID</param>
    /// <returns></returns>
    public TORTEZA.SysMessagingItems.Attachment GetAttachment(AttachmentID p_objAttachmentID)
    {
      Mail f_objMail = null;
      TORTEZA.SysMessagingItems.Attachment f_objAttachment = null;
      TaskItem f_objTask = null;
      AppointmentItem f_objAppointment = null;
      GenericMessageItem f_objGeneric = null;
      // The item's type is read before the try block, so a null m_GenericMessagingItem throws to
      // the caller instead of being logged.
      f_objGeneric = m_GenericMessagingItem;
      string Type = f_objGeneric.GetType().ToString();

      try
      {
        if (String.Equals("TORTEZA.SysMessagingItems.Mail", Type))
        {
          f_objMail = (Mail)f_objGeneric;

          // The attachment number is the text after the last '-' and is 1-based: an id ending in
          // "-3" gives "3" and Attachments[2]. Without a '-', LastIndexOf gives -1 and the whole
          // id is parsed; a non-numeric or out-of-range value throws, is logged and null is
          // returned.
          int n = p_objAttachmentID.m_strAttachmentID.LastIndexOf('-');
          string AttachmentID = p_objAttachmentID.m_strAttachmentID.Substring(n + 1);
          int i = Convert.ToInt32(AttachmentID);
          f_objAttachment = (TORTEZA.SysMessagingItems.Attachment)f_objMail.Attachments[i - 1];
          f_objMail = null;
        }
        else if (String.Equals("TORTEZA.SysMessagingItems.AppointmentItem", Type))
        {
          f_objAppointment = (AppointmentItem)f_objGeneric;
          int n = p_objAttachmentID.m_strAttachmentID.LastIndexOf('-');
          string AttachmentID = p_objAttachmentID.m_strAttachmentID.Substring(n + 1);
          int i = Convert.ToInt32(AttachmentID);
          f_objAttachment = (TORTEZA.SysMessagingItems.Attachment)f_objAppointment.Attachments[i - 1];
          f_objAppointment = null;
        }
        else
        {
          // Any type other than Mail and AppointmentItem is cast to TaskItem.
          f_objTask = (TaskItem)f_objGeneric;
          int n = p_objAttachmentID.m_strAttachmentID.LastIndexOf('-');
          string AttachmentID = p_objAttachmentID.m_strAttachmentID.Substring(n + 1);
          int i = Convert.ToInt32(AttachmentID);
          f_objAttachment = (TORTEZA.SysMessagingItems.Attachment)f_objTask.Attachments[i - 1];
          f_objTask = null;
        }
        f_objGeneric = null;
        Type = null;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetAttachment", Ex);
      }
      return f_objAttachment;
    }

    /// <summary>
    /// Resets the stop flag so that a new scan can run
    /// </summary>
    public void Reset()
    {
      // Needed before a new Scan after StopProcess, since Scan does not clear the flag itself.
      m_bStopProcess = false;
    }

    /// <summary>
    /// Scans the source path and raises events for the folders and items found
    /// </summary>
    /// <param name="p_objScanParams">Scan parameters</param>
    /// <returns>Always true</returns>
    public bool Scan(ScanParams p_objScanParams)
    {
      GenericMessageItem f_objItem;
      FileAttributes attr;

      try
      {
        m_ScanProgress = true;
        m_ScanParams = p_objScanParams;
        f_objItem = null;
        // Resetting these counters and the path map makes the first directory of this scan raise
        // the mailbox event again and hang its folder under the mailbox.
        f_cnt = 1;
        cnt = 1;
        percent = 0;
        FolderPathANDId.Clear();
        // The walk overwrites m_strFolderPath at every recursion level, so the start path is saved
        // here and restored afterwards; it must be set before Scan, as it is the only source path
        // read.
        string f_strSourcePath = m_strFolderPath;
        attr = File.GetAttributes(m_strFolderPath);
        try
        {
          // Only a directory is counted; errors while counting are ignored and progress then rests
          // on the count reached so far.
          if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
            CountTotalNoofFolder(m_strFolderPath);
        }
        catch (Exception)
        {
        }
        // For example a root with subfolders A and B, where A has one child, counts 1 + 2 + 1 = 4,
        // giving 25 per folder.
        if (m_folderCount > 0)
          percentPerFolder = 100d / m_folderCount;
        // The out item is always null; the walk reports everything through events.
        GetFolderItems(m_strFolderPath, true, parentTrack, out f_objItem);
        m_strFolderPath = f_strSourcePath;
        // The static count goes back to 1 so the next scan starts from the root alone.
        m_folderCount = 1;
        m_ScanProgress = false;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "CountTotalNoofFolder", Ex);
      }
      // Errors are logged and true is returned in every case.
      return true;
    }

    /// <summary>
    /// Raises the item events for all DXL files of a folder or for a single DXL file
    /// </summary>
    /// <param name="p_FolderPath">Folder or file path</param>
    /// <param name="p_strCurFolderId">Id of the current folder</param>
    private void ScanFolderMails(string p_FolderPath, string p_strCurFolderId)
    {
      GenericMessageItem f_objNewMsg = null;
      string f_MailId = null;

      try
      {
        // p_FolderPath is a directory during the walk, or a .dxl file when the source is a single
        // file.
        FileAttributes attr = File.GetAttributes(p_FolderPath);
        string type;
        Mail f_objEmptyMail;

        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
        {
          var Files = Directory.GetFiles(p_FolderPath, "*.dxl");
          foreach (string fileName in Files)
          {
            // In the directory branch the stop flag is checked only at the top of each iteration.
            if (m_bStopProcess)
            {
              break;
            }
            DXLtoMSG(fileName, null, null, f_MailId, p_strCurFolderId, out f_objNewMsg);
            if (null != f_objNewMsg)
            {
              type = f_objNewMsg.GetType().ToString();
              // eGetMail, eventTaskFound and eventCalendarFound are invoked without null checks,
              // so handlers must be attached or the loop ends in the catch.
              if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
                eGetMail(f_objNewMsg);
              else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
                eventTaskFound((TaskItem)f_objNewMsg);
              else
                eventCalendarFound((AppointmentItem)f_objNewMsg);
            }
            else
            {
              // A file that converts to nothing still yields one item, an empty IPM_NOTE mail
              // carrying only the folder id, so each .dxl file produces one event.
              f_objEmptyMail = new Mail();
              f_objEmptyMail.m_objIPMClassType = IPMClassType.IPM_NOTE;
              f_objEmptyMail.m_objMailID = new MailID();
              f_objEmptyMail.m_objMailID.m_objFolderID = new FolderID();
              f_objEmptyMail.m_objMailID.m_objFolderID.m_strFolderID = p_strCurFolderId;
              eGetMail(f_objEmptyMail);
            }
          }
        }
        else
        {
          DXLtoMSG(p_FolderPath, null, null, f_MailId, p_strCurFolderId, out f_objNewMsg);
          // In the single-file branch nothing is raised once a stop was requested.
          if (null != f_objNewMsg && !m_bStopProcess)
          {
            type = f_objNewMsg.GetType().ToString();
            if (String.Equals("TORTEZA.SysMessagingItems.Mail", type))
              eGetMail(f_objNewMsg);
            else if (String.Equals("TORTEZA.SysMessagingItems.TaskItem", type))
              eventTaskFound((TaskItem)f_objNewMsg);
            else
              eventCalendarFound((AppointmentItem)f_objNewMsg);
          }
          else if (!m_bStopProcess)
          {
            f_objEmptyMail = new Mail();
            f_objEmptyMail.m_objIPMClassType = IPMClassType.IPM_NOTE;
            f_objEmptyMail.m_objMailID = new MailID();
            f_objEmptyMail.m_objMailID.m_objFolderID = new FolderID();
            f_objEmptyMail.m_objMailID.m_objFolderID.m_strFolderID = p_strCurFolderId;
            eGetMail(f_objEmptyMail);
          }
        }
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "ScanFolderMails", Ex);
      }
    }

    /// <summary>
    /// Counts the folders below the given path, skipping system folders
    /// </summary>
    /// <param name="p_FolderPath">Folder path</param>
    private void CountTotalNoofFolder(string p_FolderPath)
    {
      DirectoryInfo dirInfo = new DirectoryInfo(p_FolderPath);
      // Directories with these system names are not descended into; because the parent increments
      // the count before this check, a skipped folder still adds one but its subtree adds nothing.
      if (String.Equals(dirInfo.Name, "Program Files(x86)") || String.Equals(dirInfo.Name, "Program Files") || String.Equals(dirInfo.Name, "ProgramData") || String.Equals(dirInfo.Name, "Users") || String.Equals(dirInfo.Name, "Windows") || String.Equals(dirInfo.Name, "Recovery") || String.Equals(dirInfo.Name, "$RECYCLE.BIN") || String.Equals(dirInfo.Name, "System Volume Information") || String.Equals(dirInfo.Name, "Documents and Settings") || String.Equals(dirInfo.Name, "MSOCache"))
        return;
      dirInfo = null;
      // Directory.GetDirectories throws for unreadable folders; the exception reaches Scan, which
      // ignores it and keeps the count reached so far.
      string[] subFolders = Directory.GetDirectories(p_FolderPath);
      foreach (string subFolder in subFolders)
      {
        m_folderCount++;
        CountTotalNoofFolder(subFolder);
      }
    }

    /// <summary>
    /// Creates the folder object for a folder or file path
    /// </summary>
    /// <param name="p_FolderObj">Created folder object</param>
    /// <param name="p_strFolder">Folder path</param>
    /// <param name="p_strParentTrack">Parent track</param>
    /// <returns>True if the folder object was created, false otherwise</returns>
    public bool GetFolderObject(out Folder p_FolderObj, string p_strFolder, string p_strParentTrack)
    {
      // The out folder is always created, even when the method later fails and returns false, so
      // callers receive a partly filled object.
      p_FolderObj = new Folder();
      p_FolderObj.m_objFolderID = new FolderID();
      string strParentPath = null;
      bool bResult;

      try
      {
        DirectoryInfo dirInfo = new DirectoryInfo(p_strFolder);
        // The parent path matters only for folders after the first; at a drive root Parent is null
        // and strParentPath stays null.
        if (dirInfo.Parent != null)
          strParentPath = Directory.GetParent(p_strFolder).ToString();
        // A directory named "Inbox.old" gets the name "Inbox", and a file "mail.dxl" gets "mail".
        string strFolderName = Path.GetFileNameWithoutExtension(p_strFolder);
        p_FolderObj.m_strFolderName = strFolderName;
        // Reads m_objMailbox, so RaiseMailBoxFoundEvent must have run first; otherwise this
        // throws, is logged and false is returned.
        p_FolderObj.m_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;
        // A new GUID without hyphens, 32 hex characters, so every call gives a fresh id even for
        // the same path.
        p_FolderObj.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString().Replace("-", string.Empty);
        p_FolderObj.m_FolderType = FolderType.Mail;
        // cnt is 1 only for the first folder of a scan, which hangs directly under the mailbox.
        if (cnt == 1)
        {
          p_FolderObj.m_parentFolderID = m_objMailbox.m_objMailboxID.m_strMailboxID;
          cnt++;
        }
        else
        {
          // Later folders take the id stored for their parent path; with no match the parent id
          // stays unset.
          foreach (KeyValuePair<string, string> entry in FolderPathANDId)
          {
            if (String.Equals(entry.Key, strParentPath))
              p_FolderObj.m_parentFolderID = entry.Value;
          }
        }
        p_FolderObj.m_strMailboxName = m_objMailbox.m_strMailboxName;
        // The folder path is the given path plus its own name again: C:\Mail\Inbox becomes
        // C:\Mail\Inbox\Inbox.
        p_FolderObj.m_folderPath = p_strFolder + "\\" + p_FolderObj.m_strFolderName;
        bResult = true;
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetFolderObject", Ex);
        bResult = false;
      }
      return bResult;
    }

    /// <summary>
    /// Walks a folder tree or a single DXL file and raises the mailbox, folder and item events
    /// </summary>
    /// <param name="p_strFilePath">Folder or file path</param>
    /// <param name="flag">Unused flag</param>
    /// <param name="p_strParentTrack">Parent track</param>
    /// <param name="p_objItem">Always null</param>
    public void GetFolderItems(string p_strFilePath, bool flag, string p_strParentTrack, out GenericMessageItem p_objItem)
    {
      p_objItem = null;
      try
      {
        // Overwrites the shared m_strFolderPath at every level, which is why Scan saves and
        // restores it.
        m_strFolderPath = p_strFilePath;
        FileAttributes attr = File.GetAttributes(m_strFolderPath);
        FolderEntry ObjFolderEntry;

        if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
        {
          DirectoryInfo dirInfo = new DirectoryInfo(m_strFolderPath);
          // Same name list as CountTotalNoofFolder; such a directory and everything below it are
          // skipped with no events or progress.
          if (String.Equals(dirInfo.Name, "Program Files(x86)") || String.Equals(dirInfo.Name, "Program Files") || String.Equals(dirInfo.Name, "ProgramData") || String.Equals(dirInfo.Name, "Users") || String.Equals(dirInfo.Name, "Windows") || String.Equals(dirInfo.Name, "Recovery") || String.Equals(dirInfo.Name, "$RECYCLE.BIN") || String.Equals(dirInfo.Name, "System Volume Information") || String.Equals(dirInfo.Name, "Documents and Settings") || String.Equals(dirInfo.Name, "MSOCache"))
            return;
          dirInfo = null;

          // Only the first directory of a scan raises the mailbox event, which also creates the
          // m_objMailbox that GetFolderObject needs.
          if (f_cnt == 1)
          {
            if (!m_bStopProcess)
              RaiseMailBoxFoundEvent();
            f_cnt++;
          }
          GetFolderObject(out m_objFolder, m_strFolderPath, parentTrack);
          // Recorded before subfolders are visited, so GetFolderObject can resolve each child's
          // parent id from this path; Dictionary.Add throws if the same path is visited twice in
          // one scan.
          FolderPathANDId.Add(m_strFolderPath, m_objFolder.m_objFolderID.m_strFolderID);
          globalparent = m_objFolder.m_objFolderID.m_strFolderID;
          m_FolderKey = m_objFolder.m_objFolderID.m_strFolderID;
          if (!m_bStopProcess)
            raiseFolderFoundEvent(m_objFolder);

          // Registers the folder with a null EntryList; this id-to-entry map is what
          // GetFolderItems(GetParams, FolderID) and the item getters look up later.
          ObjFolderEntry = new FolderEntry();
          ObjFolderEntry.folderPath = m_strFolderPath;
          ObjFolderEntry.EntryList = null;
          m_GenericdictList.Add(m_objFolder.m_objFolderID.m_strFolderID, ObjFolderEntry);

          // With ScanType.NONE only folders are reported and no files are converted.
          if (!m_ScanParams.m_objScanType.Equals(ScanType.NONE))
            ScanFolderMails(m_strFolderPath, m_objFolder.m_objFolderID.m_strFolderID);

          // Progress grows by one share per visited directory; with 4 counted folders it reports
          // 25, 50, 75 and 100.
          percent += percentPerFolder;
          if (null != eGetPercentage)
            eGetPercentage(Convert.ToInt32(percent));
          m_FolderKey = null;

          // Depth-first: each subfolder is fully walked, including its own subfolders, before the
          // next sibling starts.
          string[] subFolders = Directory.GetDirectories(m_strFolderPath);
          foreach (string subFolder in subFolders)
          {
            GetFolderItems(subFolder, true, f_parentTrack, out p_objItem);
          }
        }
        else
        {
          string strExtension = Path.GetExtension(p_strFilePath);
          // Only the all-lower-case and all-upper-case extension is accepted; a mixed form such as
          // .Dxl is ignored.
          if (strExtension == ".dxl" || strExtension == ".DXL")
          {
            // Here the mailbox and folder events are raised without checking the stop flag and
            // without the f_cnt guard.
            RaiseMailBoxFoundEvent();
            // The folder is built from the file path itself, so its name is the file name without
            // extension.
            GetFolderObject(out m_objFolder, m_strFolderPath, null);
            raiseFolderFoundEvent(m_objFolder);
            m_FolderKey = m_objFolder.m_objFolderID.m_strFolderID;

            ObjFolderEntry = new FolderEntry();
            ObjFolderEntry.folderPath = m_strFolderPath;
            ObjFolderEntry.EntryList = null;
            m_GenericdictList.Add(m_objFolder.m_objFolderID.m_strFolderID, ObjFolderEntry);

            if (!m_ScanParams.m_objScanType.Equals(ScanType.NONE))
              ScanFolderMails(m_strFolderPath, m_objFolder.m_objFolderID.m_strFolderID);

            // A single file reports 100 at once unless a stop was requested.
            if (!m_bStopProcess)
            {
              m_FolderKey = null;
              if (null != eGetPercentage)
                eGetPercentage(100);
            }
          }
        }
      }
      catch (Exception Ex)
      {
        m_ObjLog.LogError(CLASS_NAME, "GetFolderItems", Ex);
      }
    }

    /// <summary>
    /// Stops the scanning process
    /// </summary>
    public bool StopProcess()
    {
      // Only sets the flag; running loops see it at their next check, and true is returned in
      // every case.
      m_bStopProcess = true;
      return true;
    }

    #endregion

    /// <summary>
    /// Plain holder grouping per-item state in internal fields; the constructors only assign
    /// defaults and the passed values.
    /// </summary>
    public class MailFoundParams
    {
      #region Constructors

      internal MailFoundParams()
      {
        // By default events are raised and no EML is created.
        m_bRaiseEvents = true;
        m_bCreateEML = false;
        m_objMail = null;
        m_lFolderID = 0;
        m_strAbsolutePath = string.Empty;
        m_objGeneric = null;
        m_iMsgCnt = 0;
        m_strAttachID = null;
        m_iFolderType = 0;
        m_objAttachToReturn = null;
        m_objGenericID = null;
        m_objEmailItem = null;
        m_objCalendar = null;
        m_objContact = null;
        m_objTask = null;
        m_objNote = null;
        m_objJournal = null;
      }

      /// <summary>
      /// Sets only the event, folder, path, generic item, count and folder type values; the typed
      /// item fields keep their default null.
      /// </summary>
      internal MailFoundParams(bool p_RaiseEvents, long p_lFolderID, string p_strAbsPath, object p_objGeneric, int p_iMsgCnt, int p_FolderType)
      {
        m_bRaiseEvents = p_RaiseEvents;
        m_lFolderID = p_lFolderID;
        m_strAbsolutePath = p_strAbsPath;
        m_objGeneric = p_objGeneric;
        m_objMail = null;
        m_iMsgCnt = p_iMsgCnt;
        m_strAttachID = null;
        m_objAttachToReturn = null;
        m_objGenericID = null;
        m_objEmailItem = null;
        m_iFolderType = p_FolderType;
        m_bCreateEML = false;
      }

      #endregion Constructors

      #region Class Members
      internal bool m_bRaiseEvents;
      internal TORTEZA.SysMessagingItems.Mail m_objMail;
      internal long m_lFolderID;
      internal int m_iFolderType;
      internal string m_strAbsolutePath;
      internal object m_objGeneric;
      internal int m_iMsgCnt;
      internal string m_strAttachID;
      internal TORTEZA.SysMessagingItems.Attachment m_objAttachToReturn;
      internal GenericItemID m_objGenericID;
      internal EmailItem m_objEmailItem;
      internal bool m_bCreateEML;
      internal GetParams m_objGetParams;
      internal object m_objID;
      internal MailItemType m_objItemType;
      internal object m_objItemObject;
      internal AppointmentItem m_objCalendar;
      internal ContactItem m_objContact;
      internal TaskItem m_objTask;
      internal NoteItem m_objNote;
      internal JournalItem m_objJournal;
      internal DistListItem m_objDistList;
      #endregion Class Members

    }
  } // End of Abstract Class DXLManager
}
