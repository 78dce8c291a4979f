namespace RalteVik
{
    /// <summary>
    /// None is the only value, and it is the default used by ApplicationSettingInfo.
    /// </summary>
    internal enum ReportType
    {
        None
    }
}
