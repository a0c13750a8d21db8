using System;

namespace Torritix.Services.PHome.Setting
{
    /// <summary>
    /// The settings of the installed service.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The key text handed to the encryption of the stored secrets.
        /// </summary>
        public static string DATA01 = "Torritix.Services.PHome.DATA01";

        private static Settings m_Settings = null;

        private Settings()
        {
        }

        /// <summary>
        /// Gets the single instance of the settings.
        /// </summary>
        /// <returns>The settings</returns>
        public static Settings GetInstance()
        {
            lock (typeof(Settings))
            {
                if (m_Settings == null)
                {
                    m_Settings = new Settings();
                }
            }
            return m_Settings;
        }

        /// <summary>
        /// Gets the folder the running program is installed in.
        /// </summary>
        public string InstallDir
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
