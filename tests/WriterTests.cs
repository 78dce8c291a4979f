/*
 * Tests that write items and folders through ASPOSEWriter and then check the PST by opening it
 * again with PersonalStorage. Each test first calls Writer, which creates the temp root, sets
 * m_strPst and subscribes the two lists to the writer's success and failure events. Items go in
 * through Add or AddFolderItems. Assertions read the file back through Dir and One, which reopen
 * it on every call. Because xUnit builds a new class instance for each test, the root, the path
 * and both lists belong to one test, and Dispose removes that test's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Aspose.Email.Outlook;
using Aspose.Email.Outlook.Pst;
using PSTWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace ConverterTests
{
  /// <summary>
  /// The PST writer's jobs, each through ASPOSEWriter and read back with PersonalStorage.FromFile
  /// (one collection for all writer tests: Release clears the writer's static logger)
  /// </summary>
  public class WriterTests : IDisposable
  {
    /// <summary>
    /// The 32-hex-digit GUID gives each test its own folder, so PST files from different tests
    /// never collide.
    /// </summary>
    private readonly string m_root = Path.Combine(Path.GetTempPath(), "pstw" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// These lists fill in the order the writer raises its events, so tests can check both how many
    /// items succeeded or failed and in what sequence.
    /// </summary>
    private readonly List<ItemInfo> m_lstOk = new List<ItemInfo>(), m_lstFail = new List<ItemInfo>();
    /// <summary>
    /// Only Writer sets this path, so a test must call Writer before One, which reads the PST from
    /// here.
    /// </summary>
    private string m_strPst;

    public void Dispose()
    {
      // The recursive delete removes the output PST files, any numbered split files and the Attach
      // temp tree. Every test calls Writer, which creates the folder, so it exists by this point.
      Directory.Delete(m_root, true);
      // saveNoteItemToPST leaves this file in the working directory
      File.Delete("MapiNoteWithOptions.msg");
    }

    /// <summary>A new writer on out.pst in the temp dir, its events recorded</summary>
    private ASPOSEWriter Writer(long p_lMaxSize = 0)
    {
      // CreateDirectory does nothing if the folder already exists, so calling Writer more than
      // once is harmless.
      Directory.CreateDirectory(m_root);
      m_strPst = Path.Combine(m_root, "out.pst");
      // Only the split test passes a size (3000); every other test uses the default of 0.
      ASPOSEWriter f_objWriter = new ASPOSEWriter(Mode.Create, m_strPst, p_lMaxSize);
      // The handlers are attached before any item is added, so no event from the test goes
      // unrecorded.
      f_objWriter.OnExportSuccess += i => m_lstOk.Add(i);
      f_objWriter.OnExportFailure += i => m_lstFail.Add(i);
      return f_objWriter;
    }

    /// <summary>A folder as the window passes it on from the reader</summary>
    private static Folder F(string p_strPath, FolderType p_type = FolderType.Mail)
    {
      // The folder name is the last backslash segment, e.g. "Mail\2020\Jan" gives "Jan", and
      // "($Inbox)" with no backslash is its own name.
      Folder f_objFolder = new Folder { m_folderPath = p_strPath, m_FolderType = p_type, m_strFolderName = p_strPath.Split('\\').Last() };
      // Each call makes a new folder ID, yet tests that call F twice for "Contacts" expect both
      // items in one PST folder, so the writer finds folders by path.
      f_objFolder.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString("N");
      // "r1" is the same reader ID that MailWithFile puts in its MailID.
      f_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID = "r1";
      return f_objFolder;
    }

    private bool Add(ASPOSEWriter p_objWriter, Folder p_objFolder, GenericMessageItem p_objItem)
    {
      // The temp storage path is the same Attach folder MailWithFile writes attachment files
      // under, and the folder the Release test expects to be deleted.
      return p_objWriter.AddItem(p_objFolder, new ASPOSEWriter.CreateParams { TempStorageFolderPath = Path.Combine(m_root, "Attach"), objGenericMsgItem = p_objItem });
    }

    /// <summary>The folder at the backslash path in the PST file</summary>
    private static FolderInfo Dir(string p_strPst, string p_strPath)
    {
      // Every call opens the file again, so it sees whatever the writer has saved so far.
      FolderInfo f_objFolder = PersonalStorage.FromFile(p_strPst).RootFolder;
      // The loop walks one name at a time, e.g. root, then Mail, then 2020, then Jan. If
      // GetSubFolder gives null, the remaining steps keep null instead of calling a method on it.
      foreach (string f_strName in p_strPath.Split('\\')) f_objFolder = null == f_objFolder ? null : f_objFolder.GetSubFolder(f_strName);
      return f_objFolder;
    }

    private Dictionary<string, string> One(string p_strPath)
    {
      // Assert.Single fails unless the folder holds exactly one message. Its Values are then
      // looked up by keys such as "Subject" or "Recipients.TO".
      return Assert.Single(Dir(m_strPst, p_strPath).GetContents()).Values;
    }

    /// <summary>A mail as the reader makes it, with a file attachment written under Attach as the reader does</summary>
    private Mail MailWithFile(string p_strSubject, bool p_bFileThere)
    {
      // These fixed values are what the field-mapping test reads back, e.g. Importance 1 is
      // expected as Priority "High".
      Mail f_objMail = new Mail { Subject = p_strSubject, To = "bob@x.com; cy@x.com", CC = "dan@x.com", BCC = "eve@x.com", SenderName = "Ann", SenderEmailAddress = "ann@x.com", SentOn = new DateTime(2020, 1, 2, 3, 4, 5), Importance = 1, Body = "Hello" };
      f_objMail.m_objMailID = new MailID("r1", "mb", "f1", p_strSubject, FolderType.Mail);
      // The expected Attachments[0].Data, "SGk=", is the base64 of these two bytes.
      Attachment f_objAttach = new Attachment { FileName = "a.txt", AsArray = new byte[] { 72, 105 } };
      // The path sits under the writer's temp storage folder (root\Attach\1\a.txt).
      f_objAttach.Attachment_Path = Path.Combine(m_root, "Attach", "1", "a.txt");
      // When false, the path is set but no file is written; the failure test uses this to show an
      // attachment with no file is left out.
      if (p_bFileThere)
      {
        Directory.CreateDirectory(Path.GetDirectoryName(f_objAttach.Attachment_Path));
        File.WriteAllBytes(f_objAttach.Attachment_Path, f_objAttach.AsArray);
      }
      f_objMail.Attachments.Add(f_objAttach);
      return f_objMail;
    }

    [Fact]
    public void AddFolderCreatesPathWithClass_PredefinedFoldersExist()
    {
      ASPOSEWriter f_objWriter = Writer();
      Assert.True(f_objWriter.AddFolder(F(@"Mail\2020\Meetings", FolderType.Appointment)));
      Assert.True(f_objWriter.AddFolder(F(@"Mail\2020\Jan")));
      // Adding the same path again still returns true, and the next-but-one assertion shows it
      // does not create a second "Jan".
      Assert.True(f_objWriter.AddFolder(F(@"Mail\2020\Jan")));
      // Folders created only as parents of a path get IPF.Note, a Mail leaf gets IPF.Mail, and an
      // Appointment leaf gets IPF.Appointment.
      Assert.Equal(new[] { "IPF.Note", "IPF.Note", "IPF.Appointment", "IPF.Mail" }, new[] { "Mail", @"Mail\2020", @"Mail\2020\Meetings", @"Mail\2020\Jan" }.Select(p => Dir(m_strPst, p).ContainerClass));
      Assert.Equal(new[] { "Meetings", "Jan" }, Dir(m_strPst, @"Mail\2020").GetSubFolders().Select(f => f.DisplayName));
      // These folders are expected as soon as the writer exists, with no AddFolder call; the
      // "Calender" spelling is what the file holds.
      string[] f_arrNames = { "Contacts", "Calender", "Tasks", "Notes", "Journal", "Drafts", "Inbox", "Outbox", "Sent Items" };
      string[] f_arrClasses = { "IPF.Contact", "IPF.Appointment", "IPF.Task", "IPF.StickyNote", "IPF.Journal", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Note" };
      Assert.Equal(f_arrClasses, f_arrNames.Select(n => Dir(m_strPst, n).ContainerClass));
    }

    [Fact]
    public void MailFromFieldsLandsWithItsValues_InboxMapped()
    {
      ASPOSEWriter f_objWriter = Writer();
      Mail f_objReport = MailWithFile("Report", true);
      f_objReport.UnRead = true;
      f_objReport.CreationTime = new DateTime(2019, 12, 31, 23, 0, 0);
      // The second, hidden attachment points at the first one's file and carries a content ID,
      // read back at index 1.
      f_objReport.Attachments.Add(new Attachment { FileName = "a.txt", Hidden = true, ContentID = "img1", Attachment_Path = ((Attachment)f_objReport.Attachments[0]).Attachment_Path });
      Assert.True(Add(f_objWriter, F(@"Mail\Work"), f_objReport));
      // "($Inbox)" is expected to land in the top-level "Inbox", not in a folder of that name.
      Assert.True(Add(f_objWriter, F("($Inbox)"), new Mail { Subject = "In", SenderEmailAddress = "ann@x.com" }));
      Dictionary<string, string> f_dict = One(@"Mail\Work");
      Assert.Equal("Report", f_dict["Subject"]);
      Assert.Equal("Ann", f_dict["SenderName"]);
      Assert.Equal("ann@x.com", f_dict["SenderEmailAddress"]);
      Assert.Equal("bob@x.com; cy@x.com", f_dict["Recipients.TO"]);
      Assert.Equal("dan@x.com", f_dict["Recipients.CC"]);
      Assert.Equal("eve@x.com", f_dict["Recipients.BCC"]);
      Assert.Equal("2020-01-02T03:04:05", f_dict["Date"]);
      Assert.Equal("High", f_dict["Priority"]);
      Assert.Equal("Hello", f_dict["Body"]);
      Assert.Equal("a.txt", f_dict["Attachments[0].Name"]);
      Assert.Equal("SGk=", f_dict["Attachments[0].Data"]);
      Assert.Equal("img1", f_dict["Attachments[1].ContentId"]);
      // UnRead is set to true above, and the stored Flags value expected is "0".
      Assert.Equal("0", f_dict["Flags"]);
      Assert.Equal("2019-12-31T23:00:00", f_dict["Properties.PR_CREATION_TIME"]);
      Assert.Equal("In", One("Inbox")["Subject"]);
      Assert.Equal(2, m_lstOk.Count);
    }

    [Fact]
    public void MailFromEmlLandsWithEmlValues()
    {
      ASPOSEWriter f_objWriter = Writer();
      string f_strEml = Path.Combine(m_root, "m.eml");
      // The blank line after the headers separates them from the plain-text body, as in any RFC
      // 822 message.
      File.WriteAllText(f_strEml, "From: Ann Lee <ann@x.com>\r\nTo: Bob <bob@x.com>, cy@x.com\r\nCc: dan@x.com\r\nSubject: From eml\r\nDate: Thu, 02 Jan 2020 03:04:05 +0000\r\nContent-Type: text/plain\r\n\r\nBody of eml\r\n");
      // the subject is given as well: setpropertyToMailObject sets the item's subject over the file's
      Assert.True(Add(f_objWriter, F("Eml"), new Mail { m_strEMLFilePath = f_strEml, Subject = "From eml" }));
      Dictionary<string, string> f_dict = One("Eml");
      Assert.Equal("From eml", f_dict["Subject"]);
      Assert.Equal("Ann Lee", f_dict["SenderName"]);
      Assert.Equal("ann@x.com", f_dict["SenderEmailAddress"]);
      // The EML recipients come back joined with "; ", and Bob keeps his display name in
      // angle-bracket form.
      Assert.Equal("Bob <bob@x.com>; cy@x.com", f_dict["Recipients.TO"]);
      Assert.Equal("dan@x.com", f_dict["Recipients.CC"]);
      // StartsWith is used rather than Equal, so extra text after the body line in the stored
      // value does not fail the test.
      Assert.StartsWith("Body of eml", f_dict["Body"]);
    }

    [Fact]
    public void OutlookItemsLandWithTheirValues()
    {
      ASPOSEWriter f_objWriter = Writer();
      DateTime f_dtStart = new DateTime(2020, 1, 2, 3, 4, 5), f_dtEnd = f_dtStart.AddHours(1);
      // The reminder is 15 minutes before the start, which the test expects back as ReminderDelta
      // "15".
      Assert.True(Add(f_objWriter, F("Calender", FolderType.Appointment), new AppointmentItem { Subject = "Meet", Start = f_dtStart, End = f_dtEnd, Location = "Room 1", Organizer = "ann@x.com", To = "bob@x.com", CC = "cy@x.com", Body = "Agenda", ReminderSet = true, ReminderTime = f_dtStart.AddMinutes(-15) }));
      // A daily recurrence with Occurrence 5 is expected to come back with EndType
      // EndAfterNOccurrences. SenderEmailAddress maps to the assigner.
      Assert.True(Add(f_objWriter, F("Tasks", FolderType.Task), new TaskItem { Subject = "Do", Body = "It", StartDate = f_dtStart, DueDate = f_dtEnd, DateCompleted = f_dtEnd, Status = MapiTaskStatus.Complete, SenderEmailAddress = "ann@x.com", RecurrenceType = 0, ObjectRecurrence = new RecurrenceInfo { DailyRecurrence = new Daily { Interval = 1, Occurrence = 5 } } }));
      Assert.True(Add(f_objWriter, F("Contacts", FolderType.Contacts), new ContactItem { FullName = "Bob Lee", FirstName = "Bob", LastName = "Lee", Email1Address = "bob@x.com", MobileTelephoneNumber = "555 1", HomeTelephoneNumber = "555 2", HomeAddressStreet = "1 Main St", HomeAddressCity = "Town", Categories = "Friends;Work", FlagRequest = "Call" }));
      DistListItem f_objDL = new DistListItem { DLName = "Team" };
      f_objDL.Members.Add(new DistListEntry { Name = "Bob", EmailID = "bob@x.com", Type = "SMTP" });
      // This separate F call for "Contacts" still lands the list next to the contact, in the order
      // checked below: contact, then list.
      Assert.True(Add(f_objWriter, F("Contacts", FolderType.Contacts), f_objDL));
      Assert.True(Add(f_objWriter, F("Notes", FolderType.Note), new NoteItem { Subject = "Memo", Body = "Milk", Color = 1 }));
      Assert.True(Add(f_objWriter, F("Journal", FolderType.Journal), new JournalItem { Subject = "Call", Body = "Talked", Start = f_dtStart, End = f_dtEnd }));
      Dictionary<string, string> f_dict = One("Calender");
      Assert.Equal(new[] { "Meet", "Room 1", "Agenda", "2020-01-02T03:04:05", "2020-01-02T04:04:05", "ann@x.com", "bob@x.com", "cy@x.com" },
        new[] { "Subject", "Location", "Body", "StartDate", "EndDate", "Attendees.AppointmentRecipients.ORIG", "Attendees.AppointmentRecipients.TO", "Attendees.AppointmentRecipients.CC" }.Select(k => f_dict[k]));
      Assert.Equal("15", f_dict["ReminderDelta"]);
      f_dict = One("Tasks");
      Assert.Equal(new[] { "Do", "It", "2020-01-02T03:04:05", "2020-01-02T04:04:05", "2020-01-02T04:04:05", "Complete", "ann@x.com" },
        new[] { "Subject", "Body", "StartDate", "DueDate", "DateCompleted", "Status", "Users.Assigner.EmailAddress" }.Select(k => f_dict[k]));
      Assert.Equal("EndAfterNOccurrences", f_dict["Recurrence.EndType"]);
      List<MessageInfo> f_lstContacts = Dir(m_strPst, "Contacts").GetContents();
      Assert.Equal(new[] { "IPM.Contact", "IPM.DistList" }, f_lstContacts.Select(i => i.MessageClass));
      f_dict = f_lstContacts[0].Values;
      Assert.Equal(new[] { "Bob Lee", "Bob", "Lee", "bob@x.com", "555 1", "555 2", "1 Main St", "Town" },
        new[] { "NameInfo.DisplayName", "NameInfo.GivenName", "NameInfo.Surname", "ElectronicAddresses.Email1.EmailAddress", "Telephones.MobileTelephoneNumber", "Telephones.HomeTelephoneNumber", "PhysicalAddresses.HomeAddress.Street", "PhysicalAddresses.HomeAddress.City" }.Select(k => f_dict[k]));
      // The categories "Friends;Work" come back as "Friends; Work".
      Assert.Equal(new[] { "Friends; Work", "Call" }, new[] { "Categories", "FollowUp.FlagRequest" }.Select(k => f_dict[k]));
      f_dict = f_lstContacts[1].Values;
      Assert.Equal(new[] { "Team", "Bob", "bob@x.com" }, new[] { "DisplayName", "Members[0].DisplayName", "Members[0].EmailAddress" }.Select(k => f_dict[k]));
      f_dict = One("Notes");
      // Color 1 on the note is expected to be stored as "Green".
      Assert.Equal(new[] { "Memo", "Milk", "Green" }, new[] { "Subject", "Body", "Color" }.Select(k => f_dict[k]));
      f_dict = One("Journal");
      Assert.Equal(new[] { "Call", "Talked", "2020-01-02T03:04:05", "2020-01-02T04:04:05" }, new[] { "Subject", "Body", "StartTime", "EndTime" }.Select(k => f_dict[k]));
      // Six items were added, so six success events are expected.
      Assert.Equal(6, m_lstOk.Count);
    }

    [Fact]
    public void RtfOnlyAppointmentBodyIsStoredAsHtml()
    {
      ASPOSEWriter f_objWriter = Writer();
      // BodyFormat 2 with only RTFBody set makes the writer store HTML. The bold word must come
      // out closed by an HTML tag ("Monday</").
      Assert.True(Add(f_objWriter, F("Calender", FolderType.Appointment), new AppointmentItem { Subject = "Rtf", Start = DateTime.Today, End = DateTime.Today.AddHours(1), BodyFormat = 2, RTFBody = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Plan for \b Monday\b0\par}" }));
      string f_strHtml = One("Calender")["BodyHtml"];
      Assert.Contains("Plan for", f_strHtml);
      Assert.Contains("Monday</", f_strHtml);
    }

    [Fact]
    public void AddFolderItemsAddsEveryItemWithOneEventEach()
    {
      ASPOSEWriter f_objWriter = Writer();
      Folder f_objFolder = F(@"Mail\Batch");
      // The first overload takes bare items; the second takes CreateParams with no temp storage
      // path.
      Assert.True(f_objWriter.AddFolderItems(f_objFolder, new GenericMessageItem[] { new Mail { Subject = "a" }, new Mail { Subject = "b" } }));
      Assert.True(f_objWriter.AddFolderItems(f_objFolder, new[] { "c", "d", "e" }.Select(s => new ASPOSEWriter.CreateParams { objGenericMsgItem = new Mail { Subject = s } }).ToArray()));
      // One empty DistListItem makes the whole call return false; the same empty list fails on its
      // own in the failure test.
      Assert.False(f_objWriter.AddFolderItems(f_objFolder, new[] { new ASPOSEWriter.CreateParams { objGenericMsgItem = new DistListItem() } }));
      // Items keep the order they were passed in, across both overloads.
      Assert.Equal(new[] { "a", "b", "c", "d", "e" }, Dir(m_strPst, @"Mail\Batch").GetContents().Select(i => i.Values["Subject"]));
      Assert.Equal(new[] { "a", "b", "c", "d", "e" }, m_lstOk.Select(i => i.Subject));
      // The failure event carries the folder's path, and the two earlier batches raised no
      // failure.
      Assert.Equal(@"Mail\Batch", Assert.Single(m_lstFail).FolderPath);
    }

    [Fact]
    public void SplitsIntoNumberedFilesPastMaxSize()
    {
      ASPOSEWriter f_objWriter = Writer(3000);
      // With a 3000-byte limit and 400-character bodies, twelve mails are enough to fill at least
      // three files.
      for (int i = 0; i < 12; i++) Assert.True(Add(f_objWriter, F("Mail"), new Mail { Subject = "m" + i, Body = new string('x', 400) }));
      string[] f_arrFiles = { m_strPst, Path.Combine(m_root, "out (1).pst"), Path.Combine(m_root, "out (2).pst") };
      // The first three distinct saved paths, in event order, must be the base file and then "
      // (1)" and " (2)" inserted before the extension.
      Assert.Equal(f_arrFiles, m_lstOk.Select(i => i.SavedFilePath).Distinct().Take(3));
      Assert.All(f_arrFiles, p => Assert.NotEmpty(Dir(p, "Mail").GetContents()));
      // Counting messages across every out*.pst file checks that splitting neither drops nor
      // duplicates any of the twelve mails.
      Assert.Equal(12, Directory.GetFiles(m_root, "out*.pst").Sum(p => Dir(p, "Mail").GetContents().Count));
    }

    [Fact]
    public void FailedItemRaisesFailureAndWriterGoesOn_MissingAttachmentSkipped()
    {
      ASPOSEWriter f_objWriter = Writer();
      Assert.False(Add(f_objWriter, F("Contacts", FolderType.Contacts), new DistListItem()));
      ItemInfo f_objInfo = Assert.Single(m_lstFail);
      // "Fail To Export" is the error text expected on the failure event for this item.
      Assert.Equal("Fail To Export", f_objInfo.ErrorMsg);
      Assert.Equal(ItemType.DistList, f_objInfo.Type);
      // The failed list leaves nothing behind in the folder.
      Assert.Empty(Dir(m_strPst, "Contacts").GetContents());
      // The writer keeps accepting items after a failure. A mail whose attachment file is missing
      // still succeeds, with no attachment keys stored.
      Assert.True(Add(f_objWriter, F("Mail"), MailWithFile("No file", false)));
      Assert.Equal("No file", Assert.Single(m_lstOk).Subject);
      Dictionary<string, string> f_dict = One("Mail");
      Assert.Equal("No file", f_dict["Subject"]);
      Assert.DoesNotContain(f_dict.Keys, k => k.StartsWith("Attachments["));
    }

    [Fact]
    public void ReleaseClosesStoreAndDeletesAttach()
    {
      ASPOSEWriter f_objWriter = Writer();
      Assert.True(Add(f_objWriter, F("Mail"), MailWithFile("Kept", true)));
      // The test reads the private field m_ObjPersonalStorage by reflection. If that field is
      // renamed, GetField returns null and this line throws before Release is called.
      PersonalStorage f_objStore = (PersonalStorage)typeof(ASPOSEWriter).GetField("m_ObjPersonalStorage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f_objWriter);
      f_objWriter.Release();
      // Release removes the temp Attach folder that the attachment file was written to.
      Assert.False(Directory.Exists(Path.Combine(m_root, "Attach")));
      // After Release the store object is disposed, so any further use of it throws.
      Assert.Throws<ObjectDisposedException>(() => f_objStore.RootFolder.AddSubFolder("After"));
      // The attachment data stays in the PST after its source file is deleted.
      Assert.Equal("a.txt", One("Mail")["Attachments[0].Name"]);
    }
  }
}
