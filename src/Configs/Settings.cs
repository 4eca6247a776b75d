/*
 * Binds a <Settings> root element with a <name> child. SettingsManager hands it out through
 * SettingLoader, which reads ~/Settings.config and serves the cached copy after that.
 */
using System.Web;
using System.Xml.Serialization;

namespace CustomXmlConfiguration.Configs
{
    [XmlRoot("Settings")]
    public class Settings
    {
        private string name;
        [XmlElement("name")]
        public string Name { get { return name; } set { name = value; } }
    }

    public class SettingsManager
    {
        public static Settings WebSiteSettings
        {
            get
            {
                // call settingloader to load it
                return SettingLoader.LoadConfig<Settings>();
            }
        }
    }
}
