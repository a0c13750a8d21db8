/*
 * Exposes six connectivity test results as static properties, each tied to a fixed key string. A
 * getter asks the PersistenceManager singleton for the stored result under its key. A setter first
 * writes that key onto the incoming result and then passes it to the manager's Update. The class
 * holds no state of its own: every read and write goes through the persistence manager.
 */
using Torritix.Services.PHome.Objects.Persistable;

namespace Torritix.Services.Ph.Ome.Persistence.Classes
{
    public class NetworkConnectivityTest
    {
        public static ConnectivityResult InternetConnectivity
        {
            get
            {
                return GetTestResult("Internet");
            }
            set
            {
                // The test name is overwritten before saving, so the record is always stored under
                // this property's key, whatever the caller put there. A null value throws here,
                // before anything reaches persistence.
                value.ConnectivityTestName = "Internet";
                SetTestResult(value);
            }
        }

        public static ConnectivityResult SMTPConfiguration
        {
            get
            {
                return GetTestResult("Local_SMTP_Server");
            }
            set
            {
                value.ConnectivityTestName = "Local_SMTP_Server";
                SetTestResult(value);
            }
        }

        public static ConnectivityResult TorritixFTPSite
        {
            get { return GetTestResult("FTP_Server"); }
            set
            {
                value.ConnectivityTestName = "FTP_Server";
                SetTestResult(value);
            }
        }

        public static ConnectivityResult UploadFileServer
        {
            get { return GetTestResult("Upload_Server"); }
            set
            {
                value.ConnectivityTestName = "Upload_Server";
                SetTestResult(value);
            }
        }

        public static ConnectivityResult CredentialCheckRESTAPI
        {
            get
            {
                // The key does not match the property name. The getter and setter must use the
                // identical string, or writes would land where reads never look.
                return GetTestResult("OpenManage_Essentials_Service");
            }
            set
            {
                value.ConnectivityTestName = "OpenManage_Essentials_Service";
                SetTestResult(value);
            }
        }

		public static ConnectivityResult SupportAssistServer
        {
            get
            {
                return GetTestResult("SupportAssist_Server");
            }
            set
            {
                value.ConnectivityTestName = "SupportAssist_Server";
                SetTestResult(value);
            }
        }

        /// <summary>
        /// The key is the only thing that selects which stored result comes back.
        /// </summary>
        private static ConnectivityResult GetTestResult(string keyName)
        {
            return PersistenceManager.GetInstance().GetConncetivityResult(keyName);
        }

        private static void SetTestResult(ConnectivityResult connectivity)
        {
            PersistenceManager.GetInstance().Update(connectivity);
        }
    }
}
