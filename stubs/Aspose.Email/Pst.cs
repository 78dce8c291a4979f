// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// The personal storage is a plain text file; every change is appended to it at once:
//   STORE<tab>display name
//   FOLDER<tab>id<tab>parent id<tab>container class<tab>name
//   CLASS<tab>folder id<tab>container class
//   ITEM<tab>folder id<tab>entry id<tab>message class, then name=value lines (Store.cs), then END
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Outlook.Pst
{
    /// <summary>
    /// This stub keeps the personal storage as a line-based text file, not Outlook's binary PST
    /// format, so FromFile opens only files it wrote and rejects any other file with
    /// InvalidDataException. Folders are numbered in creation order, and GetContents rereads the
    /// whole file on each call.
    /// </summary>
    public enum FileFormatVersion { Unicode }

    public enum StandardIpmFolder { Inbox, Drafts, Outbox, SentItems, Appointments, Contacts, Tasks, Notes, Journal }

    // An item as read back from the storage file
    public class MessageInfo
    {
        public string MessageClass, EntryId;
        public Dictionary<string, string> Values = new Dictionary<string, string>();
    }

    public class MessageStore
    {
        internal PersonalStorage m_objStorage;
        internal string m_strDisplayName;

        public void ChangeDisplayName(string p_strName)
        {
            m_objStorage.Append("STORE\t" + ItemText.Escape(p_strName) + "\n");
            m_strDisplayName = p_strName;
        }
    }

    public class FolderInfoCollection : List<FolderInfo>
    {
    }

    public class FolderInfo
    {
        internal PersonalStorage m_objStorage;
        internal int m_iId;
        internal List<FolderInfo> m_lstSubFolders = new List<FolderInfo>();
        public string DisplayName { get; internal set; }
        public string ContainerClass { get; internal set; }

        public FolderInfo AddSubFolder(string p_strName)
        {
            return AddSubFolder(p_strName, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string p_strName, string p_strContainerClass)
        {
            if (null != GetSubFolder(p_strName)) throw new InvalidOperationException("The folder \"" + DisplayName + "\" already has a subfolder \"" + p_strName + "\".");
            FolderInfo objFolder = m_objStorage.NewFolder(this, p_strName, p_strContainerClass);
            m_objStorage.Append("FOLDER\t" + objFolder.m_iId + "\t" + m_iId + "\t" + ItemText.Escape(p_strContainerClass) + "\t" + ItemText.Escape(p_strName) + "\n");
            return objFolder;
        }

        public FolderInfo GetSubFolder(string p_strName)
        {
            return m_lstSubFolders.FirstOrDefault(f => string.Equals(f.DisplayName, p_strName, StringComparison.OrdinalIgnoreCase));
        }

        public FolderInfoCollection GetSubFolders()
        {
            FolderInfoCollection lstFolders = new FolderInfoCollection();
            lstFolders.AddRange(m_lstSubFolders);
            return lstFolders;
        }

        public void ChangeContainerClass(string p_strContainerClass)
        {
            m_objStorage.Append("CLASS\t" + m_iId + "\t" + ItemText.Escape(p_strContainerClass) + "\n");
            ContainerClass = p_strContainerClass;
        }

        // A message that holds an Outlook item (e.g. a meeting request) is stored as that item
        public string AddMessage(MapiMessage p_objMessage)
        {
            return m_objStorage.AddItem(this, (object)p_objMessage.ToMapiMessageItem() ?? p_objMessage);
        }

        public string AddMapiMessageItem(IMapiMessageItem p_objItem)
        {
            return m_objStorage.AddItem(this, p_objItem);
        }

        // The folder's items as read back from the storage file
        public List<MessageInfo> GetContents()
        {
            return m_objStorage.Read(m_iId);
        }
    }

    public class PersonalStorage : IDisposable
    {
        const string HEADER = "ASPOSE.EMAIL STAND-IN PERSONAL STORAGE";
        static readonly string[] s_containerClasses = { "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Appointment", "IPF.Contact", "IPF.Task", "IPF.StickyNote", "IPF.Journal" };
        string m_strPath;
        bool m_bDisposed;
        List<FolderInfo> m_lstFolders = new List<FolderInfo>();
        public readonly MessageStore Store;

        PersonalStorage(string p_strPath)
        {
            m_strPath = p_strPath;
            Store = new MessageStore { m_objStorage = this };
        }

        public FolderInfo RootFolder { get { return m_lstFolders[0]; } }

        public static PersonalStorage Create(string p_strPath, FileFormatVersion p_version)
        {
            File.WriteAllText(p_strPath, HEADER + "\t" + p_version + "\nFOLDER\t0\t-1\t\t\n");
            PersonalStorage objStorage = new PersonalStorage(p_strPath);
            objStorage.NewFolder(null, "", "");
            return objStorage;
        }

        public static PersonalStorage FromFile(string p_strPath)
        {
            PersonalStorage objStorage = new PersonalStorage(p_strPath);
            objStorage.Read(-1);
            return objStorage;
        }

        public FolderInfo CreatePredefinedFolder(string p_strName, StandardIpmFolder p_folder)
        {
            return RootFolder.AddSubFolder(p_strName, s_containerClasses[(int)p_folder]);
        }

        public void Dispose()
        {
            // This only sets a flag, so later writes through Append throw. No file handle stays
            // open, because every change goes straight to the file.
            m_bDisposed = true;
        }

        #region File
        internal FolderInfo NewFolder(FolderInfo p_objParent, string p_strName, string p_strContainerClass)
        {
            FolderInfo objFolder = new FolderInfo { m_objStorage = this, m_iId = m_lstFolders.Count, DisplayName = p_strName, ContainerClass = p_strContainerClass };
            m_lstFolders.Add(objFolder);
            if (null != p_objParent) p_objParent.m_lstSubFolders.Add(objFolder);
            return objFolder;
        }

        internal void Append(string p_strText)
        {
            if (m_bDisposed) throw new ObjectDisposedException("PersonalStorage", "The personal storage " + m_strPath + " is closed.");
            File.AppendAllText(m_strPath, p_strText);
        }

        // Entry id: base64 of a new Guid
        internal string AddItem(FolderInfo p_objFolder, object p_objItem)
        {
            string strEntryId = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            StringBuilder sb = new StringBuilder("ITEM\t" + p_objFolder.m_iId + "\t" + strEntryId + "\t" + ItemText.Escape(ItemText.Kind(p_objItem)) + "\n");
            ItemText.Dump(p_objItem, "", sb);
            Append(sb.Append("END\n").ToString());
            return strEntryId;
        }

        // Reads the file: with p_iFolder < 0 rebuilds the store's name and folders, otherwise returns that folder's items
        internal List<MessageInfo> Read(int p_iFolder)
        {
            string[] arrLines = File.ReadAllLines(m_strPath);
            if (arrLines.Length == 0 || !arrLines[0].StartsWith(HEADER)) throw new InvalidDataException(m_strPath + " is not a personal storage file.");
            List<MessageInfo> lstItems = new List<MessageInfo>();
            MessageInfo objItem = null;
            foreach (string strLine in arrLines.Skip(1))
            {
                string[] arrParts = strLine.Split('\t').Select(ItemText.Unescape).ToArray();
                if (null != objItem)
                {
                    int iEq = strLine.IndexOf('=');
                    if (iEq < 0) objItem = null;
                    else objItem.Values[ItemText.Unescape(strLine.Substring(0, iEq))] = ItemText.Unescape(strLine.Substring(iEq + 1));
                }
                else if (arrParts[0] == "ITEM")
                {
                    objItem = new MessageInfo { EntryId = arrParts[2], MessageClass = arrParts[3] };
                    if (int.Parse(arrParts[1]) == p_iFolder) lstItems.Add(objItem);
                }
                else if (p_iFolder >= 0) continue;
                else if (arrParts[0] == "STORE") Store.m_strDisplayName = arrParts[1];
                else if (arrParts[0] == "CLASS") m_lstFolders[int.Parse(arrParts[1])].ContainerClass = arrParts[2];
                else if (arrParts[0] == "FOLDER")
                {
                    int iParent = int.Parse(arrParts[2]);
                    NewFolder(iParent < 0 ? null : m_lstFolders[iParent], arrParts[4], arrParts[3]);
                }
            }
            return lstItems;
        }
        #endregion File
    }
}
