/*
 * Holds product-wide settings as static fields that every caller shares. The static constructor
 * gives all of them a starting value, so none is null when first read: strings are empty except
 * one website, the flag is false, the report type is None and the extension list is empty.
 */
namespace RalteVik
{
    using System;
    using System.Collections;

    internal class ApplicationSettingInfo
    {
        internal static string Company;
        internal static string ContactSupportWebsite;
        internal static string CyvaVexWebsite;
        internal static string Product;
        internal static string ProductExeName;
        internal static string ProductFacebookLink;
        internal static string ProductGoogleplusLink;
        internal static string ProductTwitterLink;
        internal static string ProductWebsite;
        internal static string ProductYoutubeLink;
        internal static string Version;
        internal static string TempPathForDownloadUpdate;
        internal static string UpdateLink;
        internal static string ReportIssueLink;
        internal static string ReaderName;
        internal static string WriterName;
        internal static string VersionSequence;
        internal static string BuyWebsite;
        internal static string HelpWebsite;
        internal static string ScanFileExt;
        internal static string Temp_Path;
        internal static string HelpContent;
        internal static bool GacMode;
        internal static ReportType ReportTypeInfo;
        /// <summary>
        /// An untyped ArrayList, so its items come back as object and must be cast by whoever reads
        /// them.
        /// </summary>
        internal static ArrayList ScanExtensionList;

        /// <summary>
        /// The instance constructor does nothing; all state is static, so creating an instance
        /// neither resets nor copies any setting.
        /// </summary>
        public ApplicationSettingInfo()
        {
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so the defaults below are in
        /// place before any code can read or assign a field.
        /// </summary>
        static ApplicationSettingInfo()
        {
            Company = "";
            Product = "";
            ProductExeName = "";
            Version = "";
            VersionSequence = "";
            ProductWebsite = "";
            BuyWebsite = "";
            HelpWebsite = "";
            ScanFileExt = "";
            ReaderName = "";
            WriterName = "";
            ContactSupportWebsite = "";
            ProductFacebookLink = "";
            ProductTwitterLink = "";
            ProductGoogleplusLink = "";
            ProductYoutubeLink = "";
            Temp_Path = string.Empty;
            // This is the only string field that starts with a non-empty value.
            CyvaVexWebsite = "www.mailconverter.example";
            TempPathForDownloadUpdate = "";
            UpdateLink = "";
            ReportIssueLink = "";
            HelpContent = "";
            GacMode = false;
            ReportTypeInfo = ReportType.None;
            // Created empty rather than left null, so callers can add to it or enumerate it
            // without a null check.
            ScanExtensionList = new ArrayList();
        }
    }
}
