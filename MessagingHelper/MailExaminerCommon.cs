using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// What a scan raises besides mailbox and folders
    /// </summary>
    public enum ScanType
    {
        /// <summary>Folders only</summary>
        NONE,
        /// <summary>Folders and their items</summary>
        ALL
    }

    /// <summary>
    /// Parameters a reader is created with
    /// </summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
    }

    /// <summary>
    /// Parameters of a reader restored from a saved session
    /// </summary>
    public class DeSerialiseParams
    {
    }

    /// <summary>
    /// Options for one Scan call.
    /// </summary>
    public class ScanParams
    {
        public ScanType m_objScanType;
    }

    /// <summary>
    /// Email filter: when bIsEmailFilter is set, only mails dated from dtFrom to dtTo (both included) are returned
    /// </summary>
    public class ObjectFilterParams
    {
        public bool bIsEmailFilter;
        /// <summary>
        /// These defaults let every date pass, so setting only bIsEmailFilter still admits every
        /// mail.
        /// </summary>
        public DateTime dtFrom = DateTime.MinValue;
        public DateTime dtTo = DateTime.MaxValue;
    }

    /// <summary>
    /// ObjectFilter may be null, which means no filtering.
    /// </summary>
    public class GetParams
    {
        public ObjectFilterParams ObjectFilter;
    }
}
