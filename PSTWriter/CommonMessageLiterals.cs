namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// PSTMaxFileSizeLimit is 50 × 1024 × 1024 × 1024 = 53687091200 bytes. Main_UI shows it as
    /// 51200 MB.
    /// </summary>
    public class CommonMessageLiterals
    {
        /// <summary>
        /// Default size (bytes) at which the writer continues in a new PST: 50 GB, Outlook's Unicode PST limit
        /// </summary>
        public const long PSTMaxFileSizeLimit = 53687091200;
    }
}
