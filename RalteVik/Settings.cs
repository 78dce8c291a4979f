/*
 * Reads appSettings from the running executable's configuration file. The static constructor first
 * encrypts that section on disk if it is plain. It then loads the decrypted entries into the
 * shared m_keyValueCollection. GetSettingValue answers lookups from that cached collection. Every
 * public method catches all exceptions and reports failure as false or null instead of throwing.
 */
namespace RalteVik
{
    using System;
    using System.Configuration;
    using System.Windows.Forms;

    public static class Settings
    {
        public static KeyValueConfigurationCollection m_keyValueCollection;

        static Settings()
        {
            m_keyValueCollection = null;
            m_keyValueCollection = new KeyValueConfigurationCollection();
            // Order matters: encrypting saves the protected section to the file, and decrypting
            // then loads the readable entries into memory. If decryption fails, the empty
            // collection from the line above stays, and every lookup returns null.
            encryptConfigSection("appSettings");
            decryptConfigSection("appSettings");
        }

        /// <summary>
        /// The value comes from the cached m_keyValueCollection, not from the configuration opened
        /// here. It returns null when the cache is empty, when any exception occurs, or when
        /// keyName is missing, because the indexer then yields null and reading Value throws.
        /// </summary>
        public static string GetSettingValue(string keyName)
        {
            string str = null;
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection section = configuration.GetSection("appSettings");
                if (m_keyValueCollection.Count != 0)
                {
                    if (section.SectionInformation.IsProtected)
                    {
                        section.SectionInformation.UnprotectSection();
                    }
                    str = m_keyValueCollection[keyName].Value;
                }
            }
            catch (Exception)
            {
            }
            return str;
        }

        public static bool encryptConfigSection(string p_strSectName)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection section = configuration.GetSection(p_strSectName);
                // Only a section that is still plain is encrypted and saved; ForceSave makes Save
                // write the section even though no setting changed.
                if (!section.SectionInformation.IsProtected)
                {
                    // The DataProtectionConfigurationProvider encrypts with Windows DPAPI.
                    section.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    section.SectionInformation.ForceSave = true;
                    configuration.Save();
                }
            }
            catch (Exception)
            {
                // Any exception gives false, for example a null section when the name is absent,
                // or a file that cannot be written.
                return false;
            }
            return true;
        }

        public static bool decryptConfigSection(string p_strSectName)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection section = configuration.GetSection(p_strSectName);
                if (section.SectionInformation.IsProtected)
                {
                    // UnprotectSection changes only the in-memory section and nothing is saved, so
                    // the file stays encrypted.
                    section.SectionInformation.UnprotectSection();
                }
                m_keyValueCollection = configuration.AppSettings.Settings;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like the overload above but opens another executable's configuration. It still
        /// overwrites the shared cache, so later GetSettingValue calls read that program's
        /// settings.
        /// </summary>
        public static bool decryptConfigSection(string p_strSectName, string p_strExecutablePath)
        {
            try
            {
                Configuration configuration = ConfigurationManager.OpenExeConfiguration(p_strExecutablePath);
                ConfigurationSection section = configuration.GetSection(p_strSectName);
                if (section.SectionInformation.IsProtected)
                {
                    section.SectionInformation.UnprotectSection();
                }
                m_keyValueCollection = configuration.AppSettings.Settings;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
