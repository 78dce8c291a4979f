using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysReader2Helper;
using Logger;

namespace ReaderDXL
{
  /// <summary>
  /// Reads Lotus Notes DXL files into messaging items
  /// </summary>
  public class ReadDXL : DXLManager
  {
    #region Class Members

    /// <summary>
    /// Namespace of the Lotus Domino DXL
    /// </summary>
    internal const string DXL_NAMESPACE = "http://www.lotus.com/dxl";

    private const string CLASS_NAME = "ReadDXL";
    private ExceptionLogger m_objLog = new ExceptionLogger("DXLReader");
    private XmlNamespaceManager m_objNsManager = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Class Parameterized Constructor
    /// </summary>
    /// <param name="p_objCreateParams">CreateParam object holding the source and destination paths</param>
    public ReadDXL(CreateParam p_objCreateParams) : base(p_objCreateParams)
    {
      m_strFolderPath = p_objCreateParams.m_strSourcePath;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Converts a DXL file into a Mail, AppointmentItem or TaskItem according to its form
    /// </summary>
    /// <param name="p_dxlFilePath">DXL file path</param>
    /// <param name="p_destPath">Unused</param>
    /// <param name="p_objFolder">Unused</param>
    /// <param name="p_strMailID">Item id, null for a new one</param>
    /// <param name="p_strFolderID">Id of the folder of the item</param>
    /// <param name="p_objItem">The item, null if the file is not a DXL document</param>
    public override void DXLtoMSG(string p_dxlFilePath, string p_destPath, Folder p_objFolder, string p_strMailID, string p_strFolderID, out GenericMessageItem p_objItem)
    {
      p_objItem = null;
      try
      {
        XmlDocument f_objDoc = new XmlDocument();
        // Needed so the spaces between rich-text runs come through as whitespace nodes. Without it
        // ReadRichText would run words of adjacent runs together.
        f_objDoc.PreserveWhitespace = true;
        f_objDoc.Load(p_dxlFilePath);
        // The manager is bound to this document's name table, so it is rebuilt for every file. All
        // helpers use the "d" prefix through this field, so it must be set before any Read method
        // runs.
        m_objNsManager = new XmlNamespaceManager(f_objDoc.NameTable);
        m_objNsManager.AddNamespace("d", DXL_NAMESPACE);
        // Accepts a lone document or one inside a database export; only the first document is
        // read.
        XmlElement f_objNote = (XmlElement)f_objDoc.SelectSingleNode("/d:document|/d:database/d:document", m_objNsManager);
        if (null == f_objNote)
        {
          m_objLog.LogError(CLASS_NAME, "DXLtoMSG", "No DXL document in " + p_dxlFilePath);
          return;
        }
        string f_strForm = First(f_objNote.GetAttribute("form"), ItemText(f_objNote, "Form"));
        // A form that is not an exact, case-sensitive enum name becomes Invalid. Every kind other
        // than Appointment and Task, Invalid included, is read as a mail.
        Global.MailItemType f_objKind = Enum.IsDefined(typeof(Global.MailItemType), f_strForm) ? (Global.MailItemType)Enum.Parse(typeof(Global.MailItemType), f_strForm) : Global.MailItemType.Invalid;
        string f_strItemID = p_strMailID ?? Guid.NewGuid().ToString();

        if (Global.MailItemType.Appointment == f_objKind)
          p_objItem = ReadAppointment(f_objNote, p_dxlFilePath, p_strFolderID, f_strItemID);
        else if (Global.MailItemType.Task == f_objKind)
          p_objItem = ReadTask(f_objNote, p_dxlFilePath, p_strFolderID, f_strItemID);
        else
          p_objItem = ReadMail(f_objNote, p_dxlFilePath, p_strFolderID, f_strItemID);
        m_GenericMessagingItem = p_objItem;
      }
      catch (Exception Ex)
      {
        // Bad XML, base64, dates or file writes all end here with a null item. Attachment files
        // written before the failure stay on disk.
        m_objLog.LogError(CLASS_NAME, "DXLtoMSG", p_dxlFilePath, Ex);
        p_objItem = null;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds a Mail from a Memo, Reply or other document
    /// </summary>
    private Mail ReadMail(XmlElement p_objNote, string p_strFilePath, string p_strFolderID, string p_strItemID)
    {
      MailItemProperties f_objProps = new MailItemProperties();
      f_objProps.p_from = First(ItemText(p_objNote, "INetFrom"), ItemText(p_objNote, "From"));
      f_objProps.p_InetSendTo = ItemText(p_objNote, "INetSendTo");
      f_objProps.p_SendTo = ItemText(p_objNote, "SendTo");
      f_objProps.p_AltSendTo = ItemText(p_objNote, "AltSendTo");
      f_objProps.p_EnterSendTo = ItemText(p_objNote, "EnterSendTo");
      f_objProps.p_InetCopyTo = ItemText(p_objNote, "INetCopyTo");
      f_objProps.p_CopyTo = ItemText(p_objNote, "CopyTo");
      f_objProps.p_AltCopyTo = ItemText(p_objNote, "AltCopyTo");
      f_objProps.p_EnterCopyTo = ItemText(p_objNote, "EnterCopyTo");
      f_objProps.p_InetBlindCopyTo = ItemText(p_objNote, "INetBlindCopyTo");
      f_objProps.p_BlindCopyTo = ItemText(p_objNote, "BlindCopyTo");
      f_objProps.p_EnterBlindCopyTo = ItemText(p_objNote, "EnterBlindCopyTo");
      f_objProps.p_subject = ItemText(p_objNote, "Subject");
      f_objProps.p_postedDate = ItemText(p_objNote, "PostedDate");
      f_objProps.p_deliverDate = ItemText(p_objNote, "DeliveredDate");
      f_objProps.bodyContent = ReadBody(p_objNote);
      f_objProps.objListOfAttachment = ReadAttachments(p_objNote, p_strItemID);

      Mail f_objMail = new Mail();
      f_objMail.SenderName = ItemText(p_objNote, "From");
      f_objMail.SenderEmailAddress = f_objProps.p_from;
      // First takes one whole list, not a merge. If INetSendTo is empty and SendTo is "a; b", To
      // is "a; b".
      f_objMail.To = First(f_objProps.p_InetSendTo, f_objProps.p_SendTo, f_objProps.p_AltSendTo, f_objProps.p_EnterSendTo);
      f_objMail.CC = First(f_objProps.p_InetCopyTo, f_objProps.p_CopyTo, f_objProps.p_AltCopyTo, f_objProps.p_EnterCopyTo);
      f_objMail.BCC = First(f_objProps.p_InetBlindCopyTo, f_objProps.p_BlindCopyTo, f_objProps.p_EnterBlindCopyTo);
      f_objMail.Subject = f_objProps.p_subject;
      f_objMail.SentOn = ParseDXLDate(f_objProps.p_postedDate);
      f_objMail.ReceivedDateTime = ParseDXLDate(f_objProps.p_deliverDate);
      // Arguments are high, normal, low; Mail and TaskItem use different numbers.
      f_objMail.Importance = ReadImportance(p_objNote, 1, 0, 2);
      f_objMail.InternetMessageID = ItemText(p_objNote, "$MessageID");
      f_objMail.Categories = ItemText(p_objNote, "Categories", ";");
      f_objMail.Body = f_objProps.bodyContent;
      f_objMail.Attachments.AddRange(f_objProps.objListOfAttachment);
      f_objMail.FolderPath = p_strFilePath;
      // Mails go through the found event instead of RegisterItem, so their attachments get no item
      // id here.
      raiseMailFoundEvent(f_objMail, p_strFolderID, m_objFolder, p_strItemID);
      return f_objMail;
    }

    /// <summary>
    /// Builds an AppointmentItem from an Appointment document
    /// </summary>
    private AppointmentItem ReadAppointment(XmlElement p_objNote, string p_strFilePath, string p_strFolderID, string p_strItemID)
    {
      AppointmentItem f_objAppointment = new AppointmentItem();
      // With only CalendarDateTime present, Start and End are the same value.
      f_objAppointment.Start = ItemDate(p_objNote, "StartDateTime", "CalendarDateTime");
      f_objAppointment.End = ItemDate(p_objNote, "EndDateTime", "CalendarDateTime");
      f_objAppointment.Location = First(ItemText(p_objNote, "Location"), ItemText(p_objNote, "Room"));
      f_objAppointment.Organizer = ItemText(p_objNote, "Chair");
      f_objAppointment.RequiredAttendees = ItemText(p_objNote, "RequiredAttendees");
      f_objAppointment.OptionalAttendees = ItemText(p_objNote, "OptionalAttendees");
      // Exact match only; a multi-valued item is joined with "; " and never equals "2".
      f_objAppointment.AllDayEvent = "2" == ItemText(p_objNote, "AppointmentType");
      f_objAppointment.ReminderSet = "1" == ItemText(p_objNote, "$Alarm");
      f_objAppointment.Subject = ItemText(p_objNote, "Subject");
      f_objAppointment.Body = ReadBody(p_objNote);
      f_objAppointment.Categories = ItemText(p_objNote, "Categories", ";");
      f_objAppointment.Attachments.AddRange(ReadAttachments(p_objNote, p_strItemID));
      // m_objMailbox must be set before an appointment or task is read.
      f_objAppointment.Appointment_ID = new AppointmentID(m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, p_strFolderID, p_strItemID);
      RegisterItem(f_objAppointment, f_objAppointment.Appointment_ID, p_strFolderID, p_strFilePath);
      return f_objAppointment;
    }

    /// <summary>
    /// Builds a TaskItem from a Task document
    /// </summary>
    private TaskItem ReadTask(XmlElement p_objNote, string p_strFilePath, string p_strFolderID, string p_strItemID)
    {
      TaskItem f_objTask = new TaskItem();
      f_objTask.StartDate = ItemDate(p_objNote, "StartDateTime");
      f_objTask.DueDate = ItemDate(p_objNote, "DueDateTime");
      f_objTask.DateCompleted = ItemDate(p_objNote, "CompletedDateTime");
      // An absent or unparsable completion date gives MinValue, so the task counts as not
      // complete.
      f_objTask.Complete = DateTime.MinValue != f_objTask.DateCompleted;
      f_objTask.Subject = ItemText(p_objNote, "Subject");
      f_objTask.Body = ReadBody(p_objNote);
      f_objTask.Importance = ReadImportance(p_objNote, 2, 1, 0);
      f_objTask.Categories = ItemText(p_objNote, "Categories", ";");
      f_objTask.SenderEmailAddress = f_objTask.SenderName = ItemText(p_objNote, "From");
      f_objTask.To = ItemText(p_objNote, "SendTo");
      f_objTask.Attachments.AddRange(ReadAttachments(p_objNote, p_strItemID));
      f_objTask.Task_ID = new TaskID(m_strReaderID, m_objMailbox.m_objMailboxID.m_strMailboxID, p_strFolderID, p_strItemID);
      RegisterItem(f_objTask, f_objTask.Task_ID, p_strFolderID, p_strFilePath);
      return f_objTask;
    }

    /// <summary>
    /// Gives the attachments their item id and records the DXL file under the item id in its folder entry
    /// </summary>
    private void RegisterItem(GenericMessageItem p_objItem, GenericItemID p_objItemID, string p_strFolderID, string p_strFilePath)
    {
      FolderEntry f_objEntry;
      // Attachments are read before the item id exists, so the id is attached afterwards.
      foreach (TORTEZA.SysMessagingItems.Attachment f_objAttach in p_objItem.Attachments)
        f_objAttach.Attachment_ID.m_objItemID = p_objItemID;
      // Nothing is recorded when the folder has no entry yet. A repeated unique id overwrites the
      // earlier path.
      if (m_GenericdictList.TryGetValue(p_strFolderID, out f_objEntry))
      {
        if (null == f_objEntry.EntryList)
          f_objEntry.EntryList = new Dictionary<string, string>();
        f_objEntry.EntryList[p_objItemID.GetUniqueID()] = p_strFilePath;
      }
    }

    /// <summary>
    /// Reads each $FILE item into an attachment and writes its bytes under the destination path
    /// </summary>
    private ArrayList ReadAttachments(XmlElement p_objNote, string p_strItemID)
    {
      ArrayList f_lstAttachments = new ArrayList();
      foreach (XmlElement f_objFile in p_objNote.SelectNodes("d:item[@name='$FILE']/d:object/d:file", m_objNsManager))
      {
        TORTEZA.SysMessagingItems.Attachment f_objAttach = new TORTEZA.SysMessagingItems.Attachment();
        f_objAttach.FileName = f_objFile.GetAttribute("name");
        f_objAttach.Extension = Path.GetExtension(f_objAttach.FileName);
        // Each file needs a filedata child holding base64; otherwise the whole conversion fails.
        f_objAttach.AsArray = Convert.FromBase64String(f_objFile.SelectSingleNode("d:filedata", m_objNsManager).InnerText);
        // Ids are 1-based per item, for example "abc-1", "abc-2".
        f_objAttach.Attachment_ID.m_strAttachmentID = p_strItemID + "-" + (f_lstAttachments.Count + 1);
        // A folder per attachment keeps files of the same name apart, for example
        // dest\abc-1\report.pdf. GetFileName drops any directory part of the stored name.
        f_objAttach.Attachment_Path = Path.Combine(m_strDestFolderPath, f_objAttach.Attachment_ID.m_strAttachmentID, Path.GetFileName(f_objAttach.FileName));
        Directory.CreateDirectory(Path.GetDirectoryName(f_objAttach.Attachment_Path));
        // An existing file at this path is overwritten.
        File.WriteAllBytes(f_objAttach.Attachment_Path, f_objAttach.AsArray);
        f_lstAttachments.Add(f_objAttach);
      }
      return f_lstAttachments;
    }

    /// <summary>
    /// Reads the Body item as plain text: the pieces of its rich text (paragraphs, runs, breaks) in order
    /// </summary>
    private string ReadBody(XmlElement p_objNote)
    {
      XmlNode f_objRichText = p_objNote.SelectSingleNode("d:item[@name='Body']/d:richtext", m_objNsManager);
      // A Body without rich text is read as plain item values.
      if (null == f_objRichText)
        return ItemText(p_objNote, "Body");
      List<BodyStructure> f_lstPieces = new List<BodyStructure>();
      ReadRichText(f_objRichText, f_lstPieces);
      StringBuilder f_objBody = new StringBuilder();
      foreach (BodyStructure f_objPiece in f_lstPieces)
        f_objBody.Append(f_objPiece.BodyValue);
      return f_objBody.ToString();
    }

    /// <summary>
    /// Collects the text, break and paragraph pieces below a rich-text node; the spaces between runs are text,
    /// the line breaks that lay out the file are not, and the code of buttons and hotspots is skipped as pictures are
    /// </summary>
    private void ReadRichText(XmlNode p_objNode, List<BodyStructure> p_lstPieces)
    {
      foreach (XmlNode f_objChild in p_objNode.ChildNodes)
      {
        string f_strValue = null;
        if (XmlNodeType.Text == f_objChild.NodeType || XmlNodeType.CDATA == f_objChild.NodeType)
          f_strValue = f_objChild.Value;
        else if ((XmlNodeType.Whitespace == f_objChild.NodeType || XmlNodeType.SignificantWhitespace == f_objChild.NodeType) && ("par" == p_objNode.LocalName || "run" == p_objNode.LocalName) && -1 == f_objChild.Value.IndexOf('\n'))
          f_strValue = f_objChild.Value;
        else if ("break" == f_objChild.LocalName)
          f_strValue = "\r\n";
        else if ("par" == f_objChild.LocalName)
        {
          // The first paragraph adds nothing, and each later one starts with "\r\n".
          f_strValue = string.Empty;
          foreach (BodyStructure f_objPrevious in p_lstPieces)
          {
            if ("par" == f_objPrevious.BodyType)
            {
              f_strValue = "\r\n";
              break;
            }
          }
        }
        // An empty paragraph piece is still added, so later paragraphs find a previous par. A null
        // value adds nothing, but children are still walked.
        if (null != f_strValue)
        {
          BodyStructure f_objPiece = new BodyStructure();
          f_objPiece.BodySequence = p_lstPieces.Count + 1;
          f_objPiece.NodeType = p_objNode.LocalName;
          f_objPiece.BodyType = f_objChild.LocalName;
          f_objPiece.BodyValue = f_strValue;
          p_lstPieces.Add(f_objPiece);
        }
        // Skipping these subtrees keeps image data and button code out of the body text.
        if ("picture" != f_objChild.LocalName && "code" != f_objChild.LocalName)
          ReadRichText(f_objChild, p_lstPieces);
      }
    }

    /// <summary>
    /// Maps the Importance item ("1" high, "2" normal, "3" low) to the given numbers
    /// </summary>
    private int ReadImportance(XmlElement p_objNote, int p_iHigh, int p_iNormal, int p_iLow)
    {
      string f_strValue = ItemText(p_objNote, "Importance");
      // A missing value or anything but "1" or "3" counts as normal.
      return "1" == f_strValue ? p_iHigh : "3" == f_strValue ? p_iLow : p_iNormal;
    }

    /// <summary>
    /// Values of the text, number and date-time entries of an item
    /// </summary>
    private List<string> ItemValues(XmlElement p_objNote, string p_strName)
    {
      List<string> f_lstValues = new List<string>();
      // The name sits inside single quotes in the XPath, so it must not contain one. Values nested
      // in lists or ranges come in document order.
      foreach (XmlNode f_objValue in p_objNote.SelectNodes("d:item[@name='" + p_strName + "']//*[self::d:text or self::d:number or self::d:datetime]", m_objNsManager))
        f_lstValues.Add(f_objValue.InnerText);
      return f_lstValues;
    }

    /// <summary>
    /// Values of an item joined by the separator
    /// </summary>
    private string ItemText(XmlElement p_objNote, string p_strName, string p_strSeparator = "; ")
    {
      // A missing item gives "", never null. "a" and "b" give "a; b".
      return string.Join(p_strSeparator, ItemValues(p_objNote, p_strName));
    }

    /// <summary>
    /// First date-time of the first of the items that is present
    /// </summary>
    private DateTime ItemDate(XmlElement p_objNote, params string[] p_strNames)
    {
      // Only the first value is parsed. A present but unparsable value gives MinValue without
      // trying the next name.
      foreach (string f_strName in p_strNames)
        foreach (string f_strValue in ItemValues(p_objNote, f_strName))
          return ParseDXLDate(f_strValue);
      return DateTime.MinValue;
    }

    /// <summary>
    /// Reads a DXL date-time ("20120315T101500,00+01", "20120315") with its offset into local time
    /// </summary>
    /// <param name="p_strValue">DXL date-time</param>
    /// <returns>The date-time, DateTime.MinValue if there is none</returns>
    private static DateTime ParseDXLDate(string p_strValue)
    {
      // Date-only, time, fraction and offset forms match. Anything else, null included, gives
      // MinValue.
      Match f_objMatch = Regex.Match(p_strValue ?? string.Empty, @"^(\d{8})(?:T(\d{6})(?:,(\d+))?)?(?:([+-])(\d{2})(\d{2})?)?$");
      if (!f_objMatch.Success)
        return DateTime.MinValue;
      // A missing time means midnight. An impossible date such as month 13 throws.
      DateTime f_dtValue = DateTime.ParseExact(f_objMatch.Groups[1].Value + (f_objMatch.Groups[2].Success ? f_objMatch.Groups[2].Value : "000000"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
      if (f_objMatch.Groups[3].Success)
        f_dtValue = f_dtValue.AddSeconds(double.Parse("0." + f_objMatch.Groups[3].Value, CultureInfo.InvariantCulture));
      if (!f_objMatch.Groups[4].Success)
        return f_dtValue;
      // "+0530" gives 5:30 and "+01" gives 1:00. The sign is applied to the whole span.
      TimeSpan f_tsOffset = new TimeSpan(int.Parse(f_objMatch.Groups[5].Value), f_objMatch.Groups[6].Success ? int.Parse(f_objMatch.Groups[6].Value) : 0, 0);
      // DateTimeOffset rejects offsets beyond 14 hours, so "+15" throws.
      return new DateTimeOffset(f_dtValue, "-" == f_objMatch.Groups[4].Value ? f_tsOffset.Negate() : f_tsOffset).LocalDateTime;
    }

    /// <summary>
    /// First value that is not empty
    /// </summary>
    private static string First(params string[] p_strValues)
    {
      foreach (string f_strValue in p_strValues)
        if (!string.IsNullOrEmpty(f_strValue))
          return f_strValue;
      // Never null; all-empty input gives "".
      return string.Empty;
    }

    #endregion
  }
}
