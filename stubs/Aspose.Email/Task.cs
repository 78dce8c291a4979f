// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
using System;

namespace Aspose.Email.Outlook
{
    #region Task enums (numbered as the MAPI task properties)
    public enum MapiTaskStatus { NotStarted = 0, InProgress = 1, Complete = 2, Waiting = 3, Deferred = 4 }

    public enum MapiTaskHistory { None = 0, Accepted = 1, Rejected = 2, OtherUpdate = 3, DueDateChanged = 4, Assigned = 5 }

    public enum MapiTaskMode { NotAssigned = 0, Request = 1, RequestAccepted = 2, RequestDeclined = 3, Update = 4, SelfDelegated = 5 }

    public enum MapiTaskState { Undefined = 0, NotAssigned = 1, AssigneesCopy = 2, AssignersCopy = 3, AssignersRejectedCopy = 4 }

    public enum MapiTaskOwnership { NotAssigned = 0, AssignersCopy = 1, Accepted = 2 }
    #endregion Task enums

    #region Task recurrence
    public enum MapiCalendarRecurrenceCalendarType { Default = 0 }

    public enum MapiCalendarRecurrenceEndType { EndAfterDate = 0x2021, EndAfterNOccurrences = 0x2022, NeverEnd = 0x2023 }

    public enum MapiCalendarRecurrencePatternType { Day = 0, Week = 1, Month = 2 }

    public abstract class MapiCalendarRecurrencePattern
    {
        public MapiCalendarRecurrenceCalendarType CalendarType;
        public MapiCalendarRecurrenceEndType EndType;
        public MapiCalendarRecurrencePatternType PatternType;
    }

    public class MapiCalendarDailyRecurrencePattern : MapiCalendarRecurrencePattern
    {
    }

    public class MapiCalendarMonthlyRecurrencePattern : MapiCalendarRecurrencePattern
    {
    }

    public class MapiCalendarWeeklyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public DateTime EndDate;
        public uint OccurrenceCount, Period;
        public DayOfWeek WeekStartDay;
    }
    #endregion Task recurrence

    #region Task
    public class MapiTaskUser
    {
        public string EmailAddress, AddressType, DisplayName, OriginalDisplayName;
    }

    public class MapiTaskUsers
    {
        public string Owner, Delegator;
        public MapiTaskOwnership Ownership;
        public MapiTaskUser Assigner = new MapiTaskUser();
        public MapiRecipientCollection Attendees = new MapiRecipientCollection();
    }

    public class MapiTask : MapiPropertyContainer, IMapiMessageItem
    {
        public string Subject, Body, ReminderFileParameter;
        internal string BodyHtml, BodyRtf;
        public DateTime StartDate, DueDate, DateCompleted, ReminderTime;
        public int ActualEffort, EstimatedEffort, PercentComplete;
        public bool ReminderSet;
        public MapiTaskHistory History;
        public MapiTaskMode Mode;
        public MapiTaskState State;
        public MapiTaskStatus Status;
        public string[] Categories;
        public MapiCalendarRecurrencePattern Recurrence;
        public MapiTaskUsers Users = new MapiTaskUsers();
        public MapiAttachmentCollection Attachments = new MapiAttachmentCollection();

        public MapiTask()
        {
        }

        public MapiTask(string p_strSubject, string p_strBody, DateTime p_dtStart, DateTime p_dtDue)
        {
            Subject = p_strSubject;
            Body = p_strBody;
            StartDate = p_dtStart;
            DueDate = p_dtDue;
        }

        public void SetBodyContent(string p_strContent, BodyContentType p_type)
        {
            SetBody(p_strContent, p_type, ref Body, ref BodyHtml, ref BodyRtf);
        }

        internal static void SetBody(string p_strContent, BodyContentType p_type, ref string p_strBody, ref string p_strHtml, ref string p_strRtf)
        {
            if (p_type == BodyContentType.Html) p_strHtml = p_strContent;
            else if (p_type == BodyContentType.Rtf) p_strRtf = p_strContent;
            else p_strBody = p_strContent;
        }
    }
    #endregion Task
}
