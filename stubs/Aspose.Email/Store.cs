// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// The plain text form in which the stand-in keeps its items: a kind line, then one "name=value" line per value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Aspose.Email.Outlook
{
    internal static class ItemText
    {
        #region Kinds
        const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Type[] s_types = { typeof(MapiNote), typeof(MapiContact), typeof(MapiCalendar), typeof(MapiTask), typeof(MapiJournal), typeof(MapiDistributionList) };
        static readonly string[] s_kinds = { "IPM.StickyNote", "IPM.Contact", "IPM.Appointment", "IPM.Task", "IPM.Activity", "IPM.DistList" };

        internal static string Kind(object p_objItem)
        {
            MapiMessage objMessage = p_objItem as MapiMessage;
            return null != objMessage ? objMessage.MessageClass : s_kinds[Array.IndexOf(s_types, p_objItem.GetType())];
        }
        #endregion Kinds

        #region Escaping
        internal static string Escape(string p_strText)
        {
            return (p_strText ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        internal static string Unescape(string p_strText)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < p_strText.Length; i++)
            {
                char c = p_strText[i];
                if (c == '\\' && i + 1 < p_strText.Length)
                {
                    c = p_strText[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 't' ? '\t' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        // iCalendar / vCard text values: \\ \; \, \n
        internal static string TextEscape(string p_strText)
        {
            return (p_strText ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");
        }

        // Splits an iCalendar / vCard value on its unescaped ';' and unescapes the parts
        internal static List<string> TextSplit(string p_strValue)
        {
            List<string> lstParts = new List<string>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < p_strValue.Length; i++)
            {
                char c = p_strValue[i];
                if (c == '\\' && i + 1 < p_strValue.Length) { c = p_strValue[++i]; sb.Append(c == 'n' || c == 'N' ? '\n' : c); }
                else if (c == ';') { lstParts.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            lstParts.Add(sb.ToString());
            return lstParts;
        }

        // Content lines of an iCalendar / vCard text, folded lines joined
        internal static List<string> Unfold(string p_strText)
        {
            List<string> lstLines = new List<string>();
            foreach (string strLine in p_strText.Replace("\r\n", "\n").Split('\n'))
            {
                if ((strLine.StartsWith(" ") || strLine.StartsWith("\t")) && lstLines.Count > 0) lstLines[lstLines.Count - 1] += strLine.Substring(1);
                else if (strLine.Length > 0) lstLines.Add(strLine);
            }
            return lstLines;
        }
        #endregion Escaping

        #region Values
        static bool IsValue(Type p_type)
        {
            return p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string) || p_type == typeof(DateTime) || p_type == typeof(byte[]) || p_type == typeof(string[]);
        }

        internal static string Format(object p_objValue)
        {
            if (p_objValue is byte[]) return Convert.ToBase64String((byte[])p_objValue);
            if (p_objValue is string[]) return string.Join("; ", (string[])p_objValue);
            if (p_objValue is DateTime) return ((DateTime)p_objValue).ToString("s", CultureInfo.InvariantCulture);
            return Convert.ToString(p_objValue, CultureInfo.InvariantCulture);
        }

        static object Parse(string p_strText, Type p_type)
        {
            if (p_type == typeof(string)) return p_strText;
            if (p_type == typeof(byte[])) return Convert.FromBase64String(p_strText);
            if (p_type == typeof(string[])) return p_strText.Split(new[] { "; " }, StringSplitOptions.None);
            if (p_type == typeof(DateTime)) return p_strText.Length == 8 ? DateTime.ParseExact(p_strText, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.Parse(p_strText, CultureInfo.InvariantCulture);
            if (p_type.IsEnum) return Enum.Parse(p_type, p_strText);
            return Convert.ChangeType(p_strText, p_type, CultureInfo.InvariantCulture);
        }

        static string FieldName(FieldInfo p_field)
        {
            // auto-properties keep their value in "<Name>k__BackingField"
            return p_field.Name.StartsWith("<") ? p_field.Name.Substring(1, p_field.Name.IndexOf('>') - 1) : p_field.Name;
        }

        static FieldInfo Field(Type p_type, string p_strName)
        {
            return p_type.GetField(p_strName, FIELDS) ?? p_type.GetField("<" + p_strName + ">k__BackingField", FIELDS);
        }
        #endregion Values

        #region Dump
        // Writes the item's fields as name=value lines; "m_" fields are the object's own machinery and stay out
        internal static void Dump(object p_objItem, string p_strPrefix, StringBuilder p_sb)
        {
            foreach (FieldInfo field in p_objItem.GetType().GetFields(FIELDS))
            {
                string strName = FieldName(field);
                object objValue = field.GetValue(p_objItem);
                if (strName.StartsWith("m_") || null == objValue) continue;
                string strKey = p_strPrefix + strName;
                if (IsValue(objValue.GetType())) Line(p_sb, strKey, Format(objValue));
                else if (objValue is Dictionary<string, string>)
                {
                    foreach (KeyValuePair<string, string> kv in (Dictionary<string, string>)objValue) Line(p_sb, strKey + "." + kv.Key, kv.Value);
                }
                else if (objValue is MapiRecipientCollection)
                {
                    foreach (IGrouping<MapiRecipientType, MapiRecipient> group in ((MapiRecipientCollection)objValue).GroupBy(r => r.RecipientType))
                        Line(p_sb, strKey + "." + group.Key.ToString().Replace("MAPI_", ""), string.Join("; ", group));
                }
                else if (objValue is IList)
                {
                    int i = 0;
                    foreach (object objElement in (IList)objValue) Dump(objElement, strKey + "[" + i++ + "].", p_sb);
                }
                else
                {
                    if (objValue.GetType() != field.FieldType) Line(p_sb, strKey, objValue.GetType().Name);
                    Dump(objValue, strKey + ".", p_sb);
                }
            }
        }

        static void Line(StringBuilder p_sb, string p_strKey, string p_strValue)
        {
            p_sb.Append(Escape(p_strKey)).Append('=').Append(Escape(p_strValue)).Append('\n');
        }

        // The stand-in's own message file form
        internal static string ToText(object p_objItem)
        {
            StringBuilder sb = new StringBuilder("MAPI\t" + Escape(Kind(p_objItem)) + "\n");
            Dump(p_objItem, "", sb);
            return sb.ToString();
        }
        #endregion Dump

        #region Load
        internal static object FromText(string p_strText)
        {
            string[] arrLines = p_strText.Split('\n');
            if (!arrLines[0].StartsWith("MAPI\t")) throw new FormatException("The data is not a message saved by this library.");
            string strKind = Unescape(arrLines[0].Substring(5));
            int iKind = Array.IndexOf(s_kinds, strKind);
            object objItem = Activator.CreateInstance(iKind < 0 ? typeof(MapiMessage) : s_types[iKind], true);
            foreach (string strLine in arrLines.Skip(1))
            {
                int iEq = strLine.IndexOf('=');
                if (iEq > 0) Set(objItem, Unescape(strLine.Substring(0, iEq)), Unescape(strLine.Substring(iEq + 1)));
            }
            return objItem;
        }

        // Sets the value at a dotted field path ("NameInfo.GivenName", "Attachments[0].Name", "Recipients.TO")
        internal static void Set(object p_objItem, string p_strPath, string p_strText)
        {
            int iDot = p_strPath.IndexOf('.');
            string strHead = iDot < 0 ? p_strPath : p_strPath.Substring(0, iDot);
            string strRest = iDot < 0 ? null : p_strPath.Substring(iDot + 1);
            int iIndex = -1, iBracket = strHead.IndexOf('[');
            if (iBracket >= 0)
            {
                iIndex = int.Parse(strHead.Substring(iBracket + 1, strHead.Length - iBracket - 2));
                strHead = strHead.Substring(0, iBracket);
            }
            FieldInfo field = Field(p_objItem.GetType(), strHead);
            object objValue = field.GetValue(p_objItem);
            if (objValue is Dictionary<string, string>) ((Dictionary<string, string>)objValue)[strRest] = p_strText;
            else if (objValue is MapiRecipientCollection)
            {
                MapiRecipientType type = (MapiRecipientType)Enum.Parse(typeof(MapiRecipientType), strRest == "Unknown" ? strRest : "MAPI_" + strRest);
                foreach (string strRecipient in p_strText.Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries))
                {
                    MailAddressText objAddress = new MailAddressText(strRecipient);
                    ((MapiRecipientCollection)objValue).Add(objAddress.Address, objAddress.DisplayName, type);
                }
            }
            else if (iIndex >= 0)
            {
                IList lstValues = (IList)objValue;
                Type elementType = field.FieldType.BaseType.GetGenericArguments()[0];
                while (lstValues.Count <= iIndex) lstValues.Add(Activator.CreateInstance(elementType, true));
                Set(lstValues[iIndex], strRest, p_strText);
            }
            else if (null == strRest)
            {
                field.SetValue(p_objItem, IsValue(field.FieldType) ? Parse(p_strText, field.FieldType)
                    : Activator.CreateInstance(field.FieldType.Assembly.GetTypes().First(t => t.Name == p_strText), true));
            }
            else
            {
                if (null == objValue)
                {
                    objValue = Activator.CreateInstance(field.FieldType, true);
                    field.SetValue(p_objItem, objValue);
                }
                Set(objValue, strRest, p_strText);
            }
        }

        // Reads the value at a dotted field path; null when a step is missing
        internal static object Get(object p_objItem, string p_strPath)
        {
            foreach (string strName in p_strPath.Split('.'))
            {
                FieldInfo field = null == p_objItem ? null : Field(p_objItem.GetType(), strName);
                p_objItem = null == field ? null : field.GetValue(p_objItem);
            }
            return p_objItem;
        }
        #endregion Load
    }

    // "Display Name <address>" or "address"
    internal class MailAddressText
    {
        internal string Address, DisplayName = "";
        internal MailAddressText(string p_strText)
        {
            string strText = p_strText.Trim();
            int iLt = strText.LastIndexOf('<');
            if (iLt >= 0 && strText.EndsWith(">"))
            {
                DisplayName = strText.Substring(0, iLt).Trim().Trim('"');
                strText = strText.Substring(iLt + 1, strText.Length - iLt - 2).Trim();
            }
            Address = strText;
        }
    }
}
