/*
 * Exports messaging items into PST files through Aspose.Email's PersonalStorage. The constructor
 * creates or opens the file, and one open store is kept in m_ObjPersonalStorage. The entry points
 * AddFolder, AddItem and both AddFolderItems overloads make sure the file exists and roll over to
 * a numbered new PST once the current one nears m_PSTMaxFileSize. They then hand each item to Add,
 * which picks a save routine by item class. Each save routine resolves or creates its target
 * folder by walking a backslash-separated path from the root, converts the item into an Aspose
 * MAPI object and adds it. The outcome of every item is reported through the inherited export
 * events with an ItemInfo, and Release deletes the Attach folder beside the PST and disposes the
 * store.
 */
using System;
using System.IO;
using System.Text;

#region Aspose files
using Aspose.Email.Outlook.Pst;
using Aspose.Email.Mail;
using Aspose.Email.Outlook;
using System.Runtime.Serialization;
#endregion Aspose files

#region TORTEZA files
using Logger;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
using System.Windows.Forms;
#endregion TORTEZA files

namespace PSTWriter
{
    /// <summary>
    /// Writer bound to a single PersonalStorage at a time. A split replaces m_ObjPersonalStorage
    /// and m_pstFileName, so every item saved afterwards goes to the newest numbered file, while
    /// m_originalPSTFileName keeps the path first requested. Most methods catch and log their own
    /// exceptions and report the outcome through a Boolean or an export event rather than throwing.
    /// </summary>
    class ASPOSEWriter : PSTWriter
    {
        #region MemberVariables
        /// <summary>
        /// Tag passed as the class argument of every LogError call in this class; the constructor
        /// also uses it as its method tag.
        /// </summary>
        private const string CLASS_NAME = "ASPOSEWriter";
        /// <summary>
        /// Reply-To addresses taken from a loaded mail file before its Reply-To list is cleared.
        /// saveSysEmailToPST resets it to null at the start of every mail and addByPropertyTag
        /// reads it to write the in-reply-to property, so it only carries data between those two
        /// calls for the same message.
        /// </summary>
        private string[] m_strReplyTo = null;
        /// <summary>
        /// Static, so one logger is shared by every instance in the process. The constructor
        /// assigns a fresh logger and Release sets it to null for all instances at once, and the
        /// static recurrence helpers log through it as well.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger(CLASS_NAME);
        /// <summary>
        /// Size limit in bytes, compared against the PST's FileInfo.Length. The constructor
        /// overwrites this default with its argument, and a value of zero or less turns splitting
        /// off.
        /// </summary>
        private double m_PSTMaxFileSize = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit;
        /// <summary>
        /// The store currently being written. CreatePST disposes any previous store before creating
        /// a new one, splits go through CreatePST, and Release disposes it; every save routine
        /// reaches its folders through this object.
        /// </summary>
        PersonalStorage m_ObjPersonalStorage = null;
        /// <summary>
        /// Path of the PST being written now. It starts as the path actually created or opened,
        /// moves to each new numbered file after a split, and becomes an empty string if a split
        /// fails.
        /// </summary>
        public string m_pstFileName = null;
        /// <summary>
        /// Set only when CreatePST creates a new file, never when it opens an existing one. Add
        /// copies it into ItemInfo.SavedFilePath for mail and appointment items.
        /// </summary>
        public string m_createdPstFileName = null;
        /// <summary>
        /// Last container class computed by the two-argument CreateFolderIfNotPresent, for example
        /// IPF.Mail after AddFolder is called for a mail folder.
        /// </summary>
        public string m_pstCurrentFolderType = null;
        /// <summary>
        /// Folder for the temporary .msg files built by CreateEmbeddedAttachment. Only AddItem
        /// assigns it, from CreateParams.TempStorageFolderPath.
        /// </summary>
        internal string m_tempStoragePath = null;
        /// <summary>
        /// Path passed to the constructor. It is kept even when CreatePST had to pick a numbered
        /// name or splits have moved m_pstFileName, and Release clears it.
        /// </summary>
        public string m_originalPSTFileName = null;
        /// <summary>
        /// Identity of this writer, created once per construction and returned by GetWriterID.
        /// </summary>
        Guid m_guid;
        /// <summary>
        /// Message class that addByPropertyTag writes in place of any source class that contains
        /// this text, compared without regard to case.
        /// </summary>
        private string IPM_CLASS_REPORT_NOTE = "REPORT.IPM.Note";
        #endregion MemberVariables

