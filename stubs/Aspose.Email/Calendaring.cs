// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// Appointments are saved and read as plain iCalendar (VCALENDAR/VEVENT) text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mail.Calendaring;
using Aspose.Email.Outlook;

namespace Aspose.Email.Mail
{
    /// <summary>
    /// Appointments, reminders and recurrence patterns are plain fields that this stub writes to
    /// and reads from iCalendar text with its own code. Load keeps only the first VEVENT and drops
    /// any property that Parse does not list.
    /// </summary>
    public enum AppointmentFlags { None = 0 }

    public enum ReminderAction { PlaySound, DisplayMessage }

    public enum AppointmentSaveFormat { Ics }

    public class AppointmentReminder
    {
        public ReminderAction Action;
    }

    public class AppointmentReminderCollection : List<AppointmentReminder>
    {
    }

    public class Appointment
    {
        #region Fields
        internal string Location, Description, m_strUid = Guid.NewGuid().ToString(), m_strRule;
        internal DateTime StartDate, EndDate;
        internal MailAddress Organizer;
        internal MailAddressCollection Attendees;
        public string Summary, StartTimeZone;
        public AppointmentFlags Flags;
        public MailAddressCollection OptionalAttendees = new MailAddressCollection();
        public RecurrencePattern RecurrencePattern;
        public AppointmentReminderCollection Reminders = new AppointmentReminderCollection();
        #endregion Fields

        public Appointment(string p_strLocation, string p_strSummary, string p_strDescription, DateTime p_dtStart, DateTime p_dtEnd, MailAddress p_objOrganizer, MailAddressCollection p_lstAttendees)
        {
            Location = p_strLocation;
            Summary = p_strSummary;
            Description = p_strDescription;
            StartDate = p_dtStart;
            EndDate = p_dtEnd;
            Organizer = p_objOrganizer;
            Attendees = p_lstAttendees ?? new MailAddressCollection();
        }

        public void Save(string p_strPath, AppointmentSaveFormat p_format)
        {
            // p_format is ignored and the text is always iCalendar with METHOD:PUBLISH, whereas
            // Aspose.Email's AppointmentSaveFormat also offers Msg.
            File.WriteAllText(p_strPath, ToIcs("PUBLISH"));
        }

        public static Appointment Load(string p_strPath)
        {
            return Parse(File.ReadAllText(p_strPath));
        }

        // The meeting request as a text/calendar view for MailMessage.AddAlternateView
        public AlternateView RequestApointment()
        {
            return AlternateView.CreateAlternateViewFromString(ToIcs("REQUEST"), null, "text/calendar");
        }

        #region iCalendar
        internal string ToIcs(string p_strMethod)
        {
            StringBuilder sb = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\nMETHOD:" + p_strMethod + "\r\nBEGIN:VEVENT\r\n");
            Action<string, string> add = (name, value) => { if (!string.IsNullOrEmpty(value)) sb.Append(name).Append(':').Append(value).Append("\r\n"); };
            add("UID", m_strUid);
            add("DTSTART" + (string.IsNullOrEmpty(StartTimeZone) ? "" : ";TZID=\"" + StartTimeZone + "\""), IcsDate(StartDate));
            add("DTEND", IcsDate(EndDate));
            add("SUMMARY", ItemText.TextEscape(Summary));
            add("LOCATION", ItemText.TextEscape(Location));
            add("DESCRIPTION", ItemText.TextEscape(Description));
            if (null != Organizer) add("ORGANIZER" + Cn(Organizer), "mailto:" + Organizer.Address);
            foreach (MailAddress objAttendee in Attendees) add("ATTENDEE;ROLE=REQ-PARTICIPANT" + Cn(objAttendee), "mailto:" + objAttendee.Address);
            foreach (MailAddress objAttendee in OptionalAttendees) add("ATTENDEE;ROLE=OPT-PARTICIPANT" + Cn(objAttendee), "mailto:" + objAttendee.Address);
            add("RRULE", null != RecurrencePattern ? RecurrencePattern.ToRule() : m_strRule);
            foreach (AppointmentReminder objReminder in Reminders)
                sb.Append("BEGIN:VALARM\r\nACTION:" + (objReminder.Action == ReminderAction.PlaySound ? "AUDIO" : "DISPLAY") + "\r\nEND:VALARM\r\n");
            return sb.Append("END:VEVENT\r\nEND:VCALENDAR\r\n").ToString();
        }

