using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Logger;
using ReaderDXL;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace ConverterTests
{
  /// <summary>
  /// The DXL reader's jobs, each through DXLFactory.CreateInstance on DXL files made in a temp dir
  /// </summary>
  public class ReaderTests : IDisposable
  {
    private readonly string m_root = Path.Combine(Path.GetTempPath(), "dxlr" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
      if (Directory.Exists(m_root))
        Directory.Delete(m_root, true);
    }

    /// <summary>Writes a DXL file under the temp dir; wrap as a database when asked</summary>
    private string Dxl(string p_strPath, string p_strForm, string p_strItems, bool p_bDatabase = false)
    {
      string f_strPath = Path.Combine(m_root, p_strPath);
      Directory.CreateDirectory(Path.GetDirectoryName(f_strPath));
      string f_strDoc = "<document " + (p_bDatabase ? "" : "xmlns='http://www.lotus.com/dxl' ") + "version='8.5'" + (null == p_strForm ? "" : " form='" + p_strForm + "'") + ">" + p_strItems + "</document>";
      File.WriteAllText(f_strPath, "<?xml version='1.0' encoding='utf-8'?>" + (p_bDatabase ? "<database xmlns='http://www.lotus.com/dxl'><databaseinfo/>" + f_strDoc + "</database>" : f_strDoc));
      return f_strPath;
    }

    private static string T(string p_strName, params string[] p_strValues)
    {
      return "<item name='" + p_strName + "'>" + (p_strValues.Length > 1 ? "<textlist>" : "") + string.Concat(p_strValues.Select(v => "<text>" + v + "</text>")) + (p_strValues.Length > 1 ? "</textlist>" : "") + "</item>";
    }

    private static string D(string p_strName, string p_strValue)
    {
      return "<item name='" + p_strName + "'><datetime>" + p_strValue + "</datetime></item>";
    }

    private const string MEMO = "<item name='From'><text>CN=Ann/O=Acme</text></item><item name='SendTo'><textlist><text>bob@x.com</text><text>cy@x.com</text></textlist></item><item name='Subject'><text>Hi</text></item><item name='PostedDate'><datetime>20120315T101500,00+01</datetime></item><item name='Importance'><text>1</text></item><item name='Body'><richtext>\n<pardef id='1'/>\n<par def='1'>line one<break/>line two</par>\n<par def='1'>Hi <run><font style='bold'/>Bob</run>, the <run><font style='italic'/>new</run> <run><font style='bold'/>report</run><run><font size='9pt'/> </run><run>is ready.</run></par>\n<par def='1'>Press <button width='2in' type='normal'><code event='click'><formula>@Command([FileSave])</formula></code>Save</button> to keep it.</par>\n</richtext></item><item name='$FILE' summary='true' sign='true' seal='true'><object><file hosttype='msdos' compression='none' flags='storedindoc' encoding='none' name='a.txt'><created><datetime>20120315T101500,00+01</datetime></created><filedata>SGVsbG8=</filedata></file></object></item>";

    /// <summary>A reader from the factory with every event recorded</summary>
    private class Rec
    {
      public IReader2 R;
      public List<Mailbox> Boxes = new List<Mailbox>();
      public List<Folder> Folders = new List<Folder>();
      public List<GenericMessageItem> Items = new List<GenericMessageItem>();
      public List<int> Pct = new List<int>();
      public List<ClsFolderCompletion> Done = new List<ClsFolderCompletion>();

      public Rec(string p_strSource, string p_strDest)
      {
        R = new DXLFactory().CreateInstance(new CreateParam { m_strSourcePath = p_strSource, m_strDestinationPath = p_strDest }, null);
        R.eGetMailbox += Boxes.Add;
        R.eGetFolder += Folders.Add;
        R.eGetMail += Items.Add;
        R.eventCalendarFound += Items.Add;
        R.eventTaskFound += Items.Add;
        R.eGetAttachment += a => { };
        R.eGetPercentage += Pct.Add;
        R.eFolderItemsCompletion += Done.Add;
      }

      public Rec Scan(ScanType p_objType = ScanType.ALL)
      {
        R.Scan(new ScanParams { m_objScanType = p_objType });
        return this;
      }

      public Folder F(string p_strName) { return Folders.Single(f => f.m_strFolderName == p_strName); }
      public Mail M(string p_strSubject) { return Items.OfType<Mail>().Single(m => m.Subject == p_strSubject); }
    }

    private static DateTime At(int y, int mo, int d, int h, int mi, double off)
    {
      return new DateTimeOffset(y, mo, d, h, mi, 0, TimeSpan.FromHours(off)).LocalDateTime;
    }

    [Fact]
    public void ScanOfFolderTreeRaisesMailboxFoldersItemsAndPercentage()
    {
      Dxl("box/Inbox/m1.dxl", "Memo", MEMO);
      Dxl("box/Inbox/Old/m2.dxl", null, T("Form", "Reply") + T("Subject", "Re") + T("SendTo", "CN=Bob/O=Acme") + T("INetSendTo", "bob@x.com") + T("CopyTo", "d@x.com") + T("Importance", "3") + D("DeliveredDate", "20120316"), true);
      Dxl("box/Cal/a.dxl", "Appointment", T("Subject", "Meet") + D("StartDateTime", "20120315T090000,00-0530") + D("EndDateTime", "20120315T100000,00-0530") + T("Room", "R1") + T("Chair", "CN=Ann/O=Acme") + T("RequiredAttendees", "a@x.com", "b@x.com") + T("AppointmentType", "2") + "<item name='$Alarm'><number>1</number></item>");
      Dxl("box/Cal/t.dxl", "Task", T("Subject", "Do") + T("From", "CN=Ann/O=Acme") + T("SendTo", "bob@x.com") + D("DueDateTime", "20120320") + D("CompletedDateTime", "20120318T120000,00+00") + T("Importance", "1"));
      Rec f_objRec = new Rec(Path.Combine(m_root, "box"), Path.Combine(m_root, "Attach")).Scan();

      Assert.Single(f_objRec.Boxes);
      Assert.Equal(new[] { "Cal", "Inbox", "Old", "box" }, f_objRec.Folders.Select(f => f.m_strFolderName).OrderBy(n => n, StringComparer.Ordinal));
      Assert.Equal(f_objRec.Boxes[0].m_objMailboxID.m_strMailboxID, f_objRec.F("box").m_parentFolderID);
      Assert.Equal(f_objRec.F("box").m_objFolderID.m_strFolderID, f_objRec.F("Inbox").m_parentFolderID);
      Assert.Equal(f_objRec.F("Inbox").m_objFolderID.m_strFolderID, f_objRec.F("Old").m_parentFolderID);
      Assert.Equal(4, f_objRec.Items.Count);

      Mail f_objMail = f_objRec.M("Hi");
      Assert.Equal(f_objRec.F("Inbox").m_objFolderID.m_strFolderID, f_objMail.m_objMailID.m_objFolderID.m_strFolderID);
      Assert.Equal("CN=Ann/O=Acme", f_objMail.SenderEmailAddress);
      Assert.Equal("bob@x.com; cy@x.com", f_objMail.To);
      Assert.Equal(At(2012, 3, 15, 10, 15, 1), f_objMail.SentOn);
      Assert.Equal(1, f_objMail.Importance);
      Assert.Equal("line one\r\nline two\r\nHi Bob, the new report is ready.\r\nPress Save to keep it.", f_objMail.Body);
      TORTEZA.SysMessagingItems.Attachment f_objAttach = (TORTEZA.SysMessagingItems.Attachment)f_objMail.Attachments.Cast<object>().Single();
      Assert.Equal("a.txt", f_objAttach.FileName);
      Assert.Equal("Hello", Encoding.ASCII.GetString(File.ReadAllBytes(f_objAttach.Attachment_Path)));
      Assert.EndsWith("-1", f_objAttach.Attachment_ID.m_strAttachmentID);

      Mail f_objReply = f_objRec.M("Re");
      Assert.Equal("bob@x.com", f_objReply.To);
      Assert.Equal("d@x.com", f_objReply.CC);
      Assert.Equal(2, f_objReply.Importance);
      Assert.Equal(new DateTime(2012, 3, 16), f_objReply.ReceivedDateTime);

      AppointmentItem f_objAppt = f_objRec.Items.OfType<AppointmentItem>().Single();
      Assert.Equal(At(2012, 3, 15, 9, 0, -5.5), f_objAppt.Start);
      Assert.Equal(At(2012, 3, 15, 10, 0, -5.5), f_objAppt.End);
      Assert.Equal("R1", f_objAppt.Location);
      Assert.Equal("CN=Ann/O=Acme", f_objAppt.Organizer);
      Assert.Equal("a@x.com; b@x.com", f_objAppt.RequiredAttendees);
      Assert.True(f_objAppt.AllDayEvent && f_objAppt.ReminderSet);

      TaskItem f_objTask = f_objRec.Items.OfType<TaskItem>().Single();
      Assert.Equal(new object[] { "Do", "CN=Ann/O=Acme", "bob@x.com", new DateTime(2012, 3, 20), At(2012, 3, 18, 12, 0, 0), true, 2 }, new object[] { f_objTask.Subject, f_objTask.SenderName, f_objTask.To, f_objTask.DueDate, f_objTask.DateCompleted, f_objTask.Complete, f_objTask.Importance });
      Assert.Equal(f_objRec.F("Cal").m_objFolderID.m_strFolderID, f_objTask.Task_ID.m_objFolderID.m_strFolderID);
      Assert.Equal(100, f_objRec.Pct.Last());
    }

    [Fact]
    public void ScanOfSingleFileRaisesOneFolderAndItsItem()
    {
      Rec f_objRec = new Rec(Dxl("One.dxl", "Memo", MEMO), Path.Combine(m_root, "Attach")).Scan();

      Assert.Equal("One", f_objRec.Folders.Single().m_strFolderName);
      Assert.Equal("Hi", ((Mail)f_objRec.Items.Single()).Subject);
      Assert.Equal(100, f_objRec.Pct.Last());
    }

    [Fact]
    public void FolderOnlyScanThenGetFolderItemsWithAndWithoutEmailFilter()
    {
      Dxl("box/in.dxl", "Memo", T("Subject", "in") + D("PostedDate", "20120601T120000,00+02"));
      Dxl("box/out.dxl", "Memo", T("Subject", "out") + D("PostedDate", "20130101"));
      Dxl("box/a.dxl", "Appointment", T("Subject", "Meet"));
      Dxl("box/Sub/s.dxl", "Memo", T("Subject", "sub"));
      Dxl("box/Windows/w.dxl", "Memo", T("Subject", "system"));
      Rec f_objRec = new Rec(Path.Combine(m_root, "box"), Path.Combine(m_root, "Attach")).Scan(ScanType.NONE);
      Assert.Equal(2, f_objRec.Folders.Count);
      Assert.Empty(f_objRec.Items);

      FolderID f_objBox = f_objRec.F("box").m_objFolderID;
      Assert.Equal(3u, f_objRec.R.GetFolderItems(null, f_objBox));
      Assert.Equal(new[] { "Meet", "in", "out" }, f_objRec.Items.Select(i => i.Subject).OrderBy(n => n, StringComparer.Ordinal));
      Assert.Equal(3u, f_objRec.Done.Single().m_uiFolderItemsCnt);
      Assert.Same(f_objBox, f_objRec.Done.Single().m_objFolderID);

      f_objRec.Items.Clear();
      GetParams f_objFilter = new GetParams { ObjectFilter = new ObjectFilterParams { bIsEmailFilter = true, dtFrom = new DateTime(2012, 1, 1), dtTo = new DateTime(2012, 12, 31) } };
      f_objRec.R.GetFolderItems(f_objFilter, f_objBox);
      Assert.Equal("in", f_objRec.Items.OfType<Mail>().Single().Subject);
    }

    [Fact]
    public void GetMailCalendarTaskAndAttachmentReturnScannedItems()
    {
      Dxl("box/m1.dxl", "Memo", MEMO);
      Dxl("box/m2.dxl", "Memo", T("Subject", "two"));
      Dxl("box/a.dxl", "Appointment", T("Subject", "Meet"));
      Dxl("box/t.dxl", "Task", T("Subject", "Do"));
      Dxl("box/m3.dxl", "Memo", T("Subject", "three"));
      Rec f_objRec = new Rec(Path.Combine(m_root, "box"), Path.Combine(m_root, "Attach")).Scan();
      Assert.Equal(5, f_objRec.Items.Count);

      foreach (GenericMessageItem f_objItem in f_objRec.Items.ToList())
      {
        GenericMessageItem f_objAgain = f_objItem is Mail ? f_objRec.R.GetMail(null, ((Mail)f_objItem).m_objMailID)
          : f_objItem is TaskItem ? (GenericMessageItem)f_objRec.R.GetTask(null, ((TaskItem)f_objItem).Task_ID)
          : f_objRec.R.GetCalendar(null, ((AppointmentItem)f_objItem).Appointment_ID);
        Assert.Equal(f_objItem.GetType(), f_objAgain.GetType());
        Assert.Equal(f_objItem.Subject, f_objAgain.Subject);
      }

      Mail f_objMail = f_objRec.R.GetMail(null, f_objRec.M("Hi").m_objMailID);
      AttachmentID f_objID = ((TORTEZA.SysMessagingItems.Attachment)f_objMail.Attachments[0]).Attachment_ID;
      Assert.Equal("Hello", Encoding.ASCII.GetString(f_objRec.R.GetAttachment(f_objID).AsArray));
    }

    [Fact]
    public void StopProcessStopsTheScanAndResetLetsANewScanRun()
    {
      for (int i = 0; i < 3; i++)
        Dxl("box/m" + i + ".dxl", "Memo", T("Subject", "m" + i));
      Rec f_objRec = new Rec(Path.Combine(m_root, "box"), Path.Combine(m_root, "Attach"));
      f_objRec.R.eGetMail += m => f_objRec.R.StopProcess();
      f_objRec.Scan();
      Assert.Single(f_objRec.Items);
      // after Reset the same reader walks the source again, mailbox first
      f_objRec.R.Reset();
      f_objRec.Scan();
      Assert.Equal(2, f_objRec.Boxes.Count);
      Assert.Equal(2, f_objRec.Items.Count);

      // a stopped reader raises nothing more until Reset
      Rec f_objOne = new Rec(Dxl("One.dxl", "Memo", T("Subject", "one")), Path.Combine(m_root, "Attach"));
      f_objOne.R.StopProcess();
      f_objOne.Scan();
      Assert.Empty(f_objOne.Items);
      f_objOne.R.Reset();
      f_objOne.Scan();
      Assert.Equal("one", f_objOne.Items.Last().Subject);
    }

    [Fact]
    public void EmailItemKeepsDataAndNameOfItsAttachmentRows()
    {
      System.Data.DataTable f_objAttachments = new System.Data.DataTable();
      f_objAttachments.Columns.Add("3701", typeof(byte[]));
      f_objAttachments.Columns.Add("3707", typeof(string));
      f_objAttachments.Rows.Add(new byte[] { 72, 105 }, "a.txt");
      EmailItem.EmailItemE f_objItem = new EmailItem.EmailItemE(1, new System.Data.DataTable().NewRow(), f_objAttachments, null);
      TORTEZA.SysMessagingItems.Attachment f_objAttach = (TORTEZA.SysMessagingItems.Attachment)Assert.Single(f_objItem.Attachments.Cast<object>());
      Assert.Equal("a.txt", f_objAttach.FileName);
      Assert.Equal(new byte[] { 72, 105 }, f_objAttach.AsArray);
    }

    [Fact]
    public void MalformedOrNonDxlFileYieldsEmptyMailAndScanGoesOn()
    {
      Dxl("box/good.dxl", "Memo", T("Subject", "ok"));
      string f_strBad = Path.Combine(m_root, "box", "bad.dxl");
      File.WriteAllText(f_strBad, "<document xmlns='http://www.lotus.com/dxl'><item name='Subject'>");
      File.WriteAllText(Path.Combine(m_root, "box", "html.dxl"), "<html/>");
      Rec f_objRec = new Rec(Path.Combine(m_root, "box"), Path.Combine(m_root, "Attach")).Scan();

      Assert.Equal(3, f_objRec.Items.Count);
      Assert.Equal(2, f_objRec.Items.Count(i => null == i.Subject && ((Mail)i).m_objMailID.m_objFolderID.m_strFolderID == f_objRec.F("box").m_objFolderID.m_strFolderID));
      Assert.Equal("ok", f_objRec.M("ok").Subject);
      Assert.Contains(f_strBad, File.ReadAllText(ExceptionLogger.LogFilePath));
    }
  }
}