        #region constructor
        /// <summary>
        /// Creates or opens the PST at p_filePath in the given mode, then records the requested
        /// path and the size limit. CreatePST catches its own errors, so a failed file still leaves
        /// a constructed writer whose store may be null; any exception escaping here is logged and
        /// the object is still returned.
        /// </summary>
        public ASPOSEWriter(Mode p_PSTFileMode, string p_filePath, long p_PSTMaxFileSize)
        {
            string METHOD_NAME = CLASS_NAME;
            try
            {
                Boolean bPSTCreated = false;
                // Create log file object to write to it
                m_objLogFile = new ExceptionLogger("ASPOSEManager");
                // In Mode.Create an existing file at p_filePath is never overwritten; CreatePST
                // picks a numbered name instead, so m_pstFileName may differ from p_filePath after
                // this call.
                bPSTCreated = CreatePST(p_filePath, p_PSTFileMode);
                if (bPSTCreated)
                {
                    // Both outcomes are written through LogError, so success lines also appear in
                    // the error log.
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "PST file " + p_filePath + " created sucessfully. ");
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "PST file not created sucessfully. ");
                }
                // Keeps the requested path rather than the numbered one CreatePST may have chosen.
                m_originalPSTFileName = p_filePath;
                // The limit is stored after the PST is created; CreatePST does not read it, so
                // this order does not affect creation.
                m_PSTMaxFileSize = p_PSTMaxFileSize;
                // GetWriterID returns this value for the lifetime of the instance, across any
                // splits.
                m_guid = Guid.NewGuid();
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error in Constructor due to :- " + exception.Message, exception);
            }
        }
        #endregion constructor

        #region createPST
        /// <summary>
        /// Creates a new Unicode PST or opens an existing one and makes it the current store. In
        /// Mode.Create it never overwrites: it probes numbered names, disposes any previous store,
        /// tries to create nine predefined folders and renames the store after the requested file.
        /// Any other mode opens p_filePath with PersonalStorage.FromFile. Returns true once the
        /// store exists and false for an empty path or any exception; an IO error whose text
        /// reports a full disk also raises the drive-full event.
        /// </summary>
        private Boolean CreatePST(string p_filePath, Mode p_PSTFileMode)
        {
            string METHOD_NAME = "createPST";
            bool bRetVal = false;
            try
            {
                // Covers callers that pass m_pstFileName after it became null or empty, for
                // example after Release or a failed split. The method logs and returns false
                // without touching any file.
                if (string.IsNullOrEmpty(p_filePath))
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " PST file path is empty while creating a file.");
                    return false;
                }
                if (p_PSTFileMode == Mode.Create)
                {
                    string strFileName = p_filePath;
                    int iPSTExtNameInc = 1;

                    // Probes names until one is free, always building from p_filePath so suffixes
                    // do not pile up. With box.pst and box (1).pst present, the loop tries box
                    // (1).pst, then box (2).pst, and stops there. The new name always ends in
                    // .pst, and a path with no dot makes LastIndexOf return -1, so Substring
                    // throws and the general catch returns false.
                    while (System.IO.File.Exists(strFileName))
                    {
                        strFileName = p_filePath.Substring(0, p_filePath.LastIndexOf('.')) + " (" + iPSTExtNameInc++ + ").pst";
                    }

                    // Disposes the store being replaced. This is how a split closes the full file
                    // before the next one is created.
                    if (m_ObjPersonalStorage != null) m_ObjPersonalStorage.Dispose();
                    // Unicode PST format. The store is usable from here on even if some of the
                    // predefined folders below fail.
                    m_ObjPersonalStorage = PersonalStorage.Create(strFileName, FileFormatVersion.Unicode);
                    bRetVal = true;
                    // Both names take the numbered path actually created, so later size checks and
                    // ItemInfo.SavedFilePath refer to the new file.
                    m_pstFileName = strFileName;
                    m_createdPstFileName = strFileName;
                    // Each predefined folder is created in its own try, so one failure is logged
                    // with the requested path and does not stop the others; the outer try only
                    // catches what escapes those.
                    try
                    {
                         if(m_ObjPersonalStorage != null)
                         {
                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Calender", StandardIpmFolder.Appointments);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Tasks", StandardIpmFolder.Tasks);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                // Inbox, Drafts and Sent Items are the same names that Add
                                // substitutes for the ($Inbox), ($Drafts) and ($Sent) tokens in
                                // mail folder paths.
                                m_ObjPersonalStorage.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                 m_ObjPersonalStorage.CreatePredefinedFolder("Outbox", StandardIpmFolder.Outbox);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }

                            try
                            {
                                m_ObjPersonalStorage.CreatePredefinedFolder("Sent Items", StandardIpmFolder.SentItems);
                            }
                            catch (Exception preException)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                            }
                         }
                    }
                    catch (Exception preException)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating PredefinedFolder in " + p_filePath + " due to :- " + preException.Message);
                    }
                    // Set again after the folder block, so a failure in any predefined folder
                    // never turns the result false.
                    bRetVal = true;
                    // The store's display name comes from the requested path, not the numbered
                    // one. Creating over an existing box.pst yields box (1).pst whose store is
                    // still named box, while a split that asks for box (3).pst directly gets the
                    // name box (3).
                    m_ObjPersonalStorage.Store.ChangeDisplayName(Path.GetFileNameWithoutExtension(p_filePath));
                }
                else
                {
                    // Any mode other than Mode.Create opens the file, and a missing or unreadable
                    // file throws and returns false. m_createdPstFileName keeps its previous value
                    // on this path.
                    m_ObjPersonalStorage = PersonalStorage.FromFile(p_filePath);
                    bRetVal = true;
                    m_pstFileName = p_filePath;
                }

            }
            catch (IOException exp)
            {
                // A full disk is detected by matching the exception message text. In that case the
                // drive-full event is raised and nothing is logged; any other IO error is logged.
                if(exp.Message.Contains("There is not enough space on the disk"))
                {
                    RaiseOnExportDriveFull();
                }
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating file " + p_filePath + " due to :- " + exp.Message);
                    bRetVal = false;
                }
                // Both branches end with false, so callers see a full disk the same way as any
                // other creation failure.
                bRetVal = false;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Error while creating file " + p_filePath + " due to :- " + exception.Message);
                bRetVal = false;
            }
            return bRetVal;
        }
        #endregion createPST
        
        #region AddFolder
        /// <summary>
        /// Creates the folder path of p_objFolder in the current store and gives the last level a
        /// container class derived from the folder type. Returns true only when a folder object
        /// comes back; a null folder returns false without logging.
        /// </summary>
        public override Boolean AddFolder(Folder p_objFolder)
        {
            string METHOD_NAME = "AddFolder";
            bool bRetVal = false;
            FolderInfo objNewFolder = null;
            try
            {
                #region Param validation
                // Parameter value check
                if (null == p_objFolder)
                {
                    return bRetVal;
                }
                #endregion Param validation

                #region Try creating folders
                // Create the folder structure
                try
                {
                    // The folder type's enum name becomes the container class.
                    // CreateFolderIfNotPresent prefixes names that do not start with IPF, so a
                    // type named Mail yields IPF.Mail.
                    objNewFolder = CreateFolderIfNotPresent(p_objFolder.m_folderPath, p_objFolder.m_FolderType.ToString());
                    if (null != objNewFolder)
                    {
                        bRetVal = true;
                    }

                }
                catch (Exception ex)
                {
                    // Errors from path creation are logged here and the result stays false.
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " Exception :" + ex  );
                }
                #endregion Try creating folders
            }
            catch(Exception e)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, e);
            }
            finally
            {
                objNewFolder = null;
                p_objFolder = null;
            }
            return bRetVal;
        }
        #endregion AddFolder

        #region AddFolderItems
        /// <summary>
        /// Writes a batch of items into the folder given and raises one success or failure event
        /// per array entry. The size check runs once before the loop, so only mail items, which
        /// repeat it inside saveSysEmailToPST, can cause a split in the middle of a batch. The
        /// return value is the result of the last entry only, and an empty array returns false.
        /// </summary>
        public override Boolean AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            string METHOD_NAME = "AddFolderItems";
            bool itemCreated = false;
            string strFolderPath = string.Empty;
            string readerID = string.Empty;
            try
            {
                // Recreates the PST under the same name when the file has gone missing. The result
                // is not checked; if creation failed, the steps below fail and are logged.
                if (!System.IO.File.Exists(m_pstFileName))
                {
                    CreatePST(m_pstFileName, Mode.Create);
                }

                SplitPSTIfMaxSizeExceeded();

                // Kept across iterations and passed by reference to Add. Once a mail item rewrites
                // a token such as ($Inbox), later items in the same call start from the rewritten
                // path and record it in FolderPath.
                strFolderPath = p_objFolder.m_folderPath.ToString();

                foreach (GenericMessageItem objMapiMsgItem in p_objItems)
                {
                    // Reset for each entry, so a previous success cannot mark this entry as
                    // created.
                    itemCreated = false;
                    ItemInfo f_InfoObj = new ItemInfo();
                    // A null folder id or mailbox id throws here, outside the per-item try, so the
                    // outer catch ends the whole batch without an event for this entry.
                    readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                    f_InfoObj.FolderPath = strFolderPath;
                    f_InfoObj.ReaderID = readerID;
                    try
                    {
                        // A null entry skips Add, so it still produces a failure event with the
                        // message Fail To Export.
                        if (null != objMapiMsgItem)
                        {
                            Add(ref itemCreated, ref strFolderPath, objMapiMsgItem, ref f_InfoObj);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Outer", " Exception :" + ex);
                    }
                    finally
                    {
                        // The finally block guarantees exactly one event per entry, including
                        // entries where Add threw and the exception was only logged.
                        if (itemCreated)
                        {
                            RaiseOnExportSuccess(f_InfoObj);
                        }
                        else
                        {
                            f_InfoObj.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(f_InfoObj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the folder, its path or the array itself is null; in that case no
                // per-item events are raised.
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Inner", " Exception :" + ex);
            }
            finally
            {
                p_objFolder = null;
            }
            return itemCreated;
        }
        #endregion AddFolderItems

        #region AddItem
        /// <summary>
        /// Saves one item and raises exactly one success or failure event for it. The temp storage
        /// path is read from p_objParams before the try, so a null p_objParams throws to the caller
        /// instead of producing an event. Any later exception is logged and reported as a failure.
        /// </summary>
        public override Boolean AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            m_tempStoragePath = p_objParams.TempStorageFolderPath;
            Boolean itemCreated = false;
            string strFolderPath = string.Empty;
            string readerID = string.Empty;
            // Created before the try, so the finally block always has an ItemInfo to report, even
            // if the folder lookups throw.
            ItemInfo f_InfoObj = new ItemInfo();
            try
            {
                if (!System.IO.File.Exists(m_pstFileName))
                {
                    CreatePST(m_pstFileName, Mode.Create);
                }

                // Rolls over to a new numbered PST when the current file has reached the split
                // threshold, so the item lands in the new file.
                SplitPSTIfMaxSizeExceeded();

                string fPath = p_objFolder.m_folderPath.ToString();
                readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                // Folder path and reader id are recorded before any null checks, so a CreateParams
                // without an item still yields a failure event that names the folder.
                f_InfoObj.FolderPath = fPath;
                f_InfoObj.ReaderID = readerID;
                if (null != p_objParams)
                {
                    if (null != p_objParams.objGenericMsgItem)
                    {
                        // fPath is a copy for this call. A mail item may rewrite its
                        // special-folder tokens, and the item is saved under the rewritten path.
                        Add(ref itemCreated, ref fPath, p_objParams.objGenericMsgItem, ref f_InfoObj);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddItem", ex);
            }
            finally
            {
                // Exactly one event is raised per call, whether the save succeeded, failed or
                // threw.
                if (itemCreated == true)
                {
                    RaiseOnExportSuccess(f_InfoObj);
                }
                else
                {
                    f_InfoObj.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(f_InfoObj);
                }
            }
            return itemCreated;
        }
        #endregion AddItem

        #region GetWriterID
        /// <summary>
        /// Returns the identifier created in the constructor; it does not change across splits.
        /// </summary>
        public override Guid GetWriterID()
        {
            return m_guid;
        }
        #endregion GetWriterID

        #region Release
        /// <summary>
        /// Tears the writer down: removes the Attach folder beside the current PST with everything
        /// in it, disposes the store, and clears the file names and the shared logger. If deleting
        /// the folder throws, the store is not disposed and the exception is logged; the logger is
        /// still set at that point because it is only cleared at the end.
        /// </summary>
        public override void Release()
        {
            string METHOD_NAME = "Release";
            string strAttachFolder;
            try
            {
                // Uses the directory of m_pstFileName. Splits create their files in the same
                // directory, so this is also the directory of the first file.
                strAttachFolder = Path.GetDirectoryName(m_pstFileName);
                strAttachFolder += Path.DirectorySeparatorChar + "Attach";
                if (Directory.Exists(strAttachFolder))
                {
                    Directory.Delete(strAttachFolder, true);
                }
                if (m_ObjPersonalStorage != null)
                {
                    m_ObjPersonalStorage.Dispose();
                }
                m_ObjPersonalStorage = null;
                m_originalPSTFileName = null;
                m_pstFileName = null;
                // Sets the static logger to null, which affects every instance of this class in
                // the process.
                m_objLogFile = null;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
            }
        }
        #endregion 

        #region splitPST

        /// <summary>
        /// Moves writing to a new numbered PST when the current file has reached the threshold.
        /// Below 1 GiB (1073741824 bytes) the threshold is the limit itself; from 1 GiB up, 100 MiB
        /// (104857600 bytes) of headroom is subtracted. A 2147483648-byte limit splits at
        /// 2042626048 bytes, and a 524288000-byte limit splits at exactly 524288000.
        /// </summary>
        private void SplitPSTIfMaxSizeExceeded()
        {
            long lSplitSize = 0;
            // Created outside the try, so a null m_pstFileName throws ArgumentNullException to the
            // caller; every caller shown wraps this call in its own try.
            FileInfo info = new FileInfo(m_pstFileName);
            // Refresh loads the file's attributes now, so Length reflects the current size. A
            // missing file makes Length throw FileNotFoundException, which is caught and logged
            // below.
            info.Refresh();
            try
            {
                long remainSize = 104857600;
                if (m_PSTMaxFileSize >= 1073741824)
                    lSplitSize = (long)(m_PSTMaxFileSize) - remainSize;
                else
                    lSplitSize = (long)(m_PSTMaxFileSize);

                // A limit of zero or less disables splitting, and the threshold computed above is
                // ignored.
                if (m_PSTMaxFileSize > 0)
                {
                    // The test is greater-or-equal, so a file exactly at the threshold is split
                    // before the next item is written.
                    if (info.Length >= lSplitSize)
                    {
                        try
                        {
                            // splitNewPST returns the new path on success and an empty string on
                            // failure, and either value becomes m_pstFileName. With an empty name,
                            // the next File.Exists check fails and CreatePST rejects the empty
                            // path.
                            m_pstFileName = this.splitNewPST(m_pstFileName);
                        }
                        catch (Exception exception)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->", " Exception :" + exception);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "SplitPSTIfMaxSizeExceeded", ex);
            }
            finally
            {
                info = null;
            }
        }

        /// <summary>
        /// Finds the next free numbered name next to p_pstFileName and creates it through
        /// CreatePST, which disposes the current store and makes the new file current. Any
        /// parenthesised suffix is cut off first, so numbering restarts from the base name. For box
        /// (2).pst, with box (1).pst and box (2).pst present, the base becomes box and the loop
        /// tries box (1).pst and box (2).pst before settling on box (3).pst. Returns that path, or
        /// an empty string when creation fails.
        /// </summary>
        public string splitNewPST(string p_pstFileName)
        {
            string METHOD_NAME = "splitNewPST";
            string strCreatedPstName = "";
            try
            {
                try
                {
                    strCreatedPstName = p_pstFileName;
                    Boolean bPSTCreated = false;
                    Int32 increment = 0;
                    // If p_pstFileName itself does not exist, the loop never runs and that same
                    // name is created.
                    while (System.IO.File.Exists(strCreatedPstName))
                    {
                        increment++;
                        string fileName = Path.GetFileNameWithoutExtension(p_pstFileName);
                        // Everything from the last ( onward is dropped, even text that is not a
                        // counter: my (work) box yields my, so the split files are named my
                        // (1).pst, my (2).pst and so on.
                        if(fileName.Contains("("))
                        {
                            fileName = fileName.Substring(0, fileName.LastIndexOf("("));
                        }
                        // Rebuilt from p_pstFileName each time, keeping the directory and forcing
                        // the extension to .pst.
                        strCreatedPstName = Path.Combine(Path.GetDirectoryName(p_pstFileName), fileName.Trim() + " (" + increment + ").pst");
                    }
                    // CreatePST also updates m_pstFileName and m_createdPstFileName; the caller
                    // then assigns the returned value to m_pstFileName again.
                    bPSTCreated = CreatePST(strCreatedPstName, Mode.Create);
                    if (bPSTCreated == false)
                        strCreatedPstName = "";
                }
                catch (Exception exeption)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Error while  Splitting pst due to :- ", exeption.Message);                    
                }
            }
            catch (Exception exeption)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "Splitting pst ->", " Exception :" + exeption);                
            }
            return strCreatedPstName;
        }
        #endregion splitPST

        #region Add
        /// <summary>
        /// Routes one item by its class type to the matching save routine and fills the ItemInfo
        /// that the caller reports. Only mail and appointment items get a subject, source file
        /// path, saved PST path, exported entry id and hashes; the other types only set Type. A
        /// class type with no case here leaves p_bItemCreated false, so the caller reports a
        /// failure.
        /// </summary>
        private void Add(ref Boolean p_bItemCreated, ref string p_strFolderPath, GenericMessageItem p_objMessageItem, ref ItemInfo p_objInfo)
        {
            Mail objMail = null;
            switch (p_objMessageItem.m_objIPMClassType)
            {
                case IPMClassType.Mail:
                    objMail = (Mail)p_objMessageItem;
                    if (!string.IsNullOrEmpty(p_strFolderPath))
                    {
                        // Special mailbox tokens become the names of the predefined folders, so
                        // Mailbox\($Inbox)\Projects becomes Mailbox\Inbox\Projects. Because the
                        // path is passed by reference, the caller sees the rewrite.
                        if(p_strFolderPath.Contains("($Inbox)")) p_strFolderPath = p_strFolderPath.Replace("($Inbox)", "Inbox");
                        if (p_strFolderPath.Contains("($Sent)")) p_strFolderPath = p_strFolderPath.Replace("($Sent)", "Sent Items");
                        if (p_strFolderPath.Contains("($Drafts)")) p_strFolderPath = p_strFolderPath.Replace("($Drafts)", "Drafts");
                    }
                    // m_pstFileName is evaluated before the call and the out value is discarded.
                    // If the call splits the PST, m_pstFileName and m_createdPstFileName already
                    // point to the new file when ItemInfo is filled below.
                    p_bItemCreated = saveSysEmailToPST(objMail, objMail.m_strEMLFilePath, p_strFolderPath, m_pstFileName, out _, FolderType.Mail);

                    p_objInfo.Subject = objMail.Subject;
                    p_objInfo.Type = ItemType.Mail;
                    p_objInfo.EmlPath = objMail.m_strEMLFilePath;
                    // Read after saving, so after a split it names the new numbered file the mail
                    // went into. For a PST that was opened rather than created, it holds whatever
                    // was last created, or null.
                    p_objInfo.SavedFilePath = m_createdPstFileName;
                    // The entry id and hashes come from the source item, not from the message
                    // stored in the PST.
                    p_objInfo.ExportedEntryID = objMail.m_objMailID.GetUniqueID();
                    p_objInfo.MD5 = objMail.MD5;
                    p_objInfo.SHA1 = objMail.SHA1;
                    p_objInfo.Subject = objMail.Subject;
                    break;
                case IPMClassType.ContactItem:
                    // Contacts and distribution lists both resolve their folder with
                    // FolderType.Contacts, so any folder created along the way gets the
                    // IPF.Contact container class.
                    p_bItemCreated = saveContactItemToPST((ContactItem)p_objMessageItem, p_strFolderPath, FolderType.Contacts);
                    p_objInfo.Type = ItemType.Contact;
                    break;
                case IPMClassType.DistList:
                    p_bItemCreated = saveDistLstItemToPST((DistListItem)p_objMessageItem, p_strFolderPath, FolderType.Contacts);
                    p_objInfo.Type = ItemType.DistList;
                    break;
                case IPMClassType.Appointment:
                    AppointmentItem appointFileInfo = (AppointmentItem)p_objMessageItem;
                    // Uses the three-argument overload, which prefers the appointment's ICS file
                    // when that file exists.
                    p_bItemCreated = saveAppoinmentToPST(appointFileInfo, p_strFolderPath, FolderType.Appointment);
                    
                    p_objInfo.Subject = appointFileInfo.Subject;
                    p_objInfo.Type = ItemType.Appointment;
                    p_objInfo.EmlPath = appointFileInfo.ICSPath;
                    // Appointments never trigger a split themselves, so this is the file that was
                    // current when the item was written.
                    p_objInfo.SavedFilePath = m_createdPstFileName;
                    p_objInfo.ExportedEntryID = appointFileInfo.Appointment_ID.GetUniqueID();
                    p_objInfo.MD5 = appointFileInfo.MD5;
                    p_objInfo.SHA1 = appointFileInfo.SHA1;
                    p_objInfo.Subject = appointFileInfo.Subject;
                    break;
                case IPMClassType.Task:
                    p_bItemCreated = saveTaskItemToPST((TaskItem)p_objMessageItem, p_strFolderPath, FolderType.Task);
                    p_objInfo.Type = ItemType.Task;
                    break;
                case IPMClassType.Note:
                    p_bItemCreated = saveNoteItemToPST((NoteItem)p_objMessageItem, p_strFolderPath, FolderType.Note);
                    p_objInfo.Type = ItemType.Note;
                    break;
                case IPMClassType.Journal:
                    p_bItemCreated = saveJournalItemToPST((JournalItem)p_objMessageItem, p_strFolderPath, FolderType.Journal);
                    p_objInfo.Type = ItemType.Journal;
                    break;
            }
            p_objMessageItem = null;
        }

        /// <summary>
        /// Adds a distribution list built from the item's members. Members without an e-mail id are
        /// skipped, and an entry that cannot be read is logged and skipped without stopping the
        /// list. A missing DLName returns false. An unresolved folder leaves the member list empty
        /// and makes the final add throw, which also returns false.
        /// </summary>
        private Boolean saveDistLstItemToPST(DistListItem p_objDistListItem, string p_strFolderPath, FolderType p_FolderType)
        {
            Boolean bRetVal = false;
            MapiDistributionList objDL = null;
            Aspose.Email.Outlook.Pst.FolderInfo objDesFolder = null;
            DistListEntry objItemOfEntry = null;
            MapiDistributionListMember objMemberToAdd = null;
            String strContainerClass = null;
            try
            {                
               // A lookup failure is only logged; objDesFolder stays null and the checks below
               // handle it.
               objDesFolder = createAsposeFolder(p_strFolderPath, p_FolderType);
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", "Error while reading contact folder from PST file due to :- " + exception.Message, exception);
            }
            try
            {
                MapiDistributionListMemberCollection objDLMembers = new MapiDistributionListMemberCollection();
                if (null != objDesFolder)
                {
                    // Saves the folder's current class so it can be restored after the temporary
                    // switch to IPF.Contact.
                    strContainerClass = objDesFolder.ContainerClass;

                    if (!(null == p_objDistListItem.Members))
                    {
                        foreach (object objItem in p_objDistListItem.Members)
                        {
                            try
                            {
                                objItemOfEntry = (DistListEntry)objItem;
                                // Entries with a null or empty EmailID are left out, so a member
                                // that has a name but no address never reaches the list.
                                if (!string.IsNullOrEmpty(objItemOfEntry.EmailID))
                                {
                                    objMemberToAdd = new MapiDistributionListMember(objItemOfEntry.Name, objItemOfEntry.EmailID);
                                    // Address type, and the entry id when present, are copied from
                                    // the source entry; the entry id string is stored as its UTF-8
                                    // bytes.
                                    objMemberToAdd.AddressType = objItemOfEntry.Type;
                                    if (!(null == objItemOfEntry.EntryID)) objMemberToAdd.EntryId = System.Text.Encoding.UTF8.GetBytes(objItemOfEntry.EntryID);
                                    objDLMembers.Add(objMemberToAdd);
                                }
                            }
                            catch (Exception exception)
                            {
                                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", exception);
                            }
                        }
                    }
                }
                objItemOfEntry = null;
                // The check is on the name, not the members, so a named list with zero members is
                // still written.
                if(!string.IsNullOrEmpty(p_objDistListItem.DLName))
                  objDL = new MapiDistributionList(p_objDistListItem.DLName, objDLMembers);
                else
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", "Distribution List members found empty, can't save item");                
                    return bRetVal;
                }

                try
                {
                    // The folder is switched to IPF.Contact for the duration of the add and then
                    // set back to the saved class. A failure of either switch is ignored, and the
                    // add still runs.
                    objDesFolder.ChangeContainerClass("IPF.Contact");
                }
                catch { }
                // Throws when objDesFolder is null, and the outer catch turns that into false.
                objDesFolder.AddMapiMessageItem(objDL);
                try
                {
                    objDesFolder.ChangeContainerClass(strContainerClass);
                }
                catch { }
                bRetVal = true;
            }
            catch (Exception exception)
            {                
                m_objLogFile.LogError(CLASS_NAME, "saveDistLstItemToPST", exception);
            }
            return bRetVal;
        }
        #endregion Add

        /// <summary>
        /// Creates a new Unicode PST at exactly p_filePath and makes it the current store. Unlike
        /// CreatePST, it does not probe for a free name, dispose the previous store, create
        /// predefined folders or set m_createdPstFileName. Any error is logged and returns false.
        /// </summary>
        Boolean CreatePSTSplit(string p_filePath)
        {
            string METHOD_NAME = "createPST";
            try
            {
                try
                {
                    Aspose.Email.License activator = new Aspose.Email.License();
                    m_ObjPersonalStorage = PersonalStorage.Create(p_filePath, FileFormatVersion.Unicode);
                    m_pstFileName = p_filePath;
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while creating new pst due to :- " + exception.Message);
                    return false;
                }
            }
            finally
            {
            }
            return true;
        }
        #region saveSysEmailToPST
        /// <summary>
        /// Writes one mail into the folder at p_folderPath. When the item has a source file and the
        /// folder resolves, an .eml, .emlx or .msg file is loaded, patched from the item, converted
        /// to a MAPI message and added after a free-space check. Otherwise a message is assembled
        /// field by field from the item. Returns true only when AddMessage completed; the out value
        /// is always the input file name.
        /// </summary>
        private Boolean saveSysEmailToPST(Mail p_sysEmail, string p_tmpEmlPath, string p_folderPath, string p_pstFileName, out string p_NewPstFileName, FolderType p_FolderType)
        {
            string METHOD_NAME = "saveSysEmailToPST";
            p_NewPstFileName = p_pstFileName;
            
            bool bRetVal = false;
            bool isAttachHide = false;
            MailMessage objMailMessage = null;
            MapiMessage objMapiMessage = null;
            FolderInfo objDesFolder = null;
            // Cleared for each mail, so the Reply-To addresses of a previous message are never
            // written into this one.
            m_strReplyTo = null;
            try
            {
                // Repeats the recreate and split steps of the entry points for every mail, so a
                // long batch of mails can move to a new PST between two messages.
                if (!System.IO.File.Exists(m_pstFileName))
                {
                    CreatePST(m_pstFileName, Mode.Create);
                }
                SplitPSTIfMaxSizeExceeded();

                #region Set Property
                try
                {
                    // Resolved after the split check, so the folder is found or created in the
                    // file that will receive the mail.
                    objDesFolder = createAsposeFolder(p_folderPath, p_FolderType);
                    try
                    {
                        // Forces a collection when the managed heap exceeds 500 MiB.
                        // GetTotalMemory returns bytes and two divisions by 1024 give MiB, so
                        // 600000000 bytes counts as 572 and triggers it.
                        if (GC.GetTotalMemory(false) / 1024 / 1024 > 500)
                        {
                            GC.Collect();
                        }
                    }
                    catch (Exception exce)
                    {
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while Calculating Memory  " + exce.Message);
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                    }

                    #region targetFolder
                    // Needs both a resolved folder and a source path. Otherwise the field-by-field
                    // branch runs, and if the folder is null its final add throws and the outer
                    // catch returns false.
                    if (null != objDesFolder && !string.IsNullOrEmpty(p_tmpEmlPath)) //Final Save of email item to target folder
                    {
                        try
                        {
                            // The extension is lower-cased before comparing. Any extension other
                            // than the three checked leaves objMailMessage null, so the conversion
                            // below throws and the retry path logs the mail as failed.
                            if (Path.GetExtension(p_tmpEmlPath).ToLower() == ".eml")
                            {
                                try
                                {
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new EmlLoadOptions());
                                    // Moves the Reply-To addresses out of the message into
                                    // m_strReplyTo, two addresses giving a two-element array, and
                                    // clears the list. setpropertyToMailObject may refill the list
                                    // from the item, and addByPropertyTag writes the saved
                                    // addresses as in-reply-to properties.
                                    if(objMailMessage.ReplyToList.Count > 0)
                                    {
                                        int iCount=0;
                                        m_strReplyTo = new String[objMailMessage.ReplyToList.Count];
                                        foreach(MailAddress objMailAddress in objMailMessage.ReplyToList)
                                        {
                                            m_strReplyTo[iCount] = objMailAddress.Address.ToString();
                                            iCount++;
                                        }
                                        objMailMessage.ReplyToList.Clear();
                                    }
                                }
                                catch (OutOfMemoryException)
                                {
                                    GC.Collect();
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new EmlLoadOptions());
                                }
                            }
                            if (Path.GetExtension(p_tmpEmlPath).ToLower() == ".emlx")
                            {
                                try
                                {
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new EmlxLoadOptions());
                                }
                                catch (OutOfMemoryException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    GC.Collect();
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new EmlxLoadOptions());
                                }
                            }
                            if (Path.GetExtension(p_tmpEmlPath).ToLower() == ".msg")
                            {
                                try
                                {
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new MsgLoadOptions());
                                }
                                catch (OutOfMemoryException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while loading file in mapimessage due to outOfMemoryException.");
                                    GC.Collect();
                                    objMailMessage = MailMessage.Load(p_tmpEmlPath, new MsgLoadOptions());
                                }
                            }
                            // Copies encodings, recipients, priority, dates, body and inline
                            // content ids from the item onto the loaded message before conversion.
                            setpropertyToMailObject(ref objMailMessage, p_sysEmail);
                            // Converted in Unicode format. addByPropertyTag then runs with
                            // IsLoadEml true, so the item's time properties are not written over
                            // what the file supplied.
                            objMapiMessage = MapiMessage.FromMailMessage(objMailMessage, MapiConversionOptions.UnicodeFormat);
                            addByPropertyTag(ref objMapiMessage, p_sysEmail, true);
                            // Raises the drive-full event when 100 MiB or less is free on the
                            // drive of p_pstFileName, which is the same directory that any split
                            // file uses.
                            CheckFreeSpaceIfFull(p_pstFileName);
                            // When DiskFullContinue is false, the message is not added and the
                            // method returns false with nothing logged for this mail.
                            if(DiskFullContinue)
                            {
                                objDesFolder.AddMessage(objMapiMessage);
                                bRetVal = true;
                            }
                            objMapiMessage.Dispose();
                            objMapiMessage = null;
                        }
                        catch (IOException exp)
                        {
                            // A full disk raises the drive-full event; any other IO error is
                            // logged twice, once as text and once with the exception. Neither case
                            // is retried.
                            if (exp.Message.Contains("There is not enough space on the disk"))
                            {
                                RaiseOnExportDriveFull();
                            }
                            else
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "Error while loading file in mapimessage due to " + exp.Message);
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
                            }
                        }
                        catch (Exception excep)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "SUBJECT FAILED=>" + p_sysEmail.Subject + "GOING FOR DISPOSE MEMORY AND TRYING AGAIN");
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, excep);
                            try
                            {
                                GC.Collect();
                                objMapiMessage = MapiMessage.FromMailMessage(objMailMessage, MapiConversionOptions.UnicodeFormat);
                                addByPropertyTag(ref objMapiMessage, p_sysEmail, true);
                                objDesFolder.AddMessage(objMapiMessage);
                                bRetVal = true;
                                objMapiMessage.Dispose();
                                objMapiMessage = null;
                            }
                            catch (Exception excep2)
                            {
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "MAIL FAILED");
                                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, excep2);
                            }
                        }
                    }
                    else
                    {
                        // Field-by-field assembly. Each field is set in its own try, so an invalid
                        // value only drops that field and the message is still converted and
                        // added.
                        objMailMessage = new MailMessage();

                        try
                        {
                            // An empty To becomes a single blank entry rather than an empty list.
                            // To, From, CC and BCC values that are present go through the
                            // two-argument MailAddress constructor with true.
                            if (!string.IsNullOrEmpty(p_sysEmail.To))
                                objMailMessage.To = new MailAddress(p_sysEmail.To, true);
                            else
                                objMailMessage.To.Add(" ");
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                                objMailMessage.Subject = p_sysEmail.Subject;
                            else
                                objMailMessage.Subject = "";
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }
                        #region make From
                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                                objMailMessage.From = new MailAddress(p_sysEmail.SenderEmailAddress, true);
                            else
                                objMailMessage.From = new MailAddress(" ");
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }
                        #endregion make From

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.BCC))
                                objMailMessage.Bcc = new MailAddress(p_sysEmail.BCC, true);
                            else
                                objMailMessage.Bcc = new MailAddress(String.Empty);
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.CC))
                                objMailMessage.CC = new MailAddress(p_sysEmail.CC, true);
                            else
                                objMailMessage.CC = new MailAddress(" ");
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {

                            // A missing sent time becomes the zero file time rather than
                            // DateTime.MinValue.
                            if (p_sysEmail.SentOn != DateTime.MinValue)
                                objMailMessage.Date = p_sysEmail.SentOn;
                            else
                                objMailMessage.Date = DateTime.FromFileTimeUtc(0);
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {
                            // Importance 0 to 2 is cast straight to MailPriority, and other values
                            // keep the default. setpropertyToMailObject instead maps by name: 0
                            // Normal, 1 High, 2 Low.
                            if (p_sysEmail.Importance >= 0 && p_sysEmail.Importance <= 2)
                                objMailMessage.Priority = (MailPriority)p_sysEmail.Importance;
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {
                            if (!string.IsNullOrEmpty(p_sysEmail.ReplyTo))
                                objMailMessage.ReplyToList = new MailAddress(p_sysEmail.ReplyTo);
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        try
                        {
                            // Plain and HTML bodies are both kept when both exist, and a non-empty
                            // HTML body marks the message as HTML.
                            if (!string.IsNullOrEmpty(p_sysEmail.Body)) objMailMessage.Body = p_sysEmail.Body;
                            if (!string.IsNullOrEmpty(p_sysEmail.HTMLBody))
                            {
                                objMailMessage.HtmlBody = p_sysEmail.HTMLBody;
                                objMailMessage.IsBodyHtml = true;
                            }
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }

                        #region Add attachments
                        try
                        {
                            // Hidden attachments become linked resources, each adding an img
                            // reference to strcid; visible ones are attached from their file path.
                            // A failure on one attachment is logged and the loop moves on to the
                            // next.
                            if (null != p_sysEmail.Attachments && p_sysEmail.Attachments.Count > 0)
                            {
                                String strcid = "";
                                for (short iAttCounter = 0; iAttCounter < p_sysEmail.Attachments.Count; iAttCounter++)
                                {
                                    Aspose.Email.Mail.Attachment objAttachment = null;
                                    try
                                    {
                                        TORTEZA.SysMessagingItems.Attachment current = (TORTEZA.SysMessagingItems.Attachment)p_sysEmail.Attachments[iAttCounter];
                                        // A null entry throws on Hidden, so the per-attachment
                                        // catch logs it and skips it.
                                        if (current.Hidden) isAttachHide = true;
                                        else isAttachHide = false;
                                        if (!(null == current))
                                        {
                                            if (isAttachHide)
                                            {
                                                GetCIDString(ref objMailMessage, current, ref strcid);
                                            }
                                        }
                                        if (!isAttachHide)
                                        {
                                            // The attachment is set to null after it is added, so
                                            // the finally block only disposes it when adding
                                            // failed.
                                            objAttachment = new Aspose.Email.Mail.Attachment(current.Attachment_Path);
                                            objMailMessage.AddAttachment(objAttachment);
                                            objAttachment = null;
                                        }
                                    }
                                    catch (Exception exp1)
                                    {
                                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp1);
                                    }
                                    finally
                                    {
                                        if (!(null == objAttachment)) objAttachment.Dispose();
                                        objAttachment = null;
                                    }
                                }
                                // Called once after all attachments, and only when the item had at
                                // least one.
                                AddInlineAttachmentFromCid(ref objMailMessage, strcid);
                            }
                        }
                        catch (Exception exp)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
                        }
                        #endregion

                        objMapiMessage = MapiMessage.FromMailMessage(objMailMessage, MapiConversionOptions.UnicodeFormat);

                        #region Mark As Task
                        try
                        {
                            // Dates at MinValue or MaxValue are passed as MinValue, so an unset
                            // due or expiry time reaches FollowUpManager.SetFlag as MinValue.
                            // SetFlag is called for every mail built here, with the text Follow
                            // Up.
                            DateTime flagDueBy = DateTime.MinValue, reminderTime = DateTime.MinValue, taskExpiryTime = DateTime.MinValue;
                            if (p_sysEmail.FlagDueBy != DateTime.MinValue && p_sysEmail.FlagDueBy != DateTime.MaxValue)
                                flagDueBy = p_sysEmail.FlagDueBy;
                            if (p_sysEmail.ReminderTime != DateTime.MinValue && p_sysEmail.ReminderTime != DateTime.MaxValue)
                                reminderTime = p_sysEmail.ReminderTime;
                            if (p_sysEmail.ExpiryTime != DateTime.MinValue && p_sysEmail.ExpiryTime != DateTime.MaxValue)
                                taskExpiryTime = p_sysEmail.ExpiryTime;
                            FollowUpManager.SetFlag(objMapiMessage, "Follow Up", flagDueBy, taskExpiryTime);
                        }
                        catch (Exception exp)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exp);
                        }
                        #endregion

                        #region UnRead
                        try
                        {
                            // Clears the read bit. addByPropertyTag clears it again later, which
                            // gives the same result.
                            if (p_sysEmail.UnRead) objMapiMessage.SetMessageFlags(objMapiMessage.Flags & ~MapiMessageFlags.MSGFLAG_READ);
                        }
                        catch(Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }
                        #endregion

                        #region RTF body
                        try
                        {
                            // A non-empty RTF body replaces the message's RTF body after
                            // conversion.
                            if (!string.IsNullOrEmpty(p_sysEmail.RTFBody)) objMapiMessage.BodyRtf = p_sysEmail.RTFBody;
                        }
                        catch (Exception exce)
                        {                           
                            m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exce);
                        }
                        #endregion RTF body

                        // IsLoadEml is false, so the item's creation, deferred delivery, expiry,
                        // last modification and received times are written.
                        addByPropertyTag(ref objMapiMessage, p_sysEmail, false);

                        // This branch has no free-space check, so disk errors here reach the
                        // general catch and are only logged.
                        objDesFolder.AddMessage(objMapiMessage);

                        bRetVal = true;
                    }
                    #endregion targetFolders
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Creating Mail Outer->", " Exception :" + ex);
                    bRetVal = false;
                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "SUBJECT FAILED=>" + p_sysEmail.Subject);
                }
                #endregion Prop
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Outer loop ->", " Exception :" + exception);
                bRetVal = false;
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, "SUBJECT FAILED=>" + p_sysEmail.Subject);

            }
            finally
            {
                objDesFolder = null;
                // Both Aspose objects are disposed whichever path was taken. The success paths set
                // objMapiMessage to null after disposing it, so it is not disposed twice.
                if (!(null == objMapiMessage)) objMapiMessage.Dispose();
                objMapiMessage = null;
                if (!(null == objMailMessage)) objMailMessage.Dispose();
                objMailMessage = null;
            }
            return bRetVal;
        }

        /// <summary>
        /// Raises the drive-full event when the drive holding p_path has 100 MiB (104857600 bytes)
        /// or less available. 80 MiB free raises it, and so does exactly 104857600 bytes, because
        /// the test is strictly greater. Any exception, such as a path whose root is not a drive,
        /// is ignored and no event is raised.
        /// </summary>
        private void CheckFreeSpaceIfFull(string p_path)
        {
            try
            {
                FileInfo fileInfoPST = new FileInfo(p_path);
                DriveInfo drive = new DriveInfo(fileInfoPST.Directory.Root.FullName);

                Int64 avialableFreeSpace = drive.AvailableFreeSpace;

                if (!(avialableFreeSpace > 104857600))
                {
                    RaiseOnExportDriveFull();
                }
            }
            catch (Exception)
            {
            }   
        }
        /// <summary>
        /// Invalid adress handle For replay , from , to , CC custom   
        /// </summary>
        private void setpropertyToMailObject(ref MailMessage p_Objmailmessage, Mail p_Mail)
        {
            // Patches a mail loaded from file with values from the item. The subject is always
            // replaced, priority and dates whenever the item has usable values, recipient lists
            // only where the loaded message has none, and the body only where the item has text.
            // Each step sits in its own try, so a bad value is skipped silently and the rest still
            // runs.
            string[] TO = null;
            string[] CC = null;
            string[] BCC = null;

            // An unknown InternetCodepage makes GetEncoding throw. The error is swallowed and the
            // loaded encodings stay as they were.
            System.Text.Encoding encoding = null;
            try
            {
                try
                {
                    // change body encoding as per internet encoding
                    encoding = System.Text.Encoding.GetEncoding(p_Mail.InternetCodepage);
                    p_Objmailmessage.BodyEncoding = encoding;
                    p_Objmailmessage.SubjectEncoding = encoding;
                }
                catch (Exception)
                {
                }
                #region Mail property

                // Always replaces the loaded subject, even with null or empty when the item has
                // none.
                p_Objmailmessage.Subject = p_Mail.Subject;
                
                // To is filled from the item only when the loaded message has no To recipients. A
                // list containing ; is split on ; only, otherwise on , so a,b;c gives a,b and c.
                // Pieces with CN= and no @ use the two-argument constructor, and every piece that
                // fails to parse is dropped.
                try
                {
                    //handling for TO
                    if ((null == p_Objmailmessage.To || p_Objmailmessage.To.Count == 0) && !(string.IsNullOrEmpty(p_Mail.To)))
                    {
                        if (null != p_Objmailmessage.To && p_Objmailmessage.To.Count > 0)
                            p_Objmailmessage.To.Clear();

                        if (p_Mail.To.Contains(";") || p_Mail.To.Contains(","))
                        {
                            if (p_Mail.To.Contains(";"))
                                TO = p_Mail.To.Split(';');
                            else if (p_Mail.To.Contains(","))
                                TO = p_Mail.To.Split(',');
                            foreach (string sStr in TO)
                            {
                                try
                                {
                                    if (!(sStr.Contains("@")) && sStr.Contains("CN="))
                                        p_Objmailmessage.To.Add(new MailAddress(sStr, true));
                                    else
                                        p_Objmailmessage.To.Add(new MailAddress(sStr));
                                }
                                catch (Exception)
                                {
                                }
                            }

                        }
                        else
                        {
                            // A single value with both @ and CN= uses the one-argument
                            // constructor; everything else, a plain address included, uses the
                            // two-argument one with true.
                            if (p_Mail.To.Contains("@") && p_Mail.To.Contains("CN="))
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To));
                            else
                                p_Objmailmessage.To.Add(new MailAddress(p_Mail.To,true));
                        }
                        TO = null;
                    }
                    else if (!string.IsNullOrEmpty(p_Mail.ReplyTo))
                    {
                        // Reply-To from the item is applied only when the To branch did not run,
                        // that is when the message already had To recipients or the item has no
                        // To. Split pieces replace the whole loaded list: it is cleared first,
                        // empty and whitespace-only pieces are skipped, and pieces without @ go
                        // through the two-argument constructor.
                        if (p_Mail.ReplyTo.Contains(";") || p_Mail.ReplyTo.Contains(","))
                        {
                            if (p_Mail.ReplyTo.Contains(";"))
                                TO = p_Mail.ReplyTo.Split(';');
                            else if (p_Mail.ReplyTo.Contains(","))
                                TO = p_Mail.ReplyTo.Split(',');

                            if (!string.IsNullOrEmpty(p_Mail.ReplyTo))
                            {
                                if(p_Objmailmessage.ReplyToList.Count > 0)
                                {
                                    p_Objmailmessage.ReplyToList.Clear();
                                }
                            }
                            foreach (string sStr in TO)
                            {
                                try
                                {
                                    if (string.IsNullOrEmpty(sStr))
                                    {
                                        continue;
                                    }

                                    String strTemp = sStr.Replace(" ", string.Empty);
                                    if (string.IsNullOrEmpty(strTemp))
                                    {
                                        continue;
                                    }
                                    if (!(sStr.Contains("@")) && (strTemp != ">" || strTemp != "<"))
                                    {
                                        p_Objmailmessage.ReplyToList.Add(new MailAddress(sStr, true));
                                    }
                                    else
                                    {
                                        p_Objmailmessage.ReplyToList.Add(new MailAddress(sStr));
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        else
                        {
                            // A single value replaces the list outright. With @ it is parsed as
                            // is, otherwise through the two-argument constructor.
                            if (p_Mail.ReplyTo.Contains("@"))
                            {
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo);
                            }
                            else
                            {
                                p_Objmailmessage.ReplyToList = new MailAddress(p_Mail.ReplyTo, true);
                            }
                        }
                        TO = null;
                    }

                }
                catch (Exception)
                {
                }
                try
                {
                    // CC is filled under the same rule as To but classifies pieces the other way
                    // round: only pieces with @ and without CN= use the one-argument constructor.
                    // Empty pieces are skipped, and each failing piece is dropped on its own.
                    if ((null == p_Objmailmessage.CC || p_Objmailmessage.CC.Count == 0) && !(string.IsNullOrEmpty(p_Mail.CC)))
                    {
                        if (null != p_Objmailmessage.CC && p_Objmailmessage.CC.Count > 0)
                            p_Objmailmessage.CC.Clear();

                        try
                        {
                            if (p_Mail.CC.Contains(";") || p_Mail.CC.Contains(","))
                            {
                                if (p_Mail.CC.Contains(";"))
                                    CC = p_Mail.CC.Split(';');
                                else if (p_Mail.CC.Contains(","))
                                    CC = p_Mail.CC.Split(',');
                                foreach (string sStr in CC)
                                {
                                    try
                                    {
                                        if (string.IsNullOrEmpty(sStr))
                                        {
                                            continue;
                                        }

                                        if (sStr.Contains("@") && !(sStr.Contains("CN=")))
                                            p_Objmailmessage.CC.Add(new MailAddress(sStr));
                                        else
                                            p_Objmailmessage.CC.Add(new MailAddress(sStr, true));

                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                if (p_Mail.CC.Contains("@") && !(p_Mail.CC.Contains("CN=")))
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC));
                                else
                                    p_Objmailmessage.CC.Add(new MailAddress(p_Mail.CC, true));
                            }

                            CC = null;
                        }
                        catch (Exception) { }
                    }
                }
                catch(Exception)
                {
                }
                try
                {
                    // BCC follows the CC rules, except that the whole split loop shares one try.
                    // The first piece that fails to parse is dropped along with every piece after
                    // it.
                    if ((null == p_Objmailmessage.Bcc || p_Objmailmessage.Bcc.Count == 0) && !(string.IsNullOrEmpty(p_Mail.BCC)))
                    {
                        if (null != p_Objmailmessage.Bcc && p_Objmailmessage.Bcc.Count > 0)
                            p_Objmailmessage.Bcc.Clear();

                        if (p_Mail.BCC.Contains(";") || p_Mail.BCC.Contains(","))
                        {

                            try
                            {
                                if (p_Mail.BCC.Contains(";"))
                                    BCC = p_Mail.BCC.Split(';');
                                else if (p_Mail.BCC.Contains(","))
                                    BCC = p_Mail.BCC.Split(',');
                                foreach (string sStr in BCC)
                                {
                                    if (string.IsNullOrEmpty(sStr))
                                    {
                                        continue;
                                    }
                                    if (sStr.Contains("@") && !(sStr.Contains("CN=")))
                                        p_Objmailmessage.Bcc.Add(new MailAddress(sStr));
                                    else
                                        p_Objmailmessage.Bcc.Add(new MailAddress(sStr, true));
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            if (p_Mail.BCC.Contains("@") && !(p_Mail.BCC.Contains("CN=")))
                                p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC));
                            else
                                p_Objmailmessage.Bcc.Add(new MailAddress(p_Mail.BCC, true));
                        }

                        BCC = null;
                    }
                }
                catch(Exception)
                {
                }
                try
                {
                    // Importance 0, 1 and 2 map to Normal, High and Low; any other value keeps the
                    // loaded priority.
                    switch (p_Mail.Importance)
                    {
                        case 0:
                            p_Objmailmessage.Priority = MailPriority.Normal;
                            break;
                        case 1:
                            p_Objmailmessage.Priority = MailPriority.High;
                            break;
                        case 2:
                            p_Objmailmessage.Priority = MailPriority.Low;
                            break;
                    };
                }
                catch (Exception)
                {
                }
                // Received time is applied first and sent time second, so when both are valid the
                // message date is the sent time. MinValue and MaxValue count as unset.
                if (p_Mail.ReceivedDateTime != DateTime.MinValue && p_Mail.ReceivedDateTime != DateTime.MaxValue)
                {
                    p_Objmailmessage.Date = p_Mail.ReceivedDateTime;
                }
                if (p_Mail.SentOn != DateTime.MinValue && p_Mail.SentOn != DateTime.MaxValue)
                {
                    p_Objmailmessage.Date = p_Mail.SentOn;
                }

                if (null != p_Mail)
                {
                    // Falls back to BodyPrefix when Body is empty; if both are empty, the loaded
                    // body is kept.
                    if (!string.IsNullOrEmpty(p_Mail.Body))
                    {
                        p_Objmailmessage.Body = p_Mail.Body;
                    }
                    else if (!string.IsNullOrEmpty(p_Mail.BodyPrefix))
                    {
                        p_Objmailmessage.Body = p_Mail.BodyPrefix;
                    }
                }

                // For each hidden attachment, finds the first linked resource whose content-type
                // name equals the attachment's file name and stops searching there. A failure on
                // one attachment is logged and the loop continues.
                if (null != p_Mail.Attachments && p_Mail.Attachments.Count > 0)
                {
                    for (Int32 attachCntr = 0; attachCntr < p_Mail.Attachments.Count; attachCntr++)
                    {
                        try
                        {
                            TORTEZA.SysMessagingItems.Attachment rmAttach = (TORTEZA.SysMessagingItems.Attachment)p_Mail.Attachments[attachCntr];

                            if (rmAttach.Hidden)
                            {
                                for (int linkCntr = 0; linkCntr < p_Objmailmessage.LinkedResources.Count; linkCntr++)
                                {
                                    LinkedResource objResource = p_Objmailmessage.LinkedResources[linkCntr];

                                    if (rmAttach.FileName.Equals(objResource.ContentType.Name))
                                    {
                                        p_Objmailmessage.LinkedResources[linkCntr].ContentId = objResource.ContentId;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception exce)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "setpropertyToMailObject::: Set content id ->", " Exception :" + exce);
                        }
                    }
                }
                #endregion
            }
            catch (Exception exce)
            {
                 m_objLogFile.LogError(CLASS_NAME, "setpropertyToMailObject", exce);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Normalises a list of addresses into one semicolon-joined string. The list is split on ;
        /// if present, else on ,. Each piece loses quotes, apostrophes and spaces; pieces that end
        /// up empty or are a lone &lt; or &gt; are dropped, and a piece with &lt; but no &gt; gets
        /// &gt; appended. The pieces x &lt;y and z give x&lt;y&gt;; z; with a trailing separator. A
        /// value with neither separator is returned untouched, null or empty returns null, and on
        /// an exception the input is returned as given.
        /// </summary>
        private string ValidateEmailAddress(string p_emailAddress)
        {
            string strVal = string.Empty;
            string[] strArray = null;
            try
            {
                if (string.IsNullOrEmpty(p_emailAddress))
                {
                    return null;
                }
                if (p_emailAddress.Contains(";"))
                    strArray = p_emailAddress.Split(';');
                else if (p_emailAddress.Contains(","))
                    strArray = p_emailAddress.Split(',');
                else
                    strVal = p_emailAddress;
                string strToBeValidated;
                if (null != strArray)
                {
                    foreach (string strAddress in strArray)
                    {
                        strToBeValidated = strAddress;
                        strToBeValidated = strToBeValidated.Replace("\"", "");
                        strToBeValidated = strToBeValidated.Replace("'", "");
                        strToBeValidated = strToBeValidated.Replace(" ", string.Empty);
                        if (!string.IsNullOrEmpty(strToBeValidated) && strToBeValidated != ">" && strToBeValidated != "<")
                        {
                            if ((strToBeValidated.Contains("<")) && (false == strToBeValidated.Contains(">")))
                            {
                                strVal = strVal + strToBeValidated + ">; ";
                            }
                            else
                            {
                                strVal = strVal + strToBeValidated + "; ";
                            }
                        }
                    }
                }
            }
            catch (Exception exce)
            {
                m_objLogFile.LogError(CLASS_NAME, "ValidateEmailAddress", exce.Message);
                m_objLogFile.LogError(CLASS_NAME, "ValidateEmailAddress", exce.StackTrace);
                strVal = p_emailAddress;
            }
            return strVal;
        }

        /// <summary>
        /// Writes item values onto a converted MAPI message as raw properties. Everything after the
        /// subject block runs in one try, so the first property that throws stops every property
        /// after it. An unknown InternetCodepage stops the method before anything is written.
        /// IsLoadEml true skips the time properties and leaves those the source file produced.
        /// </summary>
        private void addByPropertyTag(ref MapiMessage p_Messageobj, Mail p_sysEmail, bool IsLoadEml)
        {
            string METHOD_NAME = "addByProperty";
            MapiProperty oProperty = null;
            System.Text.Encoding encoding = null;
            try
            {
                #region By MAPi Property tag
                // Encoding for the subject and in-reply-to values; the other string properties are
                // written as UTF-16 through Encoding.Unicode.
                encoding = System.Text.Encoding.GetEncoding(p_sysEmail.InternetCodepage);
                // The code-page id, four bytes from BitConverter, is only written when the item
                // has a subject.
                if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_CODE_PAGE_ID, BitConverter.GetBytes(p_sysEmail.InternetCodepage));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #region subject
                try
                {
                    // The item's subject is written only when conversion left the message subject
                    // empty, encoded with the item's code page rather than UTF-16.
                    if (null != p_Messageobj && (string.IsNullOrEmpty(p_Messageobj.Subject))) //Subject
                    {
                        if (!string.IsNullOrEmpty(p_sysEmail.Subject))
                        {
                            oProperty = new MapiProperty(MapiPropertyTag.PR_SUBJECT, encoding.GetBytes(p_sysEmail.Subject));
                            p_Messageobj.SetProperty(oProperty);
                            oProperty = null;
                        }
                    }
                }
                catch (Exception)
                {
                }

                #endregion

                #region INReply
                // Each saved Reply-To address is written to the in-reply-to tag in turn using the
                // item's code page, and empty entries are skipped.
                if (null != m_strReplyTo && m_strReplyTo.Length > 0)
                {
                    foreach (string strReplyAddress in m_strReplyTo)
                    {
                        if (!string.IsNullOrEmpty(strReplyAddress))
                        {
                            oProperty = new MapiProperty(MapiPropertyTag.PR_IN_REPLY_TO_ID, encoding.GetBytes(strReplyAddress));
                            p_Messageobj.SetProperty(oProperty);
                            oProperty = null;
                        }
                    }
                }
                #endregion

                // Stored as the UTF-16 bytes of the item's text, the same form used for the string
                // properties that follow.
                if (!string.IsNullOrEmpty(p_sysEmail.Contacts)) //Contact
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_CONTACT_EMAIL_ADDRESSES, Encoding.Unicode.GetBytes(p_sysEmail.Contacts));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }

                #region Companies
                if (!string.IsNullOrEmpty(p_sysEmail.Companies)) //Companies
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_COMPANY_NAME, Encoding.Unicode.GetBytes(p_sysEmail.Companies));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region ConversationIndex
                // Written as the UTF-16 bytes of the stored string.
                if (!string.IsNullOrEmpty(p_sysEmail.ConversationIndex)) //ConversationIndex
                {
                    oProperty = new MapiProperty(0x00710102, Encoding.Unicode.GetBytes(p_sysEmail.ConversationIndex));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region ConversationTopic
                if (!string.IsNullOrEmpty(p_sysEmail.ConversationTopic)) //ConversationTopic
                {
                    oProperty = new MapiProperty(0x0070001F, Encoding.Unicode.GetBytes(p_sysEmail.ConversationTopic));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion
                #region CreationTime
                //only if not created from eml.
                if (!IsLoadEml)
                {
                    // Written as an 8-byte UTC file time; MinValue and MaxValue count as unset and
                    // are skipped. The same form is used for the other time properties below.
                    if (p_sysEmail.CreationTime != DateTime.MinValue && p_sysEmail.CreationTime != DateTime.MaxValue) //CreationTime
                    {
                        oProperty = new MapiProperty(MapiPropertyTag.PR_CREATION_TIME, BitConverter.GetBytes(p_sysEmail.CreationTime.ToFileTimeUtc()));
                        p_Messageobj.SetProperty(oProperty);
                        oProperty = null;
                    }
                }
                #endregion

                #region DeferredDeliveryTime
                //only if not created from eml.
                if (!IsLoadEml)
                {
                    if (p_sysEmail.DeferredDeliveryTime != DateTime.MinValue && p_sysEmail.DeferredDeliveryTime != DateTime.MaxValue) //DeferredDeliveryTime
                    {
                        oProperty = new MapiProperty(MapiPropertyTag.PR_DEFERRED_DELIVERY_TIME, BitConverter.GetBytes(p_sysEmail.DeferredDeliveryTime.ToFileTimeUtc()));
                        p_Messageobj.SetProperty(oProperty);
                        oProperty = null;
                    }
                }
                #endregion

                #region entityid
                if (!string.IsNullOrEmpty(p_sysEmail.EntryID)) //entityid
                {
                    // The entry id string is written as the UTF-16 bytes of its text.
                    oProperty = new MapiProperty(MapiPropertyTag.PR_ENTRYID, Encoding.Unicode.GetBytes(p_sysEmail.EntryID));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region expirytime
                //only if not created from eml.
                if (!IsLoadEml)
                {
                    if (p_sysEmail.ExpiryTime != DateTime.MinValue && p_sysEmail.ExpiryTime != DateTime.MaxValue) //ExpiryTime
                    {
                        oProperty = new MapiProperty(MapiPropertyTag.PR_EXPIRY_TIME, BitConverter.GetBytes(p_sysEmail.ExpiryTime.ToFileTimeUtc()));
                        p_Messageobj.SetProperty(oProperty);
                        oProperty = null;
                    }
                }
                #endregion

                #region flagicon
                // Flag icon and flag status are written for every message, zero values included.
                oProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_ICON, BitConverter.GetBytes(p_sysEmail.FlagIcon));
                p_Messageobj.SetProperty(oProperty);
                oProperty = null;
                #endregion

                #region flagstatus
                oProperty = new MapiProperty(MapiPropertyTag.PR_FLAG_STATUS, BitConverter.GetBytes(p_sysEmail.FlagStatus));
                p_Messageobj.SetProperty(oProperty);
                oProperty = null;
                #endregion

                #region IMAP Email
                if (!(string.IsNullOrEmpty(p_sysEmail.InetAcctID))) //InetAcctID
                {
                    oProperty = new MapiProperty(0x801B001F, Encoding.Unicode.GetBytes(p_sysEmail.InetAcctID));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region 
                if (!(string.IsNullOrEmpty(p_sysEmail.InetAcctName))) //InetAcctName
                {
                    oProperty = new MapiProperty(0x801A001F, Encoding.Unicode.GetBytes(p_sysEmail.InetAcctName));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region 
                if (!(string.IsNullOrEmpty(p_sysEmail.InternetMessageID)))
                {
                    oProperty = new MapiProperty(0x1035001F, Encoding.Unicode.GetBytes(p_sysEmail.InternetMessageID));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region Email_IPMClasss
                if (!(string.IsNullOrEmpty(p_sysEmail.IPMClass)))
                {
                    // A class that contains REPORT.IPM.Note in any letter case is normalised to
                    // exactly that text, and the item's own IPMClass changes too, so
                    // report.ipm.note.ndr becomes REPORT.IPM.Note.
                    if (p_sysEmail.IPMClass.ToLower().Contains(IPM_CLASS_REPORT_NOTE.ToLower()))
                    {
                        p_sysEmail.IPMClass = IPM_CLASS_REPORT_NOTE;
                    }
                    oProperty = new MapiProperty(0x001A001F, Encoding.Unicode.GetBytes(p_sysEmail.IPMClass));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region LastModifiedTime
                //only if not created from eml.
                if (!IsLoadEml)
                {
                    if (p_sysEmail.LastModificationTime != DateTime.MinValue && p_sysEmail.LastModificationTime != DateTime.MaxValue) //LastModifiedTime
                    {
                        oProperty = new MapiProperty(MapiPropertyTag.PR_LAST_MODIFICATION_TIME, BitConverter.GetBytes(p_sysEmail.LastModificationTime.ToFileTimeUtc()));
                        p_Messageobj.SetProperty(oProperty);
                        oProperty = null;
                    }
                }
                #endregion

                #region From_Name
                if (!(string.IsNullOrEmpty(p_sysEmail.ReceivedByName))) //From_Name
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_RECEIVED_BY_NAME, Encoding.Unicode.GetBytes(p_sysEmail.ReceivedByName));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region reminderset_reminderTime
                // A set reminder writes a four-byte 1, and writes the reminder time as UTF-16 text
                // from DateTime.ToString, so its format follows the current culture.
                if (p_sysEmail.ReminderSet)
                {
                    oProperty = new MapiProperty(0x801C000B, BitConverter.GetBytes(1));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                    oProperty = new MapiProperty(0x801F0003, Encoding.Unicode.GetBytes(p_sysEmail.ReminderTime.ToString()));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region SentOnBehalfOfEmailAddress
                if (!string.IsNullOrEmpty(p_sysEmail.SentOnBehalfOfEmailAddress))
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_SENT_REPRESENTING_EMAIL_ADDRESS, Encoding.Unicode.GetBytes(p_sysEmail.SentOnBehalfOfEmailAddress));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region SenderEmailAddress
                if (!(string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))) //SenderEmailAddress
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_SENDER_EMAIL_ADDRESS, Encoding.Unicode.GetBytes(p_sysEmail.SenderEmailAddress));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region SenderName
                // Sender name falls back to the sender address when the item has no name.
                if (!string.IsNullOrEmpty(p_sysEmail.SenderName)) //SenderName
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_SENDER_NAME, Encoding.Unicode.GetBytes(p_sysEmail.SenderName));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                else if (!(string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress)))
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_SENDER_NAME, Encoding.Unicode.GetBytes(p_sysEmail.SenderEmailAddress));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region Sensitivity
                // Sensitivity is written for every message.
                oProperty = new MapiProperty(MapiPropertyTag.PR_SENSITIVITY, BitConverter.GetBytes(p_sysEmail.Sensitivity));
                p_Messageobj.SetProperty(oProperty);
                oProperty = null;
                #endregion

                #region Transport Message Header
                if (!string.IsNullOrEmpty(p_sysEmail.TransportMessageHeader)) //Transport Message Header
                {
                    oProperty = new MapiProperty(0x007D001F, Encoding.Unicode.GetBytes(p_sysEmail.TransportMessageHeader));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region hasattachment
                // Has-attachment is set to 1 when the item lists attachments and is never cleared
                // here.
                if (null != p_sysEmail.Attachments && p_sysEmail.Attachments.Count > 0) //Attachments
                {
                    oProperty = new MapiProperty(MapiPropertyTag.PR_HASATTACH, BitConverter.GetBytes(1));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion

                #region Unread
                // Clears the read bit for unread items; read items keep whatever flags conversion
                // set.
                if (p_sysEmail.UnRead) p_Messageobj.SetMessageFlags((p_Messageobj.Flags & ~MapiMessageFlags.MSGFLAG_READ));
                #endregion

                // Categories are written in several forms: this raw UTF-16 string, a named
                // multi-value property below, and the keyword tags.
                if (!(string.IsNullOrEmpty(p_sysEmail.Categories)))
                {
                    oProperty = new MapiProperty(0x800F101F, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }

                #region Categories
                if (!(string.IsNullOrEmpty(p_sysEmail.Categories))) //Categories
                {
                    MapiNamedPropertyMappingStorage propertyMapping = p_Messageobj.NamedPropertyMapping;
                    System.Guid guid = new Guid("{00020329-0000-0000-C000-000000000046}");
                    // Reserves a free property id for a multi-valued string and maps it under the
                    // name Keywords in the property set given by the GUID. The values come from
                    // splitting on ; without trimming, so Red;Blue gives Red and Blue, while Red;
                    // Blue gives Red and Blue with a leading space.
                    long propertyId = propertyMapping.GetNextAvailablePropertyId(MapiPropertyType.PtMvString); // Set mapi property type
                    MapiProperty propertyToSet = new MapiProperty
                    (
                        propertyId,
                        p_sysEmail.Categories.Split(';')
                    );

                    p_Messageobj.SetProperty(propertyToSet);
                    propertyMapping.AddNamedPropertyMapping(propertyToSet, "Keywords", guid);
                    propertyToSet = null;
                    propertyMapping = null;

                    // The raw string and the keyword tags are set again after the named property;
                    // PR_KEYWORD gets the same value twice.
                    oProperty = new MapiProperty(0x800F101F, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;

                    oProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;

                    oProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;

                    oProperty = new MapiProperty(MapiPropertyTag.PR_KEYWORD_W, Encoding.Unicode.GetBytes(p_sysEmail.Categories));
                    p_Messageobj.SetProperty(oProperty);
                    oProperty = null;
                }
                #endregion
                #region ReceivedByDateTime
                //only if not created from eml.
                if (!IsLoadEml)
                {
                    // Received time is written to the tag given here as an 8-byte UTC file time,
                    // only for messages not loaded from a file.
                    if (p_sysEmail.ReceivedDateTime != DateTime.MinValue && p_sysEmail.ReceivedDateTime != DateTime.MaxValue) //ReceivedByDateTime
                    {
                        oProperty = new MapiProperty(0x0E060040, BitConverter.GetBytes(p_sysEmail.ReceivedDateTime.ToFileTimeUtc()));
                        p_Messageobj.SetProperty(oProperty);
                        oProperty = null;
                    }
                }
                #endregion

                #endregion By Tag
            }
            catch (Exception exce)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Creating Mail Outer->", " Exception :" + exce);
            }
        }

        /// <summary>
        /// Adds an inline image to the message. The img reference is appended to strcid first, then
        /// a linked resource is created from the attachment's file path with its content id. If the
        /// resource cannot be created, the reference stays in strcid without a matching resource.
        /// </summary>
        private void GetCIDString(ref MailMessage p_objMailMessage, TORTEZA.SysMessagingItems.Attachment p_objAttach, ref String strcid)
        {
            string METHOD_NAME = "GetCIDString";
            LinkedResource objLinkresource = null;
            try
            {
                strcid = strcid + "<img src=cid:" + p_objAttach.ContentID + ">  <br> <br>";
                objLinkresource = new LinkedResource(p_objAttach.Attachment_Path);
                objLinkresource.ContentId = p_objAttach.ContentID;
                p_objMailMessage.LinkedResources.Add(objLinkresource);
                objLinkresource = null;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + "::: Outer loop ->", " Exception :" + exception);
            }
            finally
            {
                // The local is set to null after a successful add, so it is only disposed when
                // adding failed.
                if (!(null == objLinkresource)) objLinkresource.Dispose();
                objLinkresource = null;
            }
        }
        #endregion saveSysEmailToPST

        #region CreateFolder
        /// <summary>
        /// Creates each segment of a backslash path directly under the root, not nested, and
        /// returns the last folder created or found. Segments are decoded %2F to /, %5C to \ and
        /// %25 to %, in that order, so %252F becomes %2F rather than /. When adding fails, the root
        /// child whose display name equals the undecoded segment, ignoring case, is used instead.
        /// An empty path leaves the segment array null, and the method logs and returns null.
        /// </summary>
        private FolderInfo CreateFolder(String p_strSourceFolderPath)
        {
            FolderInfo objCurrFolder = null;
            FolderInfo objParentFolder = null;
            string[] arrNodeNames = null;

            try
            {
                String strFolderName = null;
                String strNodeName = null;
                FolderInfoCollection objSubFolders;

                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    arrNodeNames = p_strSourceFolderPath.Split('\\');
                    objCurrFolder = m_ObjPersonalStorage.RootFolder;
                }

                if (null == objParentFolder)
                {
                    for (int iCounter = 0; iCounter < arrNodeNames.Length; iCounter++)
                    {
                        try
                        {
                            if (arrNodeNames[iCounter].Length == 0)
                            {
                                continue;
                            }
                            strNodeName = strFolderName = arrNodeNames[iCounter];
                            strFolderName = strFolderName.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                            objParentFolder = m_ObjPersonalStorage.RootFolder.AddSubFolder(strFolderName);
                        }
                        catch (Exception)
                        {
                            objSubFolders = m_ObjPersonalStorage.RootFolder.GetSubFolders();
                            foreach (FolderInfo objFoldInfo in objSubFolders)
                            {
                                try
                                {
                                    if (objFoldInfo.DisplayName.ToLower() == strNodeName.ToLower())
                                    {
                                        objCurrFolder = objFoldInfo;
                                        objParentFolder = objCurrFolder;
                                        break;
                                    }
                                }
                                catch (Exception exception)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "CreateFolder", " iterating folders:" + exception);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolder", exception);
            }

            return objParentFolder;
        }
        #endregion CreateFolder

        #region RemoveInvalidCharsFromFileName
        /// <summary>
        /// Replaces every character reported by Path.GetInvalidFileNameChars, except backslash and
        /// colon, with an underscore, so a?b|c becomes a_b_c and a\b stays a\b. A null name throws
        /// inside, is logged, and null is returned.
        /// </summary>
        public string RemoveInvalidCharsFromFileName(string folderename)
        {
            string sourcefoldername = folderename;
            try
            {
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    if (invalidChar == '\\' || invalidChar == ':')
                    {
                        continue;
                    }
                    sourcefoldername = sourcefoldername.Replace(invalidChar, '_');
                }
            }
            catch (Exception exce)
            {
                m_objLogFile.LogError(CLASS_NAME, "RemoveInvalidCharsFromFileName", exce);
            }
            return sourcefoldername;
        }
        #endregion RemoveInvalidCharsFromFileName

        #region Attachment

        /// <summary>
        /// Adds two alternate views built from the same Body text, one typed text/plain and one
        /// text/html. Each local is set to null after its view is added, so the finally block only
        /// disposes a view that was created but not added.
        /// </summary>
        public void AddInlineAttachmentFromCid(ref MailMessage p_ObjMailMessage, string strCid)
        {
            AlternateView plainView = null;
            AlternateView htmlView = null;
            try
            {
                plainView = AlternateView.CreateAlternateViewFromString(p_ObjMailMessage.Body, null, "text/plain");
                htmlView = AlternateView.CreateAlternateViewFromString(p_ObjMailMessage.Body, null, "text/html");
                p_ObjMailMessage.AlternateViews.Add(plainView);
                plainView = null;
                p_ObjMailMessage.AlternateViews.Add(htmlView);
                htmlView = null;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddEmbededAttachment", exception);
            }
            finally
            {
                if (!(null == plainView)) plainView.Dispose();
                plainView = null;
                if (!(null == htmlView)) htmlView.Dispose();
                htmlView = null;
            }
        }

        #endregion Attachment

        #region convert Object To  Byte Array

        //converts a given Object to an array of bytes.
        private byte[] ObjectToByteArray(Object obj)
        {
            // Serialises obj into a byte array with a DataContractSerializer for its runtime type.
            // Null yields null, and a type the serializer cannot handle throws to the caller.
            if (obj == null)
                return null;
            DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.WriteObject(ms, obj);
                return ms.ToArray();
            }
        }
        #endregion

        #region IsOtherEmbeddedItemsPresent
        /// <summary>
        /// Returns true as soon as one attachment carries an embedded item whose lower-cased
        /// runtime type name differs from the mail type named in the comparison. A null mail or an
        /// empty attachment list returns false, and an attachment that throws is logged and
        /// skipped.
        /// </summary>
        private bool IsOtherEmbeddedItemsPresent(Mail p_objMail)
        {
            bool bRetVal = false;
            string METHOD_NAME = "IsOtherEmbeddedItemsPresent";
            try
            {
                if (null == p_objMail || null == p_objMail.Attachments || 0 == p_objMail.Attachments.Count) return bRetVal;
                int iAttachmentCount = p_objMail.Attachments.Count;

                TORTEZA.SysMessagingItems.Attachment objAttach;
                GenericMessageItem iItem;
                for (short iAttCounter = 0; iAttCounter < iAttachmentCount; iAttCounter++)
                {
                    try
                    {
                        objAttach = (TORTEZA.SysMessagingItems.Attachment)p_objMail.Attachments[iAttCounter];
                        iItem = objAttach.EmbeddedMessage;
                        if (!(null == iItem))
                        {
                            if (!((iItem.GetType()).ToString().ToLower().Equals("torteza.sysmessagingitems.mail")))
                            {
                                bRetVal = true;
                                break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
            }
            return bRetVal;
        }
        #endregion

        #region createAsposeFolderIfNotPresent
        /// <summary>
        /// Walks a backslash path from the root, creates each missing level as a plain folder, and
        /// returns the deepest folder reached. When AddSubFolder throws, the child of the current
        /// level with the same display name, ignoring case, is taken instead. If no child matches,
        /// objParentFolder keeps its previous value, so below the first level the next segment is
        /// placed one level higher.
        /// </summary>
        private FolderInfo CreateFolderIfNotPresent(String p_strSourceFolderPath)
        {
            FolderInfo objCurrFolder = null;
            FolderInfo objParentFolder = null;
            string[] arrNodeNames = null;
            string strSingleFolderName = null;
            try
            {
                FolderInfoCollection objSubFolders;

                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    arrNodeNames = p_strSourceFolderPath.Split('\\');
                    objCurrFolder = m_ObjPersonalStorage.RootFolder;
                }

                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    if (null != objCurrFolder)
                    {
                        p_strSourceFolderPath = p_strSourceFolderPath.Replace(@"%2F", "/").Replace(@"%5C", "\\").Replace(@"%25", "%");
                        if (null == objParentFolder)
                        {
                            for (int iCounter = 0; iCounter < arrNodeNames.Length; iCounter++)
                            {
                                try
                                {
                                    if (arrNodeNames[iCounter].Length == 0)
                                    {
                                        continue;
                                    }
                                    strSingleFolderName = arrNodeNames[iCounter];
                                    strSingleFolderName = RemoveInvalidCharsFromFileName(strSingleFolderName);
                                    // Decoding runs after sanitising, so a / produced from %2F
                                    // survives into the name: a%2Fb becomes a folder named a/b.
                                    strSingleFolderName = strSingleFolderName.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");

                                    objParentFolder = objCurrFolder.AddSubFolder(strSingleFolderName);
                                }
                                catch (Exception)
                                {
                                    objSubFolders = objCurrFolder.GetSubFolders();
                                    foreach (FolderInfo objFoldInfo in objSubFolders)
                                    {
                                        try
                                        {
                                            if (objFoldInfo.DisplayName.ToLower() == strSingleFolderName.ToLower())
                                            {
                                                objCurrFolder = objFoldInfo;
                                                objParentFolder = objCurrFolder;
                                                break;
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " iteratung folders:" + exception);
                                        }
                                    }
                                }
                                // Moves down one level before the next segment.
                                if (!(null == strSingleFolderName)) objCurrFolder = objParentFolder;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", exception);
            }

            return objParentFolder;
        }
        #endregion createAsposeFolderIfNotPresent

        #region createAsposeFolderIfNotPresent
        /// <summary>
        /// Same walk as the one-argument overload, except that only the last path segment is
        /// created with a container class and intermediate levels are created without one. A
        /// trailing backslash leaves an empty last element, so for A\B\ folder B is created without
        /// the class.
        /// </summary>
        private FolderInfo CreateFolderIfNotPresent(String p_strSourceFolderPath, String p_strFolderType)
        {
            FolderInfo objCurrFolder = null;
            FolderInfo objParentFolder = null;
            string[] arrNodeNames = null;
            string strSingleFolderName = null;
            try
            {
                FolderInfoCollection objSubFolders;

                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    arrNodeNames = p_strSourceFolderPath.Split('\\');
                    objCurrFolder = m_ObjPersonalStorage.RootFolder;
                }

                // A type without an IPF prefix, checked ignoring case, gets one, so Mail becomes
                // IPF.Mail while ipf.note stays as is. The result is also stored in
                // m_pstCurrentFolderType.
                if (!string.IsNullOrEmpty(p_strFolderType) && (!(p_strFolderType.StartsWith("IPF", StringComparison.OrdinalIgnoreCase)))) p_strFolderType = "IPF." + p_strFolderType;
                m_pstCurrentFolderType = p_strFolderType;
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    if (null != objCurrFolder)
                    {
                        p_strSourceFolderPath = p_strSourceFolderPath.Replace(@"%2F", "/").Replace(@"%5C", "\\").Replace(@"%25", "%");
                        if (null == objParentFolder)
                        {
                            for (int iCounter = 0; iCounter < arrNodeNames.Length; iCounter++)
                            {
                                try
                                {
                                    if (arrNodeNames[iCounter].Length == 0)
                                    {
                                        continue;
                                    }
                                    strSingleFolderName = arrNodeNames[iCounter];
                                    strSingleFolderName = RemoveInvalidCharsFromFileName(strSingleFolderName);
                                    // Only the final array element gets the class, and that
                                    // element is skipped when it is empty.
                                    if ((iCounter + 1) == arrNodeNames.Length)
                                        objParentFolder = objCurrFolder.AddSubFolder(strSingleFolderName, p_strFolderType);
                                    else
                                        objParentFolder = objCurrFolder.AddSubFolder(strSingleFolderName);
                                }
                                catch (Exception)
                                {
                                    objSubFolders = objCurrFolder.GetSubFolders();
                                    foreach (FolderInfo objFoldInfo in objSubFolders)
                                    {
                                        try
                                        {
                                            if (objFoldInfo.DisplayName.ToLower() == strSingleFolderName.ToLower())
                                            {
                                                objCurrFolder = objFoldInfo;
                                                objParentFolder = objCurrFolder;
                                                break;
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", " iteratung folders:" + exception);
                                        }
                                    }
                                }
                                if (!(null == strSingleFolderName)) objCurrFolder = objParentFolder;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateFolderIfNotPresent", exception);
            }
            finally
            {
                objCurrFolder = null;
            }
            return objParentFolder;
        }
        #endregion createAsposeFolderIfNotPresent

        #region AddFolderItems_Parametrise
        /// <summary>
        /// Batch variant over CreateParams that reports whether every entry succeeded: any failure
        /// turns the result false, while a null or empty array writes nothing and returns true.
        /// Each entry still raises its own success or failure event. A null entry throws inside the
        /// per-entry try and counts as a failure.
        /// </summary>
        public override Boolean AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            string METHOD_NAME = "AddFolderItems";
            bool itemCreated = false;
            string strFolderPath = string.Empty;
            string readerID = string.Empty;
            Boolean bSuccess = true;
            try
            {
                if (!System.IO.File.Exists(m_pstFileName))
                {
                    CreatePST(m_pstFileName, Mode.Create);
                }

                SplitPSTIfMaxSizeExceeded();

                strFolderPath = p_objFolder.m_folderPath.ToString();

                if(null != p_objParams && p_objParams.Length > 0)
                {
                     for(int iCounter = 0; iCounter < p_objParams.Length; iCounter++)
                     {
                         itemCreated = false;
                         ItemInfo f_InfoObj = new ItemInfo();
                         readerID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                         f_InfoObj.FolderPath = strFolderPath;
                         f_InfoObj.ReaderID = readerID;
                         try
                         {
                             if (null != p_objParams[iCounter].objGenericMsgItem)
                             {
                                 Add(ref itemCreated, ref strFolderPath, p_objParams[iCounter].objGenericMsgItem, ref f_InfoObj);
                             }
                         }
                         catch (Exception ex)
                         {
                             m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Outer", " Exception :" + ex);
                         }
                         finally
                         {
                             if (itemCreated)
                             {
                                 RaiseOnExportSuccess(f_InfoObj);
                             }
                             else
                             {
                                 bSuccess = false;
                                 f_InfoObj.ErrorMsg = "Fail To Export";
                                 RaiseOnExportFailure(f_InfoObj);
                             }
                         }
                     }
                 }
                
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME + " Inner", " Exception :" + ex);
            }
            finally
            {
                p_objFolder = null;
            }
            return bSuccess;
        }

        #endregion

        #region saveNoteItemToPST
        /// <summary>
        /// Writes a sticky note. The note is built as a MapiNote, saved to MSG in memory, read
        /// back, written to MapiNoteWithOptions.msg in the working directory and converted back
        /// into a MapiNote. It is then added while the folder's class is switched to
        /// IPF.StickyNote. Any exception that escapes the inner blocks, including a null folder at
        /// the add, returns false.
        /// </summary>
        private Boolean saveNoteItemToPST(NoteItem noteItem, String FolderPath, FolderType folderType)
        {
            string containerClass = null;
            Aspose.Email.Outlook.Pst.FolderInfo desFolder;
            try
            {
                desFolder = null;
                try
                {
                    desFolder = createAsposeFolder(FolderPath, folderType);
                    if (null != desFolder) containerClass = desFolder.ContainerClass;
                }
                catch (Exception pException)
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveNoteItemToPST", " Error while getting Note folder from PST file due to :- " + pException.Message, pException);
                }
                
                MapiNote iNoteItem = new MapiNote();
                try
                {
                    // If any of these assignments throws, the catch sets subject, body, colour,
                    // height and width again; an exception there escapes to the outer catch and
                    // the method returns false.
                    iNoteItem.Body = noteItem.Body;
                    iNoteItem.CreationDate = noteItem.CreationTime;
                    iNoteItem.Height = noteItem.Height;
                    iNoteItem.Subject = noteItem.Subject;
                    iNoteItem.Width = noteItem.Width;
                    iNoteItem.Color = (NoteColor)noteItem.Color;
                    iNoteItem.Height = noteItem.Height;
                    iNoteItem.Width = noteItem.Width;
                }
                catch (Exception)
                {
                    iNoteItem.Subject = noteItem.Subject;
                    iNoteItem.Body = noteItem.Body;
                    iNoteItem.Color = (NoteColor)noteItem.Color;
                    iNoteItem.Height = noteItem.Height;
                    iNoteItem.Width = noteItem.Width;
                }
                try
                {
                    if (!string.IsNullOrEmpty(noteItem.Categories))
                    {
                        // Categories are split on commas and semicolons with empty pieces removed
                        // and no trimming, so Red, Blue;;Green gives Red, a Blue with a leading
                        // space, and Green.
                        char[] splitCategories = { ',', ';' };
                        iNoteItem.Categories = noteItem.Categories.Split(splitCategories, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "saveNoteItemToPST", "Error while adding categories to Note :- " + exception.Message);
                }

                System.IO.MemoryStream sNote = new System.IO.MemoryStream();
                iNoteItem.Save(sNote, NoteSaveFormat.Msg);
                sNote.Position = 0;
                MapiMessage message = MapiMessage.FromStream(sNote);
                // The MSG copy is written to the working directory for every note, and this method
                // does not delete it.
                message.Save("MapiNoteWithOptions.msg");
                iNoteItem = (MapiNote)message.ToMapiMessageItem();

                try
                {
                    // Temporary class switch around the add; the saved class is restored
                    // afterwards, and failures of either switch are ignored.
                    desFolder.ChangeContainerClass("IPF.StickyNote");
                }
                catch { }
                desFolder.AddMapiMessageItem(iNoteItem);
                try
                {
                    desFolder.ChangeContainerClass(containerClass);
                }
                catch { }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion saveNoteItemToPST

        #region saveAppoinmentToPST
        /// <summary>
        /// Writes an appointment. With an existing ICS file, the appointment is loaded from it,
        /// wrapped as a request view in a mail, converted and added as is. Otherwise a calendar
        /// item is built from the item's fields and added while the folder class is switched to
        /// IPF.Appointment. A null appointment or unresolved folder writes nothing and still
        /// returns true; only an exception that reaches the outer catch returns false.
        /// </summary>
        private Boolean saveAppoinmentToPST(AppointmentItem p_AppointmentObj, String p_FolderPath, FolderType p_FolderType)
        {
            String strLocation = string.Empty;
            String strBody = string.Empty;
            // A missing start defaults to MinValue and a missing end to MaxValue.
            DateTime dtFrom = DateTime.MinValue;
            DateTime dtTo = DateTime.MaxValue;
            string efPath = null;

            Aspose.Email.Outlook.MapiCalendar objAppointment = null;
            Aspose.Email.Outlook.Pst.FolderInfo desFolder = null;
            Aspose.Email.Mail.Appointment appoint = null;
            Aspose.Email.Mail.MailAddressCollection objAddrColl = new Aspose.Email.Mail.MailAddressCollection();
            Aspose.Email.Mail.MailMessage ovMail = null;
            MapiMessage message = null;
            MailManipulator oMailManip = null;
            String strContainerClass = null;

            try
            {
                desFolder = createAsposeFolder(p_FolderPath, p_FolderType);
                if (null != p_AppointmentObj && null != desFolder)
                {
                    strContainerClass = desFolder.ContainerClass;

                    // The ICS file wins whenever it exists, so none of the item fields below are
                    // applied to such appointments.
                    if (!(string.IsNullOrEmpty(p_AppointmentObj.ICSPath)) && System.IO.File.Exists(p_AppointmentObj.ICSPath))
                    {
                        appoint = Aspose.Email.Mail.Appointment.Load(p_AppointmentObj.ICSPath);
                        ovMail = new MailMessage();
                        ovMail.AddAlternateView(appoint.RequestApointment());
                        message = MapiMessage.FromMailMessage(ovMail);
                        desFolder.AddMessage(message);
                    }
                    else
                    {

                        #region get dates
                        //Start time		    
                        if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                        {
                            dtFrom = p_AppointmentObj.Start;
                        }
                        //Due date		    
                        if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                        {
                            dtTo = p_AppointmentObj.End;
                        }
                        #endregion get dates

                        #region Location
                        if (!(string.IsNullOrEmpty(p_AppointmentObj.Location)))
                        {
                            strLocation = p_AppointmentObj.Location;
                        }
                        #endregion

                        #region create appointment
                        // Created with the location, a null summary, an empty body, the two dates,
                        // no organizer and an empty attendee list. Subject, attendees and body are
                        // set on the converted MapiCalendar afterwards.
                        appoint = new Aspose.Email.Mail.Appointment(strLocation,
                        (string)null,
                        strBody,
                        dtFrom,
                        dtTo,
                        (Aspose.Email.Mail.MailAddress)null,
                        objAddrColl);
                        appoint.Flags = Aspose.Email.Mail.AppointmentFlags.None;
                        ovMail = new MailMessage();
                        ovMail.AddAlternateView(appoint.RequestApointment());
                        message = MapiMessage.FromMailMessage(ovMail);
                        objAppointment = (MapiCalendar)message.ToMapiMessageItem();
                        objAppointment.Subject = p_AppointmentObj.Subject;
                        #endregion create appointment

                        #region Attendees
                        try
                        {
                            MapiCalendarAttendees objAttendees = null;
                            // Organizer falls back to the sender, To to the required attendees,
                            // and CC to the optional attendees; BCC has no fallback. If none of
                            // them is set, Attendees is assigned null.
                            if (!string.IsNullOrEmpty(p_AppointmentObj.Organizer))
                                getCalendarAttendees(p_AppointmentObj.Organizer, MapiRecipientType.MAPI_ORIG, ref objAttendees);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.SenderEmailAddress))
                                getCalendarAttendees(p_AppointmentObj.SenderEmailAddress, MapiRecipientType.MAPI_ORIG, ref objAttendees);

                            if (!string.IsNullOrEmpty(p_AppointmentObj.To))
                                getCalendarAttendees(p_AppointmentObj.To, MapiRecipientType.MAPI_TO, ref objAttendees);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.RequiredAttendees))
                                getCalendarAttendees(p_AppointmentObj.RequiredAttendees, MapiRecipientType.MAPI_TO, ref objAttendees);

                            if (!string.IsNullOrEmpty(p_AppointmentObj.CC))
                                getCalendarAttendees(p_AppointmentObj.CC, MapiRecipientType.MAPI_CC, ref objAttendees);
                            else if (!string.IsNullOrEmpty(p_AppointmentObj.OptionalAttendees))
                                getCalendarAttendees(p_AppointmentObj.OptionalAttendees, MapiRecipientType.MAPI_CC, ref objAttendees);

                            if (!string.IsNullOrEmpty(p_AppointmentObj.BCC))
                                getCalendarAttendees(p_AppointmentObj.BCC, MapiRecipientType.MAPI_BCC, ref objAttendees);

                            objAppointment.Attendees = objAttendees;
                        }
                        catch (Exception exception)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST ==> calendar attendees ", exception);
                        }
                        #endregion Attendees

                        #region get body
                        try
                        {
                            // BodyFormat 0 is plain text, 1 is HTML, and 2 is RTF converted to
                            // HTML through MailManipulator.
                            if (p_AppointmentObj.BodyFormat == 0)
                            {//text format
                                objAppointment.Body = p_AppointmentObj.Body;
                            }
                            if (p_AppointmentObj.BodyFormat == 1)
                            {
                                objAppointment.SetBodyContent(p_AppointmentObj.HTMLBody, BodyContentType.Html);
                            }
                            if (p_AppointmentObj.BodyFormat == 2)
                            {
                                oMailManip = new MailManipulator();
                                objAppointment.SetBodyContent(oMailManip.convertRTF_To_HTML(p_AppointmentObj.RTFBody), BodyContentType.Html);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            // strBody is never assigned in this branch, so this block always runs
                            // and decides the final body. HTML is used if present, else plain
                            // text, else RTF converted to HTML, overriding the choice made above.
                            if (string.IsNullOrEmpty(strBody))
                            {
                                if (!string.IsNullOrEmpty(p_AppointmentObj.HTMLBody))
                                    objAppointment.SetBodyContent(p_AppointmentObj.HTMLBody, BodyContentType.Html);
                                else if (!string.IsNullOrEmpty(p_AppointmentObj.Body))
                                    objAppointment.SetBodyContent(p_AppointmentObj.Body, BodyContentType.PlainText);
                                else if (!string.IsNullOrEmpty(p_AppointmentObj.RTFBody))
                                {
                                    oMailManip = new MailManipulator();
                                    objAppointment.SetBodyContent(oMailManip.convertRTF_To_HTML(p_AppointmentObj.RTFBody), BodyContentType.Html);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        #endregion get body

                        objAppointment.Location = strLocation;

                        #region Category
                        try
                        {
                            if (!(string.IsNullOrEmpty(p_AppointmentObj.Categories)))
                            {
                                // Only a ;-separated list is split and trimmed, so Work; Home
                                // gives Work and Home. A single value is kept untrimmed, and
                                // commas are not separators here.
                                if (p_AppointmentObj.Categories.Contains(";"))
                                {
                                    string[] arrCatogories = p_AppointmentObj.Categories.Split(';');
                                    string[] arrCatogories1 = new string[arrCatogories.Length];
                                    for (int iCatCounter = 0; iCatCounter < arrCatogories.Length; iCatCounter++)
                                    {
                                        try
                                        {
                                            arrCatogories1[iCatCounter] = arrCatogories[iCatCounter].Trim();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    objAppointment.Categories = arrCatogories1;
                                }
                                else
                                    objAppointment.Categories = new string[] { p_AppointmentObj.Categories };
                            }
                        }
                        catch (Exception exception)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exception);
                        }
                        #endregion Category

                        #region Busy Status
                        try
                        {
                            // 0 to 3 map to Free, Tentative, Busy and OutOfOffice; other values
                            // keep the default.
                            switch (p_AppointmentObj.BusyStatus)
                            {
                                case 0:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Free;
                                    break;
                                case 1:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                    break;
                                case 2:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.Busy;
                                    break;
                                case 3:
                                    objAppointment.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                    break;
                            }
                        }
                        catch (Exception exception)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exception);
                        }
                        #endregion Busy Status

                        #region all day Event
                        try
                        {
                            objAppointment.IsAllDay = p_AppointmentObj.AllDayEvent;
                            objAppointment.ReminderSet = p_AppointmentObj.ReminderSet;
                            // The reminder delta in minutes is start minus reminder time: a 10:00
                            // start with a 09:45 reminder gives 15. The int cast drops any
                            // fraction.
                            if (p_AppointmentObj.ReminderTime != DateTime.MinValue && p_AppointmentObj.ReminderTime != DateTime.MaxValue)
                                objAppointment.ReminderDelta = (int)(p_AppointmentObj.Start - p_AppointmentObj.ReminderTime).TotalMinutes;
                        }
                        catch (Exception)
                        {
                        }
                        #endregion all day Event

                        if (null != p_AppointmentObj.Attachments)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment attach in p_AppointmentObj.Attachments)
                            {
                                try
                                {
                                    // Attachments with bytes are added directly. Embedded items
                                    // without bytes are written to a temporary .msg by
                                    // CreateEmbeddedAttachment, read back, and the temporary file
                                    // is deleted. A failure is logged and only that attachment is
                                    // lost.
                                    if (null != attach.AsArray)
                                    {
                                        objAppointment.Attachments.Add(attach.FileName, attach.AsArray);
                                    }
                                    else if (attach.AsArray == null && attach.IsEmbeded)
                                    {
                                        efPath = CreateEmbeddedAttachment(efPath, attach);
                                        string strAttachFileName = System.IO.Path.GetFileName(efPath);
                                        objAppointment.Attachments.Add(strAttachFileName, System.IO.File.ReadAllBytes(efPath));
                                        System.IO.File.Delete(efPath);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exception);
                                }
                            }
                        }
                        try
                        {
                            desFolder.ChangeContainerClass("IPF.Appointment");
                        }
                        catch { }
                        // The folder is never null here, because this branch requires a resolved
                        // folder.
                        desFolder.AddMapiMessageItem(objAppointment);
                        try
                        {
                            desFolder.ChangeContainerClass(strContainerClass);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Alternative appointment writer. Both a MapiCalendar and a MIME appointment are built,
        /// but only the MIME one reaches the folder. It is saved as an ICS file named after the
        /// subject in the working directory, loaded back, wrapped as a request view, converted,
        /// given the byte-array attachments and added. The ICS file is deleted afterwards. Failures
        /// in that save-and-add block are swallowed, and the method still returns true.
        /// </summary>
        private Boolean saveAppoinmentToPST(AppointmentItem p_AppointmentObj, String p_FolderPath, FolderType p_FolderType, Boolean p_blNew)
        {
            String strLocation = string.Empty;
            String strBody = string.Empty;
            String strText = string.Empty;
            DateTime dtFrom = DateTime.MinValue;
            DateTime dtTo = DateTime.MaxValue;
            string tempAPPFileName = null;

            Aspose.Email.Outlook.MapiCalendar objAppointment = null;
            Aspose.Email.Mail.Appointment objMIMEAppointment = null;
            Aspose.Email.Outlook.Pst.FolderInfo desFolder = null;
            Aspose.Email.Outlook.MapiRecipientCollection oRecipientsColl = new MapiRecipientCollection();
            Aspose.Email.Mail.MailAddressCollection objAddrColl = new Aspose.Email.Mail.MailAddressCollection();
            Aspose.Email.Mail.AppointmentReminder OBJAPPREMINDER = null;

            try
            {
                desFolder = createAsposeFolder(p_FolderPath, p_FolderType);
                if (null != p_AppointmentObj && null != desFolder)
                {
                    #region get dates
                    //Start time		    
                    if (p_AppointmentObj.Start != DateTime.MaxValue && p_AppointmentObj.Start != DateTime.MinValue)
                    {
                        dtFrom = p_AppointmentObj.Start;
                    }
                    //Due date		    
                    if (p_AppointmentObj.End != DateTime.MaxValue && p_AppointmentObj.End != DateTime.MinValue)
                    {
                        dtTo = p_AppointmentObj.End;
                    }
                    #endregion get dates

                    #region get body
                    //Body
                    if (p_AppointmentObj.BodyFormat == 0)
                    {//text format
                        // strBody takes the raw text of the chosen format; RTF is used as is,
                        // without conversion.
                        strBody = p_AppointmentObj.Body;
                    }
                    if (p_AppointmentObj.BodyFormat == 1)
                    {
                        strBody = p_AppointmentObj.HTMLBody;
                    }
                    if (p_AppointmentObj.BodyFormat == 2)
                    {
                        strBody = p_AppointmentObj.RTFBody;
                    }

                    #endregion get body

                    #region Required Attendees
                    if (!(string.IsNullOrEmpty(p_AppointmentObj.To)))
                    {
                        // Each recipient list goes into both the address collection for the MIME
                        // appointment and the recipient collection for the MapiCalendar.
                        getMailAddressCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO, ref objAddrColl);
                        getRecipeintCollection(p_AppointmentObj.To, string.Empty, MapiRecipientType.MAPI_TO, ref oRecipientsColl);
                    }

                    if (!(string.IsNullOrEmpty(p_AppointmentObj.CC)))
                    {
                        getMailAddressCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC, ref objAddrColl);
                        getRecipeintCollection(p_AppointmentObj.CC, string.Empty, MapiRecipientType.MAPI_CC, ref oRecipientsColl);
                    }

                    if (!(string.IsNullOrEmpty(p_AppointmentObj.BCC)))
                    {
                        getMailAddressCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref objAddrColl);
                        getRecipeintCollection(p_AppointmentObj.BCC, string.Empty, MapiRecipientType.MAPI_BCC, ref oRecipientsColl);
                    }
                    #endregion

                    #region Location
                    if (!(string.IsNullOrEmpty(p_AppointmentObj.Location)))
                    {
                        strLocation = p_AppointmentObj.Location;
                    }
                    #endregion

                    #region Organizer & To_Also
                    if (!(string.IsNullOrEmpty(p_AppointmentObj.Organizer)))
                    {
                        // Only an organizer containing @ is used; otherwise strText stays empty
                        // and the MIME appointment gets no organizer.
                        if (p_AppointmentObj.Organizer.Contains("@"))
                            strText = p_AppointmentObj.Organizer;
                    }
                    #endregion

                    // strLocation and strText start as empty strings and are never set to null, so
                    // only a null Subject skips creation.
                    if (null != strLocation && null != p_AppointmentObj.Subject && null != strText)
                    {
                        #region create appointment
                        objAppointment = new Aspose.Email.Outlook.MapiCalendar(strLocation,
                        p_AppointmentObj.Subject,
                        strBody,
                        dtFrom,
                        dtTo,
                        strText,
                        oRecipientsColl);
                        if (!(string.IsNullOrEmpty(strText)))
                            objMIMEAppointment = new Aspose.Email.Mail.Appointment(strLocation,
                            p_AppointmentObj.Subject,
                            strBody,
                            dtFrom,
                            dtTo,
                            new Aspose.Email.Mail.MailAddress(strText),
                            objAddrColl);
                        else
                            objMIMEAppointment = new Aspose.Email.Mail.Appointment(strLocation,
                            p_AppointmentObj.Subject,
                            strBody,
                            dtFrom,
                            dtTo,
                            (Aspose.Email.Mail.MailAddress)null,
                            objAddrColl);
                        #endregion create appointment

                        #region setAppointmentPerporties
                        objMIMEAppointment.Flags = Aspose.Email.Mail.AppointmentFlags.None;
                       
                        // Rebuilds the collection from the optional attendees; a null
                        // OptionalAttendees is caught and logged inside getMailAddressCollection.
                        objAddrColl = null;
                        getMailAddressCollection(p_AppointmentObj.OptionalAttendees, string.Empty, MapiRecipientType.Unknown, ref objAddrColl);
                        if (null != p_AppointmentObj.OptionalAttendees)
                        {
                            // Optional attendees are split on ; and added as given, empty pieces
                            // included.
                            String[] appAttendees = p_AppointmentObj.OptionalAttendees.Split(';');
                            foreach (String strOptAttedee in appAttendees)
                                objMIMEAppointment.OptionalAttendees.Add(strOptAttedee);
                        }
                        

                        #region Set recurrence
                        if (null != p_AppointmentObj.RecurrenceObject)
                        {
                            AssignRecurrence(p_AppointmentObj, ref objMIMEAppointment);
                        }
                        #endregion Set recurrence

                        if (p_AppointmentObj.ReminderSet)
                        {
                            OBJAPPREMINDER = new Aspose.Email.Mail.AppointmentReminder();
                            if (p_AppointmentObj.ReminderPlaySound)
                                OBJAPPREMINDER.Action = Aspose.Email.Mail.ReminderAction.PlaySound;
                            else
                                OBJAPPREMINDER.Action = Aspose.Email.Mail.ReminderAction.DisplayMessage;
                            objMIMEAppointment.Reminders.Add(OBJAPPREMINDER);
                        }
                        objMIMEAppointment.StartTimeZone = p_AppointmentObj.StartTimeZone;
                        objMIMEAppointment.Summary = p_AppointmentObj.Subject;
                        try
                        {
                            // The temporary file name is the subject with invalid characters
                            // replaced by underscores and no extension added, so Q3: plan? becomes
                            // Q3_ plan_. An empty subject uses No Subject.ics, and the path is
                            // relative to the working directory.
                            if (string.IsNullOrEmpty(p_AppointmentObj.Subject))
                                tempAPPFileName = "No Subject.ics";
                            else
                            {
                                tempAPPFileName = p_AppointmentObj.Subject;
                                foreach (char invalidch in Path.GetInvalidFileNameChars())
                                {
                                    tempAPPFileName = tempAPPFileName.Replace(invalidch, '_');
                                }
                            }
                            objMIMEAppointment.Save(tempAPPFileName, Aspose.Email.Mail.AppointmentSaveFormat.Ics);
                            Aspose.Email.Mail.Appointment objLoadedAppointment = Aspose.Email.Mail.Appointment.Load(tempAPPFileName);
                            MailMessage oMail = new MailMessage();
                            oMail.AddAlternateView(objLoadedAppointment.RequestApointment());
                            MapiMessage message = MapiMessage.FromMailMessage(oMail);

                            if (null != p_AppointmentObj.Attachments)
                            {
                                foreach (TORTEZA.SysMessagingItems.Attachment attach in p_AppointmentObj.Attachments)
                                {
                                    try
                                    {
                                        // Only attachments with bytes are copied; this overload
                                        // does not convert embedded items.
                                        if (null == attach.AsArray)
                                        {
                                            continue;
                                        }
                                        message.Attachments.Add(attach.FileName, attach.AsArray);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }

                            desFolder.AddMessage(message);
                        }
                        catch (Exception)
                        {
                        }
                        #endregion setAppointmentPerporties
                        try
                        {
                            // The file is deleted whenever it exists, even when saving or adding
                            // failed.
                            if (File.Exists(tempAPPFileName))
                                File.Delete(tempAPPFileName);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveAppoinmentToPST", exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the MIME appointment's recurrence from the item's pattern type. A type other than
        /// daily, weekly, monthly or yearly leaves the appointment without recurrence. Errors are
        /// logged through the shared static logger.
        /// </summary>
        private static void AssignRecurrence(TORTEZA.SysMessagingItems.AppointmentItem p_AppointmentObj, ref Aspose.Email.Mail.Appointment p_objAppointment)
        {
            try
            {
                switch (p_AppointmentObj.RecurrenceObject.RecurrencePattern)
                {
                    case TORTEZA.SysMessagingItems.RecType.Daily:
                        AssignDailyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case TORTEZA.SysMessagingItems.RecType.Weekly:
                        AssignWeeklyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case TORTEZA.SysMessagingItems.RecType.Monthly:
                        AssignMonthlyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                    case TORTEZA.SysMessagingItems.RecType.Yearly:
                        AssignYearlyRec(p_AppointmentObj, ref p_objAppointment);
                        break;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.LogError(CLASS_NAME, "AssignRecurrence", excep);
            }
        }

        /// <summary>
        /// Builds a yearly pattern from the item. End date, interval and occurrence count are
        /// copied, and start day and month are cast from the numeric day and month of the
        /// recurrence start date. The week enum maps to a day position, with Last for any other
        /// value, and WeekStart comes from the start date's weekday. Any exception leaves the
        /// appointment without a pattern.
        /// </summary>
        private static void AssignYearlyRec(TORTEZA.SysMessagingItems.AppointmentItem p_AppointmentObj, ref Aspose.Email.Mail.Appointment p_objAppointment)
        {
            try
            {
                TORTEZA.SysMessagingItems.Yearly oObjYearly = p_AppointmentObj.RecurrenceObject.YearlyRecurrence;
                Aspose.Email.Mail.Calendaring.YearlyRecurrencePattern rectYearlyRecPat = new Aspose.Email.Mail.Calendaring.YearlyRecurrencePattern();
                rectYearlyRecPat.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
                rectYearlyRecPat.Interval = oObjYearly.Interval;
                rectYearlyRecPat.Occurs = oObjYearly.Occurrence;
                rectYearlyRecPat.StartDay = (Aspose.Email.Mail.Calendaring.CalendarDay)p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day;
                rectYearlyRecPat.StartMonth = (Aspose.Email.Mail.Calendaring.CalendarMonth)p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Month;
                rectYearlyRecPat.StartOffset = oObjYearly.WeekDaysInNumber;
                switch (oObjYearly.WeekEnum)
                {
                    case TORTEZA.SysMessagingItems.Weeks.First:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.First;
                        break;
                    case TORTEZA.SysMessagingItems.Weeks.Second:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Second;
                        break;
                    case TORTEZA.SysMessagingItems.Weeks.Third:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Third;
                        break;
                    case TORTEZA.SysMessagingItems.Weeks.Fourth:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Fourth;
                        break;
                    case TORTEZA.SysMessagingItems.Weeks.Fifth:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Fifth;
                        break;
                    default:
                        rectYearlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Last;
                        break;
                }
                rectYearlyRecPat.WeekStart = p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.DayOfWeek;
                p_objAppointment.RecurrencePattern = rectYearlyRecPat;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds a monthly pattern. The weekday text selects the start position: Monday to Friday
        /// map in order to First through Fifth, and any other text, weekend names included, maps to
        /// Last. The start offset comes from the week number. Exceptions are swallowed and leave no
        /// pattern.
        /// </summary>
        private static void AssignMonthlyRec(TORTEZA.SysMessagingItems.AppointmentItem p_AppointmentObj, ref Aspose.Email.Mail.Appointment p_objAppointment)
        {
            try
            {
                TORTEZA.SysMessagingItems.Monthly oObjMonthly = p_AppointmentObj.RecurrenceObject.MonthlyRecurrence;
                Aspose.Email.Mail.Calendaring.MonthlyRecurrencePattern rectMonthlyRecPat = new Aspose.Email.Mail.Calendaring.MonthlyRecurrencePattern();
                rectMonthlyRecPat.EndDate = p_AppointmentObj.RecurrenceObject.RecurrenceEndDate;
                rectMonthlyRecPat.Interval = oObjMonthly.Interval;
                rectMonthlyRecPat.Occurs = oObjMonthly.Occurrence;

                rectMonthlyRecPat.StartDay = (Aspose.Email.Mail.Calendaring.CalendarDay)(p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day);
                rectMonthlyRecPat.StartOffset = oObjMonthly.Week;
                switch (oObjMonthly.Week_Day)
                {
                    case "Monday":
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.First;
                        break;
                    case "Tuesday":
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Second;
                        break;
                    case "Wednesday":
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Third;
                        break;
                    case "Thursday":
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Fourth;
                        break;
                    case "Friday":
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Fifth;
                        break;
                    default:
                        rectMonthlyRecPat.StartPosition = Aspose.Email.Mail.Calendaring.DayPosition.Last;
                        break;
                }
                rectMonthlyRecPat.WeekStart = (Aspose.Email.Mail.Calendaring.CalendarDay)oObjMonthly.WeekDaysInNumber;
                p_objAppointment.RecurrencePattern = rectMonthlyRecPat;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds a weekly pattern from the end date, the interval and the comma-separated weekday
        /// names. Names must match exactly: Monday,Wednesday gives Monday and Wednesday, but in
        /// Monday, Wednesday the second piece has a leading space, matches no case and keeps the
        /// enum's default value.
        /// </summary>
        private static void AssignWeeklyRec(TORTEZA.SysMessagingItems.AppointmentItem p_AppointmentObj, ref Aspose.Email.Mail.Appointment p_objAppointment)
        {
            try
            {
                TORTEZA.SysMessagingItems.Weekly oObjWeekly = p_AppointmentObj.RecurrenceObject.WeeklyRecurrence;
                Aspose.Email.Mail.Calendaring.WeeklyRecurrencePattern rectWeeklyRecPat = new Aspose.Email.Mail.Calendaring.WeeklyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, oObjWeekly.Interval);
                rectWeeklyRecPat.Occurs = oObjWeekly.Occurrence;
                string[] ActualDays = oObjWeekly.WeekDays.Split(',');
                Aspose.Email.Mail.Calendaring.CalendarDay[] Days = new Aspose.Email.Mail.Calendaring.CalendarDay[ActualDays.Length];
                for (int sCounter = 0; sCounter < ActualDays.Length; sCounter++)
                {
                    switch (ActualDays[sCounter])
                    {
                        case "Monday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Monday;
                            break;
                        case "Tuesday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Tuesday;
                            break;
                        case "Wednesday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Wednesday;
                            break;
                        case "Thursday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Thursday;
                            break;
                        case "Friday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Friday;
                            break;
                        case "Saturday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Saturday;
                            break;
                        case "Sunday":
                            Days[sCounter] = Aspose.Email.Mail.Calendaring.CalendarDay.Sunday;
                            break;
                    }
                }
                rectWeeklyRecPat.StartDays = Days;
                rectWeeklyRecPat.WeekStart = (Aspose.Email.Mail.Calendaring.CalendarDay)(p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day);
                p_objAppointment.RecurrencePattern = rectWeeklyRecPat;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Copies end date, interval, occurrence count and week start day into a task's weekly
        /// pattern. Interval and occurrence are cast to uint without checks, so -1 becomes
        /// 4294967295. An exception leaves the remaining fields unset.
        /// </summary>
        private void AssignWeeklyRec_task(TORTEZA.SysMessagingItems.TaskItem p_TaskObj, ref Aspose.Email.Outlook.MapiCalendarWeeklyRecurrencePattern p_objWeekly)
        { 
            try
            {
                TORTEZA.SysMessagingItems.Weekly oObjWeekly = p_TaskObj.ObjectRecurrence.WeeklyRecurrence;
                p_objWeekly.EndDate = p_TaskObj.ObjectRecurrence.RecurrenceEndDate;
                p_objWeekly.Period = (uint)(oObjWeekly.Interval);
                p_objWeekly.OccurrenceCount = (uint)(oObjWeekly.Occurrence);
                p_objWeekly.WeekStartDay = p_TaskObj.ObjectRecurrence.RecurrenceStartDate.DayOfWeek;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// How a task's recurrence ends: after its occurrences, at its end date, or never
        /// </summary>
        private static MapiCalendarRecurrenceEndType GetRecurrenceEndType(TORTEZA.SysMessagingItems.TaskItem p_TaskObj)
        {
            // Picks the occurrence count by RecurrenceType: daily for 0, weekly for 1, monthly for
            // any other value. A count above zero ends after N occurrences; otherwise a valid end
            // date ends by date, and otherwise the recurrence never ends. Without recurrence info
            // the result is NeverEnd. A weekly task with 5 occurrences gives EndAfterNOccurrences
            // even when an end date is also set.
            TORTEZA.SysMessagingItems.RecurrenceInfo oObjRecurrence = p_TaskObj.ObjectRecurrence;
            if (null == oObjRecurrence)
                return MapiCalendarRecurrenceEndType.NeverEnd;
            int iOccurrence = 0 == p_TaskObj.RecurrenceType ? oObjRecurrence.DailyRecurrence.Occurrence : 1 == p_TaskObj.RecurrenceType ? oObjRecurrence.WeeklyRecurrence.Occurrence : oObjRecurrence.MonthlyRecurrence.Occurrence;
            if (iOccurrence > 0)
                return MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
            if (oObjRecurrence.RecurrenceEndDate != DateTime.MinValue && oObjRecurrence.RecurrenceEndDate != DateTime.MaxValue)
                return MapiCalendarRecurrenceEndType.EndAfterDate;
            return MapiCalendarRecurrenceEndType.NeverEnd;
        }

        /// <summary>
        /// Builds a daily pattern from end date, interval and occurrence count, with WeekStart cast
        /// from the day-of-month number of the start date. Exceptions are swallowed.
        /// </summary>
        private static void AssignDailyRec(TORTEZA.SysMessagingItems.AppointmentItem p_AppointmentObj, ref Aspose.Email.Mail.Appointment p_objAppointment)
        {
            try
            {
                TORTEZA.SysMessagingItems.Daily oObjDaily = p_AppointmentObj.RecurrenceObject.DailyRecurrence;
                Aspose.Email.Mail.Calendaring.DailyRecurrencePattern rectDailyRecPat = new Aspose.Email.Mail.Calendaring.DailyRecurrencePattern(p_AppointmentObj.RecurrenceObject.RecurrenceEndDate, oObjDaily.Interval);
                rectDailyRecPat.Occurs = oObjDaily.Occurrence;
                rectDailyRecPat.WeekStart = (Aspose.Email.Mail.Calendaring.CalendarDay)(p_AppointmentObj.RecurrenceObject.RecurrenceStartDate.Day);
                p_objAppointment.RecurrencePattern = rectDailyRecPat;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds each ;-separated piece as a recipient of the given type with an empty display name.
        /// Pieces containing Required, required, optional or resource are skipped; the match is
        /// case-sensitive, so Optional is kept. Empty pieces are not removed. A null list is
        /// created first, and a null input throws inside and is logged.
        /// </summary>
        private void getRecipeintCollection(string p_Recipent, string p_RecName, MapiRecipientType p_RecipentType, ref MapiRecipientCollection p_RecList)
        {
            string[] arrSeparators = null;
            string[] MailAddresses = null;
            int iCounter = 0;
            try
            {

                if (null == p_RecList)
                    p_RecList = new MapiRecipientCollection();
                arrSeparators = new string[] { ";" };
                MailAddresses = p_Recipent.Split(arrSeparators, StringSplitOptions.None);
                iCounter = MailAddresses.Length;
                for (int i = 0; i < iCounter; i++)
                {
                    if ((MailAddresses[i].Contains("Required")) || (MailAddresses[i].Contains("optional")) || (MailAddresses[i].Contains("resource")) || (MailAddresses[i].Contains("required")))
                        continue;
                    else
                        p_RecList.Add(MailAddresses[i] ?? "", "", p_RecipentType);
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exception);
            }
        }

        /// <summary>
        /// Adds each ;-separated piece as a MailAddress. Pieces containing optional are skipped,
        /// and any piece the constructor rejects is dropped silently.
        /// </summary>
        private void getMailAddressCollection(string p_Recipent, string p_RecName, MapiRecipientType p_RecipentType, ref Aspose.Email.Mail.MailAddressCollection p_MailAddressList)
        {
            string[] arrSeparators = null;
            string[] MailAddresses = null;
            int iCounter = 0;
            try
            {

                if (null == p_MailAddressList)
                    p_MailAddressList = new Aspose.Email.Mail.MailAddressCollection();
                arrSeparators = new string[] { ";" };
                MailAddresses = p_Recipent.Split(arrSeparators, StringSplitOptions.None);
                iCounter = MailAddresses.Length;
                for (int i = 0; i < iCounter; i++)
                {
                    try
                    {
                        if (MailAddresses[i].Contains("optional"))
                            continue;
                        p_MailAddressList.Add(new Aspose.Email.Mail.MailAddress(MailAddresses[i]));
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exception);
            }
        }

        /// <summary>
        /// Adds each ;-separated piece, except those containing optional, to the attendee
        /// recipients with the given type. The attendee set is created on first use, so the
        /// caller's reference is filled in.
        /// </summary>
        private void getCalendarAttendees(string p_Recipent, MapiRecipientType p_RecipentType, ref MapiCalendarAttendees pCalendrAttendees)
        {
            string[] arrSeparators = null;
            string[] MailAddresses = null;
            int iCounter = 0;
            try
            {
                if (null == pCalendrAttendees)
                    pCalendrAttendees = new MapiCalendarAttendees();
                arrSeparators = new string[] { ";" };
                MailAddresses = p_Recipent.Split(arrSeparators, StringSplitOptions.None);
                iCounter = MailAddresses.Length;
                for (int i = 0; i < iCounter; i++)
                {
                    try
                    {
                        if (MailAddresses[i].Contains("optional"))
                            continue;
                        pCalendrAttendees.AppointmentRecipients.Add(MailAddresses[i], "", p_RecipentType);
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "getRecipeintCollection", exception);
            }
        }

        /// <summary>
        /// Adds only pieces containing @ as task attendees, with the text before the first @ as the
        /// display name. A leading space in a piece stays in both values.
        /// </summary>
        private void AddTaskRecipeints(string p_Recipent, MapiRecipientType p_RecipentType, ref Aspose.Email.Outlook.MapiTask p_objTask)
        {
            string[] arrSeparators = null;
            string[] MailAddresses = null;
            int iCounter = 0;
            try
            {
                arrSeparators = new string[] { ";" };
                MailAddresses = p_Recipent.Split(arrSeparators, StringSplitOptions.None);

                iCounter = MailAddresses.Length;
                for (int i = 0; i < iCounter; i++)
                {
                    try
                    {
                        if (MailAddresses[i].Contains("@"))
                            p_objTask.Users.Attendees.Add(MailAddresses[i], MailAddresses[i].Substring(0, MailAddresses[i].IndexOf('@')), p_RecipentType);
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddTaskRecipeints", exception);
            }
        }
        #endregion saveAppoinmentToPST

        #region saveContactItemToPST
        /// <summary>
        /// Writes a contact. With a vCard path, the contact is loaded from that file and added
        /// without the class switch. Otherwise it is filled field by field, each group in its own
        /// try so a bad value loses only the rest of that group, then given attachments, categories
        /// and follow-up options. It is then added while the folder class is IPF.Contact. An
        /// unresolved folder or a null item returns false.
        /// </summary>
        private Boolean saveContactItemToPST(ContactItem p_ContactItemObj, String p_FolderPath, FolderType p_FolderType)
        {
            // A fresh contact is created up front and replaced wholesale when a vCard is used.
            Aspose.Email.Outlook.MapiContact objContact = new Aspose.Email.Outlook.MapiContact();
            string vCardPath = null;
            string filepath = null;
            Aspose.Email.Outlook.Pst.FolderInfo desFolder = null;
            string strContainerClass = null;
            try
            {
                desFolder = createAsposeFolder(p_FolderPath, p_FolderType);
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while reading contact folder from PST file due to :- " + exception.Message, exception);
            }

            try
            {
                // Checked after the folder lookup, so a folder may already have been created for a
                // null item.
                if (null == p_ContactItemObj) { return false; }
                //Assign Name to Contacts Item Properties

                strContainerClass = desFolder.ContainerClass;
                vCardPath = p_ContactItemObj.VCardPath;
                if (!string.IsNullOrEmpty(vCardPath))
                {
                    // FromVCard replaces the contact built above, and the vCard's own fields are
                    // used unchanged.
                    objContact = Aspose.Email.Outlook.MapiContact.FromVCard(vCardPath);
                    desFolder.AddMapiMessageItem(objContact);
                }
                else
                {
                    #region set name
                    try
                    {
                        objContact.NameInfo = new Aspose.Email.Outlook.MapiContactNamePropertySet();
                        if (!string.IsNullOrEmpty(p_ContactItemObj.FullName))
                            objContact.NameInfo.DisplayName = p_ContactItemObj.FullName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Title))
                            objContact.NameInfo.DisplayNamePrefix = p_ContactItemObj.Title;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Suffix))
                            objContact.NameInfo.Generation = p_ContactItemObj.Suffix;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.FullName))
                            objContact.NameInfo.GivenName = p_ContactItemObj.FirstName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Initials))
                            objContact.NameInfo.Initials = p_ContactItemObj.Initials;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.MiddleName))
                            objContact.NameInfo.MiddleName = p_ContactItemObj.MiddleName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.NickName))
                            objContact.NameInfo.Nickname = p_ContactItemObj.NickName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.LastName))
                            objContact.NameInfo.Surname = p_ContactItemObj.LastName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.FileAs))
                            objContact.NameInfo.FileUnder = p_ContactItemObj.FileAs;
                        // FileUnderId is cast to uint, so a negative value wraps around.
                        objContact.NameInfo.FileUnderID = (uint)(p_ContactItemObj.FileUnderId);
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding Name values due to :- " + exception.Message);
                    }
                    #endregion name

                    #region set proper mention in professional info
                    try
                    {
                        // WebPage goes to PersonalInfo.Html, and a non-empty HTMLBody in the
                        // personal-info group below overwrites it.
                        if (!string.IsNullOrEmpty(p_ContactItemObj.WebPage))
                            objContact.PersonalInfo.Html = p_ContactItemObj.WebPage;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OfficeLocation))
                            objContact.ProfessionalInfo.OfficeLocation = p_ContactItemObj.OfficeLocation;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.AssistantName))
                            objContact.ProfessionalInfo.Assistant = p_ContactItemObj.AssistantName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.CompanyName))
                            objContact.ProfessionalInfo.CompanyName = p_ContactItemObj.CompanyName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Department))
                            objContact.ProfessionalInfo.DepartmentName = p_ContactItemObj.Department;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.ManagerName))
                            objContact.ProfessionalInfo.ManagerName = p_ContactItemObj.ManagerName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Profession))
                            objContact.ProfessionalInfo.Profession = p_ContactItemObj.Profession;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.JobTitle))
                            objContact.ProfessionalInfo.Title = p_ContactItemObj.JobTitle;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding PersonalInfo  due to :- " + exception.Message);
                    }
                    #endregion set proper mention in professional info

                    #region set telephones

                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessTelephoneNumber))
                            objContact.Telephones.BusinessTelephoneNumber = p_ContactItemObj.BusinessTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.Business2TelephoneNumber))
                            objContact.Telephones.Business2TelephoneNumber = p_ContactItemObj.Business2TelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.AssistantTelephoneNumber))
                            objContact.Telephones.AssistantTelephoneNumber = p_ContactItemObj.AssistantTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.CallbackTelephoneNumber))
                            objContact.Telephones.CallbackTelephoneNumber = p_ContactItemObj.CallbackTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.CarTelephoneNumber))
                            objContact.Telephones.CarTelephoneNumber = p_ContactItemObj.CarTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.CompanyMainTelephoneNumber))
                            objContact.Telephones.CompanyMainTelephoneNumber = p_ContactItemObj.CompanyMainTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeTelephoneNumber))
                            objContact.Telephones.HomeTelephoneNumber = p_ContactItemObj.HomeTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.Home2TelephoneNumber))
                            objContact.Telephones.Home2TelephoneNumber = p_ContactItemObj.Home2TelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.MobileTelephoneNumber))
                            objContact.Telephones.MobileTelephoneNumber = p_ContactItemObj.MobileTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherTelephoneNumber))
                            objContact.Telephones.OtherTelephoneNumber = p_ContactItemObj.OtherTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.PagerNumber))
                            objContact.Telephones.PagerTelephoneNumber = p_ContactItemObj.PagerNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.PrimaryTelephoneNumber))
                            objContact.Telephones.PrimaryTelephoneNumber = p_ContactItemObj.PrimaryTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.RadioTelephoneNumber))
                            objContact.Telephones.RadioTelephoneNumber = p_ContactItemObj.RadioTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.TelexNumber))
                            objContact.Telephones.TelexNumber = p_ContactItemObj.TelexNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.TTYTDDTelephoneNumber))
                            objContact.Telephones.TtyTddPhoneNumber = p_ContactItemObj.TTYTDDTelephoneNumber;

                        if (!string.IsNullOrEmpty(p_ContactItemObj.ISDNNumber))
                            objContact.Telephones.IsdnNumber = p_ContactItemObj.ISDNNumber;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding Telephone  due to :- " + exception.Message);
                    }
                    #endregion set telephones

                    #region physical address
                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddress))
                            objContact.PhysicalAddresses.HomeAddress.Address = p_ContactItemObj.HomeAddress;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCity))
                            objContact.PhysicalAddresses.HomeAddress.City = p_ContactItemObj.HomeAddressCity;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountry))
                            objContact.PhysicalAddresses.HomeAddress.Country = p_ContactItemObj.HomeAddressCountry;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressCountryCode))
                            objContact.PhysicalAddresses.HomeAddress.CountryCode = p_ContactItemObj.HomeAddressCountryCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostalCode))
                            objContact.PhysicalAddresses.HomeAddress.PostalCode = p_ContactItemObj.HomeAddressPostalCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressPostOfficeBox))
                            objContact.PhysicalAddresses.HomeAddress.PostOfficeBox = p_ContactItemObj.HomeAddressPostOfficeBox;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressState))
                            objContact.PhysicalAddresses.HomeAddress.StateOrProvince = p_ContactItemObj.HomeAddressState;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeAddressStreet))
                            objContact.PhysicalAddresses.HomeAddress.Street = p_ContactItemObj.HomeAddressStreet;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding HomeAddress  due to :- " + exception.Message);
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddress))
                            objContact.PhysicalAddresses.WorkAddress.Address = p_ContactItemObj.BusinessAddress;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCity))
                            objContact.PhysicalAddresses.WorkAddress.City = p_ContactItemObj.BusinessAddressCity;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressCountry))
                            objContact.PhysicalAddresses.WorkAddress.Country = p_ContactItemObj.BusinessAddressCountry;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.WorkAddressCountryCode))
                            objContact.PhysicalAddresses.WorkAddress.CountryCode = p_ContactItemObj.WorkAddressCountryCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostalCode))
                            objContact.PhysicalAddresses.WorkAddress.PostalCode = p_ContactItemObj.BusinessAddressPostalCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressPostOfficeBox))
                            objContact.PhysicalAddresses.WorkAddress.PostOfficeBox = p_ContactItemObj.BusinessAddressPostOfficeBox;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressState))
                            objContact.PhysicalAddresses.WorkAddress.StateOrProvince = p_ContactItemObj.BusinessAddressState;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessAddressStreet))
                            objContact.PhysicalAddresses.WorkAddress.Street = p_ContactItemObj.BusinessAddressStreet;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding WorkAddress  due to :- " + exception.Message);
                    }
                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddress))
                            objContact.PhysicalAddresses.OtherAddress.Address = p_ContactItemObj.OtherAddress;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCity))
                            objContact.PhysicalAddresses.OtherAddress.City = p_ContactItemObj.OtherAddressCity;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountry))
                            objContact.PhysicalAddresses.OtherAddress.Country = p_ContactItemObj.OtherAddressCountry;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressCountryCode))
                            objContact.PhysicalAddresses.OtherAddress.CountryCode = p_ContactItemObj.OtherAddressCountryCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostalCode))
                            objContact.PhysicalAddresses.OtherAddress.PostalCode = p_ContactItemObj.OtherAddressPostalCode;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressPostOfficeBox))
                            objContact.PhysicalAddresses.OtherAddress.PostOfficeBox = p_ContactItemObj.OtherAddressPostOfficeBox;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressState))
                            objContact.PhysicalAddresses.OtherAddress.StateOrProvince = p_ContactItemObj.OtherAddressState;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OtherAddressStreet))
                            objContact.PhysicalAddresses.OtherAddress.Street = p_ContactItemObj.OtherAddressStreet;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding OtherAddress  due to :- " + exception.Message);
                    }
                    #endregion pysical addrress

                    #region email address
                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email1Address))
                        {
                            objContact.ElectronicAddresses.Email1.EmailAddress = p_ContactItemObj.Email1Address;
                            // Email1 values are copied into the default e-mail address too, so the
                            // first address doubles as the default.
                            objContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = p_ContactItemObj.Email1Address;
                        }
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email1AddressType))
                        {
                            objContact.ElectronicAddresses.Email1.AddressType = p_ContactItemObj.Email1AddressType;
                            objContact.ElectronicAddresses.DefaultEmailAddress.AddressType = p_ContactItemObj.Email1AddressType;
                        }
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email1DisplayName))
                        {
                            objContact.ElectronicAddresses.Email1.DisplayName = p_ContactItemObj.Email1DisplayName;
                            objContact.ElectronicAddresses.DefaultEmailAddress.DisplayName = p_ContactItemObj.Email1DisplayName;
                            objContact.ElectronicAddresses.DefaultEmailAddress.OriginalDisplayName = p_ContactItemObj.Email1DisplayName;
                        }
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email2Address))
                            objContact.ElectronicAddresses.Email2.EmailAddress = p_ContactItemObj.Email2Address;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email2AddressType))
                            objContact.ElectronicAddresses.Email2.AddressType = p_ContactItemObj.Email2AddressType;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email2DisplayName))
                            objContact.ElectronicAddresses.Email2.DisplayName = p_ContactItemObj.Email2DisplayName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email3Address))
                            objContact.ElectronicAddresses.Email3.EmailAddress = p_ContactItemObj.Email3Address;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email3AddressType))
                            objContact.ElectronicAddresses.Email3.AddressType = p_ContactItemObj.Email3AddressType;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Email3DisplayName))
                            objContact.ElectronicAddresses.Email3.DisplayName = p_ContactItemObj.Email3DisplayName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessFaxNumber))
                            objContact.ElectronicAddresses.BusinessFax.FaxNumber = p_ContactItemObj.BusinessFaxNumber;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HomeFaxNumber))
                            objContact.ElectronicAddresses.HomeFax.FaxNumber = p_ContactItemObj.HomeFaxNumber;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding adding Email address due to :- " + exception.Message);
                    }
                    #endregion email address

                    #region Personal Info
                    try
                    {
                        if (!string.IsNullOrEmpty(p_ContactItemObj.ContactAccount)) //Account 
                            objContact.PersonalInfo.Account = p_ContactItemObj.ContactAccount;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.IMAddress)) //InstantMessagingAddress
                            objContact.PersonalInfo.InstantMessagingAddress = p_ContactItemObj.IMAddress;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.InternetFreeBusyAddress)) //FreeBusyLocation
                            objContact.PersonalInfo.FreeBusyLocation = p_ContactItemObj.InternetFreeBusyAddress;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.FTPSite)) //FtpSite
                            objContact.PersonalInfo.FtpSite = p_ContactItemObj.FTPSite;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.BusinessHomePage)) //BusinessHomePage 
                            objContact.PersonalInfo.BusinessHomePage = p_ContactItemObj.BusinessHomePage;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.ComputerNetworkName)) //ComputerNetworkName 
                            objContact.PersonalInfo.ComputerNetworkName = p_ContactItemObj.ComputerNetworkName;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.CustomerID)) //CustomerId 
                            objContact.PersonalInfo.CustomerId = p_ContactItemObj.CustomerID;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Gender.ToString()))
                            objContact.PersonalInfo.Gender = (MapiContactGender)p_ContactItemObj.Gender;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.GovernmentIDNumber)) //GovernmentIdNumber 
                            objContact.PersonalInfo.GovernmentIdNumber = p_ContactItemObj.GovernmentIDNumber;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Hobby)) //Hobbies 
                            objContact.PersonalInfo.Hobbies = p_ContactItemObj.Hobby;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.HTMLBody)) //Html 
                            objContact.PersonalInfo.Html = p_ContactItemObj.HTMLBody;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Language))//Language 
                            objContact.PersonalInfo.Language = p_ContactItemObj.Language;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Location)) //Location 
                            objContact.PersonalInfo.Location = p_ContactItemObj.Location;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Body)) //Notes 
                            objContact.PersonalInfo.Notes = p_ContactItemObj.Body;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.OrganizationalIDNumber)) //OrganizationalIdNumber 
                            objContact.PersonalInfo.OrganizationalIdNumber = p_ContactItemObj.OrganizationalIDNumber;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.PersonalHomePage)) //PersonalHomePage 
                            objContact.PersonalInfo.PersonalHomePage = p_ContactItemObj.PersonalHomePage;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.ReferredBy)) //ReferredByName 
                            objContact.PersonalInfo.ReferredByName = p_ContactItemObj.ReferredBy;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Spouse)) //SpouseName 
                            objContact.PersonalInfo.SpouseName = p_ContactItemObj.Spouse;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Birthday.ToString())) //Birthday 
                            objContact.Events.Birthday = p_ContactItemObj.Birthday;
                        if (!string.IsNullOrEmpty(p_ContactItemObj.Anniversary.ToString())) //WeddingAnniversary
                            objContact.Events.WeddingAnniversary = p_ContactItemObj.Anniversary;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding personal imformation due to :- " + exception.Message);
                    }
                    #endregion personaInfo

                    #region imageattach
                    try
                    {
                        if (null != p_ContactItemObj.Attachments)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment attach in p_ContactItemObj.Attachments)
                            {
                                try
                                {
                                    //if attachment is photo then need to set as photo only
                                    if(attach.AttachmentContactPhoto)
                                    {
                                        // The extension comes from the attachment's Extension,
                                        // else from the file name after its last dot. With
                                        // neither, the null extension throws on the first Equals
                                        // and the attachment is skipped without logging.
                                        String sExtension = null;
                                        if (!string.IsNullOrEmpty(attach.Extension))
                                            sExtension = attach.Extension;
                                        else if (!string.IsNullOrEmpty(attach.FileName) && attach.FileName.Contains("."))
                                            sExtension = attach.FileName.Substring(attach.FileName.LastIndexOf('.'));
                                        MapiContactPhoto objContactPhoto = null;
                                        // Matched ignoring case: .JPG and .jpeg give JPEG; .bmp,
                                        // .gif and .wmf give their formats; .tiff gives the PCX
                                        // format value. Any other extension sets no photo.
                                        if (sExtension.Equals(".jpg", StringComparison.OrdinalIgnoreCase) || sExtension.Equals(".jpeg", StringComparison.OrdinalIgnoreCase))
                                            objContactPhoto = new Aspose.Email.Outlook.MapiContactPhoto(attach.AsArray, Aspose.Email.Outlook.MapiContactPhotoImageFormat.JPEG);
                                        else if ( sExtension.Equals(".bmp", StringComparison.OrdinalIgnoreCase))
                                            objContactPhoto = new Aspose.Email.Outlook.MapiContactPhoto(attach.AsArray, Aspose.Email.Outlook.MapiContactPhotoImageFormat.MCPPF_BMP);
                                        else if ( sExtension.Equals(".gif", StringComparison.OrdinalIgnoreCase))
                                            objContactPhoto = new Aspose.Email.Outlook.MapiContactPhoto(attach.AsArray, Aspose.Email.Outlook.MapiContactPhotoImageFormat.GIF);
                                        else if (sExtension.Equals(".tiff", StringComparison.OrdinalIgnoreCase))
                                            objContactPhoto = new Aspose.Email.Outlook.MapiContactPhoto(attach.AsArray, Aspose.Email.Outlook.MapiContactPhotoImageFormat.MCPPF_PCX);
                                        else if ( sExtension.Equals(".wmf", StringComparison.OrdinalIgnoreCase))
                                            objContactPhoto = new Aspose.Email.Outlook.MapiContactPhoto(attach.AsArray, Aspose.Email.Outlook.MapiContactPhotoImageFormat.WMF);
                                        if(null != objContactPhoto)
                                            objContact.Photo = objContactPhoto;
                                    }
                                    else
                                    {
                                        if (null != attach.AsArray)
                                        {
                                            objContact.Attachments.Add(attach.FileName, attach.AsArray);
                                        }
                                        else if (attach.AsArray == null && attach.IsEmbeded)
                                        {
                                            // Embedded items without bytes are converted to a
                                            // temporary .msg, read into the attachment, and the
                                            // temporary file is deleted.
                                            filepath = CreateEmbeddedAttachment(filepath, attach);
                                            string strAttachFileName = System.IO.Path.GetFileName(filepath);
                                            objContact.Attachments.Add(strAttachFileName, System.IO.File.ReadAllBytes(filepath));
                                            System.IO.File.Delete(filepath);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    #endregion imageattach

                    try
                    {
                        // Follow-up options from flag request, creation time, due date and
                        // reminder time are applied by a round trip. The contact is saved to MSG
                        // in memory, read back, given the options, written to
                        // MapiContactWithOptions.msg in the working directory and converted back
                        // to a contact. If any step throws, the contact is added as it stood,
                        // without the options.
                        FollowUpOptions options = new FollowUpOptions(
                                                                       p_ContactItemObj.FlagRequest, p_ContactItemObj.CreationTime,
                                                                       p_ContactItemObj.FlagDueBy, p_ContactItemObj.ReminderTime);
                        options.RecipientsFlagRequest = p_ContactItemObj.FlagRequest;
                        options.RecipientsReminderTime = p_ContactItemObj.ReminderTime;
                        
                        #region categories
                        try
                        {
                            if (!string.IsNullOrEmpty(p_ContactItemObj.Categories))
                            {
                                char[] splitCategories = { ',', ';' };
                                // Split on commas and semicolons, with empty pieces removed and no
                                // trimming.
                                objContact.Categories = p_ContactItemObj.Categories.Split(splitCategories, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        catch (Exception exception)
                        {
                            m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding categories to Contacts :- " + exception.Message);
                        }
                        #endregion

                        MemoryStream msContact = new MemoryStream();
                        objContact.Save(msContact, Aspose.Email.Outlook.ContactSaveFormat.Msg);
                        msContact.Position = 0;
                        MapiMessage message = MapiMessage.FromStream(msContact);
                        FollowUpManager.SetOptions(message, options);
                        message.Save("MapiContactWithOptions.msg");
                        objContact = (MapiContact)message.ToMapiMessageItem();
                    }
                    catch
                    {
                    }
                    try
                    {
                        // Temporary class switch around the add, and failures of either switch are
                        // ignored. A null folder makes the add itself throw, and the method
                        // returns false.
                        desFolder.ChangeContainerClass("IPF.Contact");
                    }
                    catch { }
                    desFolder.AddMapiMessageItem(objContact);
                    try
                    {
                        desFolder.ChangeContainerClass(strContainerClass);
                    }
                    catch { }
                }
                // Removes the working-directory copy written above; on the vCard path it was never
                // written and nothing happens.
                if(File.Exists("MapiContactWithOptions.msg"))
                {
                    File.Delete("MapiContactWithOptions.msg");
                }
                
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "saveContactItemToPST", "Error while adding personal imformation due to :- " + exception.Message);
                return false;
            }
            finally
            {
                objContact = null;
            }
            return true;
        }
        #endregion saveContactItemToPST

        #region saveTaskItemToPST
        /// <summary>
        /// Writes a task. A MapiTask is created with subject, body and dates when both subject and
        /// body are set, else empty. It is then filled group by group with recurrence, importance,
        /// priority, people, recipients, progress, dates, status, body, attachments and categories.
        /// History and ownership are forced to Assigned and Accepted just before the task is added
        /// under a temporary IPF.Task class. Returns false when the add or an earlier uncaught step
        /// throws.
        /// </summary>
        private Boolean saveTaskItemToPST(TaskItem p_objTaskItem, String p_FolderPath, FolderType p_FolderType)
        {
            string filePath = null;
            Aspose.Email.Outlook.Pst.FolderInfo desFolder = null;
            Aspose.Email.Outlook.MapiTask iTask = null;
            String strContainerClass = null;
            try
            {
                desFolder = createAsposeFolder(p_FolderPath, p_FolderType);
                // Saves the folder's current class so it can be restored after the add.
                if (null != desFolder) strContainerClass = desFolder.ContainerClass;    
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error while getiing Task folder from pst file due to :- " + exception.Message, exception);
            }
            
            //Add the Task item to TaskFolder
            if (!string.IsNullOrEmpty(p_objTaskItem.Subject) && !string.IsNullOrEmpty(p_objTaskItem.Body))
                iTask = new Aspose.Email.Outlook.MapiTask(p_objTaskItem.Subject, p_objTaskItem.Body, p_objTaskItem.StartDate, p_objTaskItem.DueDate);
            else
                iTask = new Aspose.Email.Outlook.MapiTask();

            try
            {
                try
                {
                    try
                    {
                        iTask.ActualEffort = p_objTaskItem.ActualWork;
                        iTask.EstimatedEffort = p_objTaskItem.TotalWork;
                        iTask.History = (MapiTaskHistory)p_objTaskItem.TaskHistory;
                        iTask.Mode = (MapiTaskMode)p_objTaskItem.TaskMode;
                        iTask.ReminderFileParameter = p_objTaskItem.ReminderSoundFile;
                        iTask.ReminderSet = p_objTaskItem.ReminderSet;
                        iTask.ReminderTime = p_objTaskItem.ReminderTime;
                        // Only task states 0 to 4 are cast; other values keep the default state.
                        if (p_objTaskItem.TaskState >= 0 && p_objTaskItem.TaskState <= 4) iTask.State = (Aspose.Email.Outlook.MapiTaskState)p_objTaskItem.TaskState;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", exception);
                    }
                    try
                    {
                        MapiCalendarRecurrencePattern objCalendarRecurrencePattern = null;
                        // RecurrenceType 0 is daily, 1 weekly, 2 monthly and 3 none. The daily and
                        // monthly patterns get only calendar, end and pattern types, while weekly
                        // also gets interval, count, end date and week start. Type 3 and unknown
                        // values set Recurrence to null.
                        switch (p_objTaskItem.RecurrenceType)
                        {
                            case 0:
                                objCalendarRecurrencePattern = new Aspose.Email.Outlook.MapiCalendarDailyRecurrencePattern();
                                objCalendarRecurrencePattern.CalendarType = Aspose.Email.Outlook.MapiCalendarRecurrenceCalendarType.Default;
                                objCalendarRecurrencePattern.EndType = GetRecurrenceEndType(p_objTaskItem);
                                objCalendarRecurrencePattern.PatternType = Aspose.Email.Outlook.MapiCalendarRecurrencePatternType.Day;
                                break;
                            case 2:
                                objCalendarRecurrencePattern = new Aspose.Email.Outlook.MapiCalendarMonthlyRecurrencePattern();
                                objCalendarRecurrencePattern.CalendarType = Aspose.Email.Outlook.MapiCalendarRecurrenceCalendarType.Default;
                                objCalendarRecurrencePattern.EndType = GetRecurrenceEndType(p_objTaskItem);
                                objCalendarRecurrencePattern.PatternType = Aspose.Email.Outlook.MapiCalendarRecurrencePatternType.Month;
                                break;
                            case 1:
                                Aspose.Email.Outlook.MapiCalendarWeeklyRecurrencePattern objCalendarWeeklyRecurrencePattern = new Aspose.Email.Outlook.MapiCalendarWeeklyRecurrencePattern();
                                objCalendarWeeklyRecurrencePattern.CalendarType = Aspose.Email.Outlook.MapiCalendarRecurrenceCalendarType.Default;
                                objCalendarWeeklyRecurrencePattern.EndType = GetRecurrenceEndType(p_objTaskItem);
                                objCalendarWeeklyRecurrencePattern.PatternType = MapiCalendarRecurrencePatternType.Week;
                                AssignWeeklyRec_task(p_objTaskItem, ref objCalendarWeeklyRecurrencePattern);
                                objCalendarRecurrencePattern=objCalendarWeeklyRecurrencePattern;
                                break;
                            case 3:
                                break;
                        }
                        iTask.Recurrence =objCalendarRecurrencePattern;
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error While set Recurrence : " + exception);
                    }
                    try
                    {
                        // Importance and priority are written as raw byte arrays from
                        // BitConverter, each in its own try.
                        iTask.SetProperty(new Aspose.Email.Outlook.MapiProperty(Aspose.Email.Outlook.MapiPropertyTag.PR_IMPORTANCE, BitConverter.GetBytes(p_objTaskItem.Importance)));
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", exception);
                    }

                    try
                    {
                        iTask.SetProperty(new Aspose.Email.Outlook.MapiProperty(Aspose.Email.Outlook.MapiPropertyTag.PR_PRIORITY, BitConverter.GetBytes(p_objTaskItem.Priority)));
                    }
                    catch (Exception exception)
                    {
                        m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", exception);
                    }

                    if (!string.IsNullOrEmpty(p_objTaskItem.Owner))
                        iTask.Users.Owner = p_objTaskItem.Owner;
                    // This ownership value from the item is overwritten with Accepted before the
                    // add.
                    iTask.Users.Ownership =(MapiTaskOwnership)p_objTaskItem.Ownership;
                    if (!string.IsNullOrEmpty(p_objTaskItem.SenderEmailAddress))
                        iTask.Users.Assigner.EmailAddress = p_objTaskItem.SenderEmailAddress;
                    if (!string.IsNullOrEmpty(p_objTaskItem.SenderEmailType))
                        iTask.Users.Assigner.AddressType = p_objTaskItem.SenderEmailType;
                    if (!string.IsNullOrEmpty(p_objTaskItem.SenderName))
                        iTask.Users.Assigner.DisplayName = iTask.Users.Assigner.OriginalDisplayName = p_objTaskItem.SenderName;
                    if (!string.IsNullOrEmpty(p_objTaskItem.Delegator))
                        iTask.Users.Delegator = p_objTaskItem.Delegator;
                    if (!string.IsNullOrEmpty(p_objTaskItem.To))
                    {
                        AddTaskRecipeints(p_objTaskItem.To, MapiRecipientType.MAPI_TO, ref iTask);
                    }

                    if (!string.IsNullOrEmpty(p_objTaskItem.CC))
                    {
                        AddTaskRecipeints(p_objTaskItem.CC, MapiRecipientType.MAPI_CC, ref iTask);
                    }

                    if (!string.IsNullOrEmpty(p_objTaskItem.BCC))
                    {
                        AddTaskRecipeints(p_objTaskItem.BCC, MapiRecipientType.MAPI_BCC, ref iTask);
                    }

                    // Percent complete is copied only in the range 1 to 100; zero and out-of-range
                    // values keep the default.
                    if (p_objTaskItem.PercentComplete > 0 && p_objTaskItem.PercentComplete <= 100) iTask.PercentComplete = p_objTaskItem.PercentComplete;

                    if (!string.IsNullOrEmpty(p_objTaskItem.Subject))
                        iTask.Subject = p_objTaskItem.Subject;
                    try
                    {
                        // A start equal to the fixed date parsed here, MinValue or MaxValue counts
                        // as unset and becomes one day before the due date, so a due time of 17:00
                        // gives a start of 17:00 the day before. If the due date is MinValue,
                        // Subtract throws and the start is left as it was.
                        if (p_objTaskItem.StartDate != DateTime.Parse("1/1/4500 12:00:00 AM") && p_objTaskItem.StartDate != DateTime.MinValue && p_objTaskItem.StartDate != DateTime.MaxValue) iTask.StartDate = p_objTaskItem.StartDate;
                        else
                        {
                            TimeSpan TSpan = new TimeSpan(24, 0, 0);
                            iTask.StartDate = (p_objTaskItem.DueDate).Subtract(TSpan);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // The same three values count as an unset due date, and the task keeps its
                        // default in that case.
                        if (p_objTaskItem.DueDate != DateTime.Parse("1/1/4500 12:00:00 AM") && p_objTaskItem.DueDate != DateTime.MaxValue && p_objTaskItem.DueDate != DateTime.MinValue)
                            iTask.DueDate = p_objTaskItem.DueDate;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (p_objTaskItem.DateCompleted != DateTime.Parse("1/1/4500 12:00:00 AM") && p_objTaskItem.DateCompleted != DateTime.MinValue && p_objTaskItem.DateCompleted != DateTime.MaxValue)
                            iTask.DateCompleted = p_objTaskItem.DateCompleted;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // A positive status is copied, and Complete overrides it with
                        // MapiTaskStatus.Complete.
                        if ((int)p_objTaskItem.Status > 0) iTask.Status = p_objTaskItem.Status;
                        if (p_objTaskItem.Complete) iTask.Status = Aspose.Email.Outlook.MapiTaskStatus.Complete;
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        // Bodies are applied in order plain, RTF, HTML, so when an HTML body is
                        // present it is set last.
                        if (!string.IsNullOrEmpty(p_objTaskItem.Body)) iTask.Body = p_objTaskItem.Body;
                        if (!string.IsNullOrEmpty(p_objTaskItem.RTFBody))
                        {
                            iTask.SetBodyContent(p_objTaskItem.RTFBody, BodyContentType.Rtf);
                        }
                        if (!string.IsNullOrEmpty(p_objTaskItem.HTMLBody))
                        {
                            iTask.SetBodyContent(p_objTaskItem.HTMLBody, BodyContentType.Html);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    if (null != p_objTaskItem.Attachments)
                    {
                        foreach (TORTEZA.SysMessagingItems.Attachment attach in p_objTaskItem.Attachments)
                        {
                            try
                            {
                                if (null != attach.AsArray)
                                {
                                    iTask.Attachments.Add(attach.FileName, attach.AsArray);
                                }
                                else if (attach.AsArray == null && attach.IsEmbeded)
                                {
                                    // Embedded items without bytes go through a temporary .msg
                                    // that is read into the attachment and then deleted; any
                                    // failure drops only that attachment.
                                    filePath = CreateEmbeddedAttachment(filePath, attach);
                                    string strAttachFileName = System.IO.Path.GetFileName(filePath);
                                    iTask.Attachments.Add(strAttachFileName, System.IO.File.ReadAllBytes(filePath));
                                    System.IO.File.Delete(filePath);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Erroe while assigning Task property due to :- " + exception.Message + System.Environment.NewLine);
                }
                try
                {
                    if (!string.IsNullOrEmpty(p_objTaskItem.Categories))
                    {
                        char[] splitCategories = { ',', ';' };
                        iTask.Categories = p_objTaskItem.Categories.Split(splitCategories, StringSplitOptions.RemoveEmptyEntries);
                    }
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error while adding categories to Task :- " + exception.Message);
                }
                try
                {
                    // History and ownership are fixed to Assigned and Accepted for every task,
                    // replacing the values copied from the item.
                    iTask.History = MapiTaskHistory.Assigned;
                    iTask.Users.Ownership = MapiTaskOwnership.Accepted;
                    try
                    {
                        desFolder.ChangeContainerClass("IPF.Task");
                    }
                    catch { }
                    desFolder.AddMapiMessageItem(iTask);
                    try
                    {
                        desFolder.ChangeContainerClass(strContainerClass);
                    }
                    catch { }
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Error while adding Task object to task folder due to :- " + exception.Message + System.Environment.NewLine);
                    return false;
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddTaskItem", "Erroe while adding task details due to :- " + exception.Message + System.Environment.NewLine);
                return false;
            }
            return true;
        }
        #endregion saveTaskItemToPST

        #region create embeded attachment
        /// <summary>
        /// Writes an embedded mail to a temporary .msg and returns its path; the incoming path
        /// value is replaced in every branch. The attachment's FileName is sanitised in place,
        /// which changes the attachment object itself. Extension is appended when the name has
        /// none, and .msg when it already has one, so report with Extension .msg gives report.msg
        /// and report.doc gives report.doc.msg. A non-mail embedded item fails the cast and throws
        /// to the caller.
        /// </summary>
        private string CreateEmbeddedAttachment(string p_msgFilePath, TORTEZA.SysMessagingItems.Attachment attach)
        {
            TORTEZA.SysMessagingItems.Mail objEmbeddedMail = (TORTEZA.SysMessagingItems.Mail)attach.EmbeddedMessage;

            foreach (char invalidch in System.IO.Path.GetInvalidFileNameChars())
            {
                attach.FileName = attach.FileName.Replace(invalidch, '_');
            }

            if (string.IsNullOrEmpty(attach.Extension))
            {
                // If m_tempStoragePath is still null, string concatenation treats it as empty and
                // the path starts with the separator.
                p_msgFilePath = m_tempStoragePath + @"\" + attach.FileName; 
            }
            else
            {
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(attach.FileName)))
                {
                    p_msgFilePath = m_tempStoragePath + @"\" + attach.FileName + attach.Extension; 
                }
                else
                    p_msgFilePath = m_tempStoragePath + @"\" + attach.FileName + ".msg"; 
                
            }
            MailManipulator oMailManip = new MailManipulator();
            oMailManip.convertEmailItemToMsg(ref objEmbeddedMail, p_msgFilePath,m_tempStoragePath);
            return p_msgFilePath;
        }
        #endregion

        #region saveJournalItemToPST
        /// <summary>
        /// Writes a journal entry. Fields are copied in one try, so the first failure stops the
        /// rest and is logged. The entry is then added under a temporary IPF.Journal class. Returns
        /// true after the add, and false when the add throws, for example with an unresolved
        /// folder.
        /// </summary>
        private Boolean saveJournalItemToPST(JournalItem JrnlItem, String p_FolderPath, FolderType p_FolderType)
        {
            // Created before the folder lookup, so the fields are still copied when the folder
            // cannot be resolved.
            Aspose.Email.Outlook.MapiJournal objJournal = new Aspose.Email.Outlook.MapiJournal();
            Aspose.Email.Outlook.Pst.FolderInfo desFolder=null;
            string strContainerClass = null;
            string filePath = null;
            // Document status takes the first of posted, printed, routed and saved that is set,
            // else unknown. A non-empty Type overwrites the description taken from
            // TypeDescription, and an RTF body is reduced to plain text through a RichTextBox and
            // replaces the plain body.
            try
            {
                try
                {
                    desFolder = createAsposeFolder(p_FolderPath, p_FolderType);
                    if (null != desFolder) strContainerClass = desFolder.ContainerClass;
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "CreateJournals", " Error while getting journal folder from PST file due to :- " + exception.Message, exception);
                }
                //add journal item to target folder
                try
                {
                    //body property
                    if (!string.IsNullOrEmpty(JrnlItem.Body)) objJournal.Body =JrnlItem.Body;
                    //document status
                    if (JrnlItem.DocPosted) objJournal.DocumentStatus = MapiJournalDocumentStatus.DocumentPosted;
                    else if (JrnlItem.DocPrinted) objJournal.DocumentStatus = MapiJournalDocumentStatus.DocumentPrinted;
                    else if (JrnlItem.DocRouted) objJournal.DocumentStatus = MapiJournalDocumentStatus.DocumentRouted;
                    else if (JrnlItem.DocSaved) objJournal.DocumentStatus = MapiJournalDocumentStatus.DocumentSaved;
                    else objJournal.DocumentStatus = MapiJournalDocumentStatus.UnknownStatus;
                    //description property
                    if (!string.IsNullOrEmpty(JrnlItem.TypeDescription)) objJournal.Description = JrnlItem.TypeDescription;
                    //flags
                    if(null != JrnlItem.Attachments && JrnlItem.Attachments.Count>0)
                        objJournal.Flags = MapiJournalFlags.HasAttachment;
                    else
                        objJournal.Flags = MapiJournalFlags.NoFlags;
                    //Start time
                    if (JrnlItem.Start != DateTime.Parse("1/1/4500 12:00:00 AM")) objJournal.StartTime = JrnlItem.Start;
                    //Endtime
                    if (JrnlItem.End != DateTime.Parse("1/1/4500 12:00:00 AM") && JrnlItem.End != DateTime.MinValue) objJournal.EndTime = JrnlItem.End;
                    else
                    {
                        // With no usable end time, the end is the start plus Duration minutes, so
                        // a 09:00 start with Duration 90 ends at 10:30.
                        objJournal.EndTime = objJournal.StartTime.Add(new TimeSpan(0, JrnlItem.Duration, 0));
                    }
                    //Subject					
                    if (!string.IsNullOrEmpty(JrnlItem.Subject)) objJournal.Subject = JrnlItem.Subject;
                    //Type
                    if (!string.IsNullOrEmpty(JrnlItem.Type)) objJournal.Description = JrnlItem.Type;
                    //Companies                    
                    if (!string.IsNullOrEmpty(JrnlItem.Companies)) objJournal.Companies = JrnlItem.Companies.Split(';');
                    #region categories
                    if (!string.IsNullOrEmpty(JrnlItem.Categories))
                    {
                        char[] splitCategories = { ',', ';' };
                        // Split on commas and semicolons, with empty pieces removed and no
                        // trimming.
                        objJournal.Categories = JrnlItem.Categories.Split(splitCategories, StringSplitOptions.RemoveEmptyEntries);
                    }
                    #endregion
                    //rtf body
                    if (!string.IsNullOrEmpty(JrnlItem.RTFBody)) { RichTextBox ObjRTBody = new RichTextBox(); try { ObjRTBody.Rtf = JrnlItem.RTFBody; objJournal.Body = ObjRTBody.Text; }finally{ if(ObjRTBody != null) ObjRTBody.Dispose(); } }
                    //attachment
                    if (null != JrnlItem.Attachments)
                    {
                        // Attachments follow the same pattern as tasks: bytes are added directly,
                        // and embedded items go through a temporary .msg that is deleted after
                        // reading.
                        foreach (TORTEZA.SysMessagingItems.Attachment attach in JrnlItem.Attachments)
                        {
                            try
                            {
                                if (null != attach.AsArray)
                                {
                                    objJournal.Attachments.Add(attach.FileName, attach.AsArray);
                                }
                                else if (attach.AsArray == null && attach.IsEmbeded)
                                {
                                    filePath = CreateEmbeddedAttachment(filePath, attach);
                                    string strAttachFileName = System.IO.Path.GetFileName(filePath);
                                    objJournal.Attachments.Add(strAttachFileName, System.IO.File.ReadAllBytes(filePath));
                                    System.IO.File.Delete(filePath);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    m_objLogFile.LogError(CLASS_NAME, "CreateJournals", "Error while adding categories to journal :- " + exception.Message);
                }
                try
                {
                    // Temporary class switch around the add; the class read earlier is restored,
                    // and failures of either switch are ignored.
                    desFolder.ChangeContainerClass("IPF.Journal");
                }
                catch { }
                desFolder.AddMapiMessageItem(objJournal);
                try
                {
                    desFolder.ChangeContainerClass(strContainerClass);
                }
                catch { }
                return true;
            }
            catch (Exception exeption)
            {
                m_objLogFile.LogError(CLASS_NAME, "CreateJournals", " Error while adding journals item due to :- " + exeption.Message);
                return false;
            }
            finally
            {
            }
        }
        #endregion saveJournalItemToPST

        #region createAsposeFolder
        /// <summary>
        /// Resolves a backslash path from the root, creating missing levels, and returns the
        /// deepest folder; an empty path returns the root. Each segment is looked up by its raw
        /// name, then by its decoded name, and only when both fail is it created under the decoded
        /// name with the container class of p_FolderType. Every level created here gets that class.
        /// Empty segments are removed, so \A\\B and A\B resolve the same way.
        /// </summary>
        private FolderInfo createAsposeFolder(String p_FolderPath, FolderType p_FolderType)
        {
            string METHOD_NAME = "createAsposeFolder";
            string[] arrNodeNames = null;
            int totalNodeCount = 0;
            FolderInfo objCurrFolder = null;
            FolderInfo objParentFolder = null;
            string containerClass = string.Empty;

            try
            {
                // Contact and Contacts both give IPF.Contact, while Unknown, Root and unlisted
                // types give an empty class.
                switch (p_FolderType)
                {
                    case FolderType.Appointment:
                        containerClass = "IPF.Appointment";
                        break;
                    case FolderType.Contact:
                        containerClass = "IPF.Contact";
                        break;
                    case FolderType.Contacts:
                        containerClass = "IPF.Contact";
                        break;
                    case FolderType.Journal:
                        containerClass = "IPF.Journal";
                        break;
                    case FolderType.Mail:
                        containerClass = "IPF.Mail";
                        break;
                    case FolderType.Unknown:
                        containerClass = @"";
                        break;
                    case FolderType.Note:
                        containerClass = "IPF.StickyNote";
                        break;
                    case FolderType.Task:
                        containerClass = "IPF.Task";
                        break;
                    case FolderType.Root:
                        containerClass = "";
                        break;
                    default:
                        containerClass = @"";
                        break;
                }
                objCurrFolder = m_ObjPersonalStorage.RootFolder;
                if (!string.IsNullOrEmpty(p_FolderPath))
                {
                    arrNodeNames = p_FolderPath.Split(new string[] {"\\"},StringSplitOptions.RemoveEmptyEntries);
                }
                totalNodeCount = (null == arrNodeNames) ? 0 : arrNodeNames.Length;
                if (0 == totalNodeCount)
                {
                    objParentFolder = objCurrFolder;
                }
                else
                {
                    for (int iCounter = 0; iCounter < totalNodeCount; iCounter++)
                    {
                        try
                        {
                            objParentFolder = null;

                            if (objCurrFolder != null)
                            {

                                objParentFolder = objCurrFolder.GetSubFolder(arrNodeNames[iCounter]);
                                if (objParentFolder == null)
                                {
                                    // Decodes %2F, %5C and %25 in that order, so Q1%2FQ2 is looked
                                    // up and created as Q1/Q2.
                                    string decodedFolderName = arrNodeNames[iCounter].Replace(@"%2F", "/").Replace(@"%5C", "\\").Replace(@"%25", "%");
                                    objParentFolder = objCurrFolder.GetSubFolder(decodedFolderName);
                                    if (objParentFolder == null)
                                    {
                                        objParentFolder = objCurrFolder.AddSubFolder(decodedFolderName, containerClass);
                                    }

                                }
                                objCurrFolder = objParentFolder;

                            }
                            else
                            {
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // When a lookup or creation throws, children of the current level are
                            // matched against the raw segment name, ignoring case. Without a
                            // match, objParentFolder stays null for this level while objCurrFolder
                            // stays where it was, so the next segment is searched at the same
                            // level.
                            FolderInfoCollection objSubFolders = objCurrFolder.GetSubFolders();
                            foreach (FolderInfo objFoldInfo in objSubFolders)
                            {
                                try
                                {
                                    if (objFoldInfo.DisplayName.ToLower() == arrNodeNames[iCounter].ToLower())
                                    {
                                        objCurrFolder = objFoldInfo;
                                        objParentFolder = objCurrFolder;
                                        break;
                                    }
                                }
                                catch (Exception iterException)
                                {
                                    m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, " iterating folders:" + iterException);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError(CLASS_NAME, METHOD_NAME, exception);
            }
            return objParentFolder;
        }
        #endregion createAsposeFolder

        #region createDistributionList
        /// <summary>
        /// Builds two sample PSTs, each with a Contacts folder and a fixed name made from the
        /// current time down to the second. The first stores two contacts and a distribution list
        /// whose members point to them by entry id; the second stores a list of plain members
        /// without contacts. Exceptions are swallowed.
        /// </summary>
        public void CreateDistributionList()
        {

            /*
             * In this sample we are going to create MapiContact and MapiDistributionListMember and use it to create MapiDistributionList.           
             */

            try
            {
                #region Sample 1... Using Contacts to create MapiDistributionList

                string strContact_1_Name = "Sample Contact One";
                string strContact_1_Email = "contact.one@mail.example";

                string strContact_2_Name = "Sample Contact Two";
                string strContact_2_Email = "contact.two@mail.example";

                using (Aspose.Email.Outlook.Pst.PersonalStorage objSampleStorage = Aspose.Email.Outlook.Pst.PersonalStorage.Create("C:\\Users\\sampleuser\\Desktop\\EMAIL_11111\\contact_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second + ".pst", Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode))
                {
                    FolderInfo oContactFolder = objSampleStorage.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);

                    // AddMapiMessageItem returns the stored item's entry id as a Base64 string,
                    // which is decoded below into each member's EntryId.
                    String entry1 = oContactFolder.AddMapiMessageItem(new MapiContact(strContact_1_Name, strContact_1_Email));
                    String entry2 = oContactFolder.AddMapiMessageItem(new MapiContact(strContact_2_Name, strContact_2_Email));

                    MapiDistributionListMember DL_Member_1 = new MapiDistributionListMember(strContact_1_Name, strContact_1_Email);
                    DL_Member_1.EntryIdType = MapiDistributionListEntryIdType.ContactId;
                    DL_Member_1.EntryId = Convert.FromBase64String(entry1);

                    MapiDistributionListMember DL_Member_2 = new MapiDistributionListMember(strContact_2_Name, strContact_2_Email);
                    DL_Member_2.EntryIdType = MapiDistributionListEntryIdType.ContactId;
                    DL_Member_2.EntryId = Convert.FromBase64String(entry2);


                    //---Creating dist list
                    MapiDistributionListMemberCollection objDLMembers = new MapiDistributionListMemberCollection { DL_Member_1, DL_Member_2 };

                    MapiDistributionList DL = new MapiDistributionList("Contact list", objDLMembers);
                    oContactFolder.AddMapiMessageItem(DL);

                }


                #endregion


                #region Sample 2... Without using Contacts. Create MapiDistributionList

                using (Aspose.Email.Outlook.Pst.PersonalStorage objSampleStorage = Aspose.Email.Outlook.Pst.PersonalStorage.Create("C:\\Users\\sampleuser\\Desktop\\EMAIL_11111\\contact_" + System.DateTime.Now.Year + "_" + System.DateTime.Now.Month + "_" + System.DateTime.Now.Day + "_" + System.DateTime.Now.Hour + "_" + System.DateTime.Now.Minute + "_" + System.DateTime.Now.Second + ".pst", Aspose.Email.Outlook.Pst.FileFormatVersion.Unicode))
                {
                    // Members here are only name and address pairs, with no stored contacts behind
                    // them.
                    FolderInfo oContactFolder = objSampleStorage.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    MapiDistributionListMemberCollection objDLMembers = new MapiDistributionListMemberCollection();
                    objDLMembers.Add(new MapiDistributionListMember("Sample Member One", "member.one@mail.example"));
                    objDLMembers.Add(new MapiDistributionListMember("Sample Member Two", "member.two@mail.example"));

                    MapiDistributionList DL_2 = new MapiDistributionList("Simple list", objDLMembers);
                    // add dist list item to contact folder
                    oContactFolder.AddMapiMessageItem(DL_2);
                }
                #endregion

            }
            catch (Exception)
            {

            }
        }
        #endregion createDistributionList
    }
}
