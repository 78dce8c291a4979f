// Stand-in for Aspose.Email (not served: it needs a paid licence). Written only from how ASPOSEWriter.cs calls it.
// Contacts are written and read as vCard text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Aspose.Email.Outlook
{
    #region Contact parts
    public enum MapiContactGender { Unspecified = 0, Female = 1, Male = 2 }

    public enum MapiContactPhotoImageFormat { JPEG, GIF, WMF, MCPPF_BMP, MCPPF_PCX }

    public enum ContactSaveFormat { VCard, Msg }

    public class MapiContactNamePropertySet
    {
        public string DisplayName, DisplayNamePrefix, GivenName, MiddleName, Surname, Generation, Initials, Nickname, FileUnder;
        public uint FileUnderID;
    }

    public class ContactPersonalInfo
    {
        public string Account, BusinessHomePage, ComputerNetworkName, CustomerId, FreeBusyLocation, FtpSite, GovernmentIdNumber, Hobbies, Html,
            InstantMessagingAddress, Language, Location, Notes, OrganizationalIdNumber, PersonalHomePage, ReferredByName, SpouseName;
        public MapiContactGender Gender;
    }

    public class ContactProfessionalInfo
    {
        public string Assistant, CompanyName, DepartmentName, ManagerName, OfficeLocation, Profession, Title;
    }

    public class ContactTelephones
    {
        public string AssistantTelephoneNumber, BusinessTelephoneNumber, Business2TelephoneNumber, CallbackTelephoneNumber, CarTelephoneNumber,
            CompanyMainTelephoneNumber, HomeTelephoneNumber, Home2TelephoneNumber, IsdnNumber, MobileTelephoneNumber, OtherTelephoneNumber,
            PagerTelephoneNumber, PrimaryTelephoneNumber, RadioTelephoneNumber, TelexNumber, TtyTddPhoneNumber;
    }

    public class ContactPhysicalAddress
    {
        public string Address, City, Country, CountryCode, PostalCode, PostOfficeBox, StateOrProvince, Street;
    }

    public class ContactPhysicalAddresses
    {
        public ContactPhysicalAddress HomeAddress = new ContactPhysicalAddress(), WorkAddress = new ContactPhysicalAddress(), OtherAddress = new ContactPhysicalAddress();
    }

    public class ContactEmailAddress
    {
        public string EmailAddress, AddressType, DisplayName, OriginalDisplayName;
    }

    public class ContactFax
    {
        public string FaxNumber;
    }

    public class ContactElectronicAddresses
    {
        public ContactEmailAddress Email1 = new ContactEmailAddress(), Email2 = new ContactEmailAddress(), Email3 = new ContactEmailAddress(), DefaultEmailAddress = new ContactEmailAddress();
        public ContactFax BusinessFax = new ContactFax(), HomeFax = new ContactFax();
    }

    public class ContactEvents
    {
        public DateTime Birthday, WeddingAnniversary;
    }

    public class MapiContactPhoto
    {
        internal byte[] Data;
        internal MapiContactPhotoImageFormat Format;

        MapiContactPhoto()
        {
        }

        public MapiContactPhoto(byte[] p_arrData, MapiContactPhotoImageFormat p_format)
        {
            Data = p_arrData;
            Format = p_format;
        }
    }
    #endregion Contact parts

    public class MapiContact : IMapiMessageItem
    {
        #region Fields
        public MapiContactNamePropertySet NameInfo = new MapiContactNamePropertySet();
        public ContactPersonalInfo PersonalInfo = new ContactPersonalInfo();
        public ContactProfessionalInfo ProfessionalInfo = new ContactProfessionalInfo();
        public ContactTelephones Telephones = new ContactTelephones();
        public ContactPhysicalAddresses PhysicalAddresses = new ContactPhysicalAddresses();
        public ContactElectronicAddresses ElectronicAddresses = new ContactElectronicAddresses();
        public ContactEvents Events = new ContactEvents();
        public MapiContactPhoto Photo;
        public string[] Categories;
        public MapiAttachmentCollection Attachments = new MapiAttachmentCollection();
        internal FollowUpOptions FollowUp;
        #endregion Fields

        public MapiContact()
        {
        }

        public MapiContact(string p_strDisplayName, string p_strEmailAddress)
        {
            NameInfo.DisplayName = p_strDisplayName;
            ElectronicAddresses.Email1.EmailAddress = p_strEmailAddress;
        }

        #region vCard
        // vCard property, TYPE values that select it, and the contact fields its ';'-separated parts go to (first free match wins)
        static readonly string[][] s_vCardMap =
        {
            new[] { "N", "", "NameInfo.Surname;NameInfo.GivenName;NameInfo.MiddleName;NameInfo.DisplayNamePrefix;NameInfo.Generation" },
            new[] { "FN", "", "NameInfo.DisplayName" },
            new[] { "NICKNAME", "", "NameInfo.Nickname" },
            new[] { "ORG", "", "ProfessionalInfo.CompanyName;ProfessionalInfo.DepartmentName" },
            new[] { "TITLE", "", "ProfessionalInfo.Title" },
            new[] { "ROLE", "", "ProfessionalInfo.Profession" },
            new[] { "EMAIL", "", "ElectronicAddresses.Email1.EmailAddress" },
            new[] { "EMAIL", "", "ElectronicAddresses.Email2.EmailAddress" },
            new[] { "EMAIL", "", "ElectronicAddresses.Email3.EmailAddress" },
            new[] { "TEL", "WORK,FAX", "ElectronicAddresses.BusinessFax.FaxNumber" },
            new[] { "TEL", "HOME,FAX", "ElectronicAddresses.HomeFax.FaxNumber" },
            new[] { "TEL", "CELL", "Telephones.MobileTelephoneNumber" },
            new[] { "TEL", "PAGER", "Telephones.PagerTelephoneNumber" },
            new[] { "TEL", "CAR", "Telephones.CarTelephoneNumber" },
            new[] { "TEL", "ISDN", "Telephones.IsdnNumber" },
            new[] { "TEL", "TEXTPHONE", "Telephones.TtyTddPhoneNumber" },
            new[] { "TEL", "X-ASSISTANT", "Telephones.AssistantTelephoneNumber" },
            new[] { "TEL", "X-CALLBACK", "Telephones.CallbackTelephoneNumber" },
            new[] { "TEL", "X-RADIO", "Telephones.RadioTelephoneNumber" },
            new[] { "TEL", "X-TELEX", "Telephones.TelexNumber" },
            new[] { "TEL", "WORK,X-COMPANY", "Telephones.CompanyMainTelephoneNumber" },
            new[] { "TEL", "WORK", "Telephones.BusinessTelephoneNumber" },
            new[] { "TEL", "WORK", "Telephones.Business2TelephoneNumber" },
            new[] { "TEL", "HOME", "Telephones.HomeTelephoneNumber" },
            new[] { "TEL", "HOME", "Telephones.Home2TelephoneNumber" },
            new[] { "TEL", "PREF", "Telephones.PrimaryTelephoneNumber" },
            new[] { "TEL", "", "Telephones.OtherTelephoneNumber" },
            Address("HOME", "Home"),
            Address("WORK", "Work"),
            Address("", "Other"),
            new[] { "LABEL", "HOME", "PhysicalAddresses.HomeAddress.Address" },
            new[] { "LABEL", "WORK", "PhysicalAddresses.WorkAddress.Address" },
            new[] { "LABEL", "", "PhysicalAddresses.OtherAddress.Address" },
            new[] { "URL", "WORK", "PersonalInfo.BusinessHomePage" },
            new[] { "URL", "", "PersonalInfo.PersonalHomePage" },
            new[] { "NOTE", "", "PersonalInfo.Notes" },
            new[] { "BDAY", "", "Events.Birthday" },
        };

        // ADR parts: post office box; extended address (not kept); street; city; region; postal code; country
        static string[] Address(string p_strType, string p_strWhich)
        {
            string p = "PhysicalAddresses." + p_strWhich + "Address.";
            return new[] { "ADR", p_strType, p + "PostOfficeBox;;" + p + "Street;" + p + "City;" + p + "StateOrProvince;" + p + "PostalCode;" + p + "Country" };
        }

        // Msg: the stand-in's own message form (Store.cs); VCard: a vCard 3.0
        public void Save(Stream p_objStream, ContactSaveFormat p_format)
        {
            // The Msg format here writes this stub's own UTF-8 text form through ItemText, unlike
            // Aspose.Email, which saves an Outlook MSG file. So only this stub's own code can read
            // such output back.
            if (p_format == ContactSaveFormat.Msg)
            {
                byte[] arrMsg = Encoding.UTF8.GetBytes(ItemText.ToText(this));
                p_objStream.Write(arrMsg, 0, arrMsg.Length);
                return;
            }
            StringBuilder sb = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            foreach (string[] arrMap in s_vCardMap)
            {
                string[] arrParts = arrMap[2].Split(';').Select(p => p.Length == 0 ? "" : VCardValue(ItemText.Get(this, p))).ToArray();
                if (arrParts.Any(p => p.Length > 0))
                    sb.Append(arrMap[0]).Append(arrMap[1].Length > 0 ? ";TYPE=" + arrMap[1] : "").Append(':').Append(string.Join(";", arrParts)).Append("\r\n");
            }
            byte[] arrData = Encoding.UTF8.GetBytes(sb.Append("END:VCARD\r\n").ToString());
            p_objStream.Write(arrData, 0, arrData.Length);
        }

        static string VCardValue(object p_objValue)
        {
            return null == p_objValue || DateTime.MinValue.Equals(p_objValue) ? "" : ItemText.TextEscape(ItemText.Format(p_objValue));
        }

        // Reads the first vCard of the file (versions 2.1 and 3.0)
        public static MapiContact FromVCard(string p_strPath)
        {
            MapiContact objContact = new MapiContact();
            foreach (string strLine in ItemText.Unfold(File.ReadAllText(p_strPath)))
            {
                int iColon = strLine.IndexOf(':');
                if (iColon < 0) continue;
                string[] arrHead = strLine.Substring(0, iColon).ToUpperInvariant().Split(';');
                string strName = arrHead[0].Substring(arrHead[0].LastIndexOf('.') + 1);
                if (strName == "END") break;
                HashSet<string> setTypes = new HashSet<string>(arrHead.Skip(1).SelectMany(p => p.Replace("TYPE=", "").Split(',')));
                string[] arrMap = s_vCardMap.FirstOrDefault(m => m[0] == strName && m[1].Split(',').All(t => t.Length == 0 || setTypes.Contains(t))
                    && m[2].Split(';').Where(p => p.Length > 0).All(p => string.IsNullOrEmpty(ItemText.Format(ItemText.Get(objContact, p))) || DateTime.MinValue.Equals(ItemText.Get(objContact, p))));
                if (null == arrMap) continue;
                List<string> lstValues = ItemText.TextSplit(strLine.Substring(iColon + 1));
                string[] arrPaths = arrMap[2].Split(';');
                for (int i = 0; i < arrPaths.Length && i < lstValues.Count; i++)
                    if (arrPaths[i].Length > 0 && lstValues[i].Length > 0) ItemText.Set(objContact, arrPaths[i], lstValues[i]);
            }
            return objContact;
        }
        #endregion vCard
    }
}
