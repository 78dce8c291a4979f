namespace TORTEZA.PSTWriter
{
    public class CommonMessageLiterals
    {
        // Default size (bytes) at which the writer continues in a new PST: 50 GB, Outlook's Unicode PST limit
        public const long PSTMaxFileSizeLimit = 53687091200;
    }
}
