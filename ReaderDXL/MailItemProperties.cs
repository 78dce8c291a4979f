/*
 * Holds the data of one mail item as plain fields: the sender, several variants of the To, Cc and
 * Bcc recipient lists, the subject, a set of dates kept as strings, the body text, a body file
 * path, an EML path, an attachment list and a MailManipulator. The constructor sets every string
 * to empty except Body_file, which stays null. It also leaves the attachment list null, so code
 * that adds attachments has to create the list first.
 */
using TORTEZA.MessagingHelper;
using System.Collections;

namespace ReaderDXL
{
    internal class MailItemProperties
    {
        #region Local Variables
        internal string p_from, p_InetSendTo, p_SendTo, p_AltSendTo, p_EnterSendTo;
        internal string p_CopyTo, p_InetCopyTo, p_AltCopyTo, p_EnterCopyTo;
        internal string p_InetBlindCopyTo, p_BlindCopyTo, p_EnterBlindCopyTo;
        internal string p_subject;
        internal string p_deliverDate, p_postedDate, p_forwardedDate, p_originalModTime, p_RevisionsDate;


        internal string p_DisplayDate;
        internal string bodyContent = "", currBodyContent = "";
        internal string Body_file = null;
        internal string f_strEmlPath;
        internal ArrayList objListOfAttachment = null;
        internal MailManipulator m_mailManipulatorObj;

        #endregion Local Variables
        
        #region Constructor
        public MailItemProperties()
        {
            p_from = "";
            p_InetSendTo = "";
            p_SendTo = "";
            p_AltSendTo = "";
            p_EnterSendTo = "";
            p_CopyTo = "";
            p_InetCopyTo = "";
            p_AltCopyTo = "";
            p_EnterCopyTo = "";
            p_InetBlindCopyTo = "";
            p_BlindCopyTo = "";
            p_EnterBlindCopyTo = "";
            p_subject = "";
            p_deliverDate = "";
            p_postedDate = "";
            p_forwardedDate = "";
            p_originalModTime = "";
            p_RevisionsDate = "";
            p_DisplayDate = "";
            bodyContent = "";
            currBodyContent = "";
            Body_file = null;
            f_strEmlPath = "";
            objListOfAttachment = null;
            // Each instance gets its own MailManipulator at construction, so this field is
            // non-null as soon as the constructor returns.
            this.m_mailManipulatorObj = new MailManipulator();
        }
        #endregion Constructor
	}
}
