namespace TORTEZA.Writer
{
    /// <summary>
    /// How a writer gets its output file: Create a new one (a free name is picked if it exists), Open an existing one
    /// </summary>
    public enum Mode { Create, Open }
}

namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// Kind of an exported item, as reported in ItemInfo.
    /// </summary>
    public enum ItemType { Mail, Contact, DistList, Appointment, Task, Note, Journal }

    /// <summary>
    /// What a writer reports about one exported item
    /// </summary>
    public class ItemInfo
    {
        public ItemType Type;
        public string Subject;
        public string FolderPath;
        public string ReaderID;
        /// <summary>
        /// Source file of the item (mail file or ICS), when the kind has one.
        /// </summary>
        public string EmlPath;
        public string SavedFilePath;
        public string ExportedEntryID;
        public string MD5;
        public string SHA1;
        /// <summary>
        /// Set to "Fail To Export" by the writer when an item is not saved.
        /// </summary>
        public string ErrorMsg;
    }
}