        static string Cn(MailAddress p_objAddress)
        {
            return string.IsNullOrEmpty(p_objAddress.DisplayName) ? "" : ";CN=\"" + p_objAddress.DisplayName + "\"";
        }

        internal static string IcsDate(DateTime p_dt)
        {
            return p_dt.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture) + (p_dt.Kind == DateTimeKind.Utc ? "Z" : "");
        }

        // Reads the first VEVENT of an iCalendar text
        internal static Appointment Parse(string p_strIcs)
        {
            Appointment objAppointment = new Appointment(null, null, null, DateTime.MinValue, DateTime.MinValue, null, null);
            bool bInEvent = false, bInAlarm = false;
            foreach (string strLine in ItemText.Unfold(p_strIcs))
            {
                int iColon = ValueStart(strLine);
                if (iColon < 0) continue;
                string[] arrHead = strLine.Substring(0, iColon).Split(';');
                string strName = arrHead[0].ToUpperInvariant(), strValue = strLine.Substring(iColon + 1);
                Func<string, string> param = key => arrHead.Skip(1).Where(p => p.StartsWith(key + "=", StringComparison.OrdinalIgnoreCase)).Select(p => p.Substring(key.Length + 1).Trim('"')).FirstOrDefault();
                if (strName == "BEGIN") { bInEvent |= strValue == "VEVENT"; bInAlarm = strValue == "VALARM"; continue; }
                if (strName == "END" && strValue == "VEVENT") break;
                if (strName == "END") { bInAlarm = false; continue; }
                if (!bInEvent) continue;
                string strText = string.Join(";", ItemText.TextSplit(strValue));
                switch (bInAlarm ? "ALARM-" + strName : strName)
                {
                    case "ALARM-ACTION": objAppointment.Reminders.Add(new AppointmentReminder { Action = strValue.ToUpperInvariant() == "AUDIO" ? ReminderAction.PlaySound : ReminderAction.DisplayMessage }); break;
                    case "UID": objAppointment.m_strUid = strValue; break;
                    case "DTSTART": objAppointment.StartDate = ParseDate(strValue); objAppointment.StartTimeZone = param("TZID"); break;
                    case "DTEND": objAppointment.EndDate = ParseDate(strValue); break;
                    case "SUMMARY": objAppointment.Summary = strText; break;
                    case "LOCATION": objAppointment.Location = strText; break;
                    case "DESCRIPTION": objAppointment.Description = strText; break;
                    case "ORGANIZER": objAppointment.Organizer = Address(strValue, param("CN")); break;
                    case "ATTENDEE": (param("ROLE") == "OPT-PARTICIPANT" ? objAppointment.OptionalAttendees : objAppointment.Attendees).Add(Address(strValue, param("CN"))); break;
                    case "RRULE": objAppointment.m_strRule = strValue; break;
                }
            }
            return objAppointment;
        }

        // Index of the ':' that ends the name and parameters (quoted parameter values may hold ':')
        static int ValueStart(string p_strLine)
        {
            bool bQuoted = false;
            for (int i = 0; i < p_strLine.Length; i++)
            {
                if (p_strLine[i] == '"') bQuoted = !bQuoted;
                else if (p_strLine[i] == ':' && !bQuoted) return i;
            }
            return -1;
        }

        static DateTime ParseDate(string p_strValue)
        {
            bool bUtc = p_strValue.EndsWith("Z");
            return DateTime.ParseExact(p_strValue.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                bUtc ? DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal : DateTimeStyles.None);
        }

        static MailAddress Address(string p_strValue, string p_strName)
        {
            return new MailAddress(p_strValue.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? p_strValue.Substring(7) : p_strValue, p_strName);
        }
        #endregion iCalendar

