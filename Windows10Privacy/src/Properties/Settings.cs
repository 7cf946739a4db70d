using System.Configuration;

namespace Windows10Privacy.Properties
{
    /// <summary>
    /// The program's application settings; the app information is made from them.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("Windows10PrivacyFix")]
        public string ApplicationName => (string)this["ApplicationName"];
    }
}
