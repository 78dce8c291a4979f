using System;
using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// The filter takes this value but does not read it.
    /// </summary>
    public enum MailItemType { Mail }

    /// <summary>
    /// A folder of the source and the items found in it
    /// </summary>
    public class FolderEntry
    {
        /// <summary>
        /// Path of the folder in the source.
        /// </summary>
        public string folderPath;
        /// <summary>Item unique id -> item file path</summary>
        public Dictionary<string, string> EntryList;
    }

    /// <summary>
    /// Helpers shared by readers that implement item fetching.
    /// </summary>
    public class SysReader2CommanMethods
    {
        /// <summary>
        /// Sets p_bFlag when the item passes the email filter of p_objGetParams: a mail whose date
        /// (SentOn, else ReceivedDateTime) lies in the filter's range
        /// </summary>
        public bool applyFilter(ref bool p_bFlag, GetParams p_objGetParams, GenericMessageItem p_objItem, MailItemType p_objItemType)
        {
            // p_objGetParams must not be null. A null ObjectFilter means no filter and every item
            // passes.
            ObjectFilterParams f_objFilter = p_objGetParams.ObjectFilter;
            Mail f_objMail = p_objItem as Mail;
            p_bFlag = true;
            if (null != f_objFilter && f_objFilter.bIsEmailFilter)
            {
                // With the filter on, any item that is not a Mail is rejected.
                p_bFlag = false;
                if (null != f_objMail)
                {
                    // Example: SentOn unset and ReceivedDateTime 5 March gives 5 March. With both
                    // unset the date is MinValue, which passes only when dtFrom is MinValue.
                    DateTime f_dtDate = f_objMail.SentOn != DateTime.MinValue ? f_objMail.SentOn : f_objMail.ReceivedDateTime;
                    // Both bounds are inclusive.
                    p_bFlag = f_dtDate >= f_objFilter.dtFrom && f_dtDate <= f_objFilter.dtTo;
                }
            }
            // Returned as well as written to p_bFlag, so callers can use either.
            return p_bFlag;
        }
    }
}