        // The appointment as an Outlook calendar item: attendees as MAPI_TO, optional attendees as MAPI_CC
        internal MapiCalendar ToMapiCalendar()
        {
            MapiRecipientCollection lstRecipients = new MapiRecipientCollection();
            foreach (MailAddress objAttendee in Attendees) lstRecipients.Add(objAttendee.Address, objAttendee.DisplayName, MapiRecipientType.MAPI_TO);
            foreach (MailAddress objAttendee in OptionalAttendees) lstRecipients.Add(objAttendee.Address, objAttendee.DisplayName, MapiRecipientType.MAPI_CC);
            MapiCalendar objCalendar = new MapiCalendar(Location, Summary, Description, StartDate, EndDate, null == Organizer ? null : Organizer.Address, lstRecipients);
            objCalendar.Recurrence = null != RecurrencePattern ? RecurrencePattern.ToRule() : m_strRule;
            objCalendar.StartTimeZone = StartTimeZone;
            objCalendar.ReminderSet = Reminders.Count > 0;
            if (objCalendar.ReminderSet) objCalendar.ReminderActions = string.Join("; ", Reminders.Select(r => r.Action));
            return objCalendar;
        }
    }
}

namespace Aspose.Email.Mail.Calendaring
{
    public enum CalendarDay { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    public enum CalendarMonth { January = 1, February, March, April, May, June, July, August, September, October, November, December }

    public enum DayPosition { First = 1, Second = 2, Third = 3, Fourth = 4, Fifth = 5, Last = -1 }

    // Base of the four patterns; each writes itself as an iCalendar RRULE value
    public abstract class RecurrencePattern
    {
        public DateTime EndDate;
        public int Interval, Occurs;

        internal abstract string ToRule();

        internal string Rule(string p_strFrequency)
        {
            return "FREQ=" + p_strFrequency + (Interval > 0 ? ";INTERVAL=" + Interval : "") + (Occurs > 0 ? ";COUNT=" + Occurs : "")
                + (EndDate != DateTime.MinValue && EndDate != DateTime.MaxValue ? ";UNTIL=" + Appointment.IcsDate(EndDate) : "");
        }

        // Two-letter iCalendar day (MO, TU, ...); a number outside the enum stays a number
        internal static string Day(object p_objDay)
        {
            string strDay = p_objDay.ToString().ToUpperInvariant();
            return strDay.Length > 2 ? strDay.Substring(0, 2) : strDay;
        }
    }

    public class YearlyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay StartDay;
        public CalendarMonth StartMonth;
        public int StartOffset;
        public DayPosition StartPosition;
        public DayOfWeek WeekStart;

        internal override string ToRule()
        {
            return Rule("YEARLY") + ";BYMONTH=" + (int)StartMonth + ";BYDAY=" + (int)StartPosition + Day(StartDay) + (StartOffset > 0 ? ";BYMONTHDAY=" + StartOffset : "") + ";WKST=" + Day(WeekStart);
        }
    }

    public class MonthlyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay StartDay, WeekStart;
        public int StartOffset;
        public DayPosition StartPosition;

        internal override string ToRule()
        {
            return Rule("MONTHLY") + ";BYDAY=" + (int)StartPosition + Day(StartDay) + (StartOffset > 0 ? ";BYMONTHDAY=" + StartOffset : "") + ";WKST=" + Day(WeekStart);
        }
    }

    public class WeeklyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay[] StartDays;
        public CalendarDay WeekStart;

        public WeeklyRecurrencePattern(DateTime p_dtEnd, int p_iInterval)
        {
            EndDate = p_dtEnd;
            Interval = p_iInterval;
        }

        internal override string ToRule()
        {
            return Rule("WEEKLY") + (null != StartDays ? ";BYDAY=" + string.Join(",", StartDays.Select(d => Day(d))) : "") + ";WKST=" + Day(WeekStart);
        }
    }

    public class DailyRecurrencePattern : RecurrencePattern
    {
        public CalendarDay WeekStart;

        public DailyRecurrencePattern(DateTime p_dtEnd, int p_iInterval)
        {
            EndDate = p_dtEnd;
            Interval = p_iInterval;
        }

        internal override string ToRule()
        {
            return Rule("DAILY") + ";WKST=" + Day(WeekStart);
        }
    }
}
