/*
 * Holds the MailItemType enumeration, which gives each kind of mail item an explicit integer code
 * from 0 to 13. Invalid is 0, which is also the enum's default value.
 */
namespace ReaderDXL
{
    internal class Global
    {
        #region ENUM
        public enum MailItemType
        {
            Invalid = 0,
            Contact = 1,
            Appointment = 2,
            DistList = 3,
            Note = 4,
            StickyNote = 5,
            Task = 6,
            MessageManager = 7,
            MicrosoftMigrationStatus = 8,
            RuleOrganizer = 9,
            RuleMessage = 10,
            ExtendedRuleMessage = 11,
            ConfigurationRssRule = 12,
            Journal = 13
        }
        #endregion
    }
}
