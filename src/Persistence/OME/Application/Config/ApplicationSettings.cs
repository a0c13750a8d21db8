using System;
using System.Security;
using Torritix.Services.PHome.Common;
using Torritix.Services.PHome.Log;
using Torritix.Services.PHome.Objects.Persistable;
using Torritix.Services.PHome.Setting;


namespace Torritix.Services.Ph.Ome.Persistence
{
    /// <summary>
    /// Stores the settings used by the OME application.
    /// </summary>
    public class ApplicationSettings
    {
        #region Private members

        private static Logger logger = Logger.GetInstance();
        private const string EnableScheduleCollectionkeyName = "EnableScheduleCollection";
        private const string CaseExpireDayskey = "CaseExpireDays";
        private const string UserNamekey = "SystemUserName";
        private const string Passwordkey = "SystemPassword";
        private const string ShowEditCredentialReminderKey = "ShowEditCredentialReminder";
        private const string ShowOverwriteConfirmationKey = "ShowOverwriteConfirmation";
        private const string ProxyUserNamekey = "ProxyUserName";
        private const string ProxyServerAddresskey = "ProxyServerAddress";
        private const string UseProxySettingskey = "UseProxySettings";
        private const string UseProxyAuthenticationkey = "UseProxyAuthentication";
        private const string ProxyPortNumberkey = "ProxyPortNumber";
        private const string ProxyPasswordkey = "ProxyPassword";
        private const string ETorritixAPIKeyStr = "ETorritixAPIKey";
        private const string GetInventoryRateMinStr = "GetInventoryRateMinutes";
        private const string CaseQueryRateMinStr = "CaseQueryRateMinutes";
        private const string OMEQueryRateMinStr = "OMEQueryRateMinutes";
        private const string cloudRegistrationResposeCode = "CloudRegistrationResposeCode";
        private const string EnableAutoUpdatekeyName = "EnableAutoUpdate";
        private const string EnableAutoUpdateIconkeyName = "EnableAutoUpdateIcon";
        private const string SmtpDomainNamekey = "SmtpDomain";
        private const string SmtpPortkey = "SmtpPort";
        private const string SmtpUserNamekey = "SmtpUserName";
        private const string SmtpPasswordkey = "SmtpPassword";
        private const string SmtpRequireSSLkey = "SmtpRequireSSL";
        private const string UseSmtpAuthenticationkey = "UseSmtpAuthentication";
        private const string CompanyNameKey = "CompanyName";
        private const string PreferredLanguageKey = "PreferredLanguage";
        private const string SendEmailKey = "SendEmail";
        private const string CountryKey = "Country";
        private const string ShowFirstTimeDialogKey = "ShowFirstTimeDialog";
        private const string TriggerAutoUpdateKey = "TriggerAutoUpdate";
        private const string ReportingOptInKey = "ReportingOptIn";

        #endregion

        #region Constructors

        /// <summary>
        /// Private so that the class is used only through its static members.
        /// </summary>
        private ApplicationSettings()
        {
        }

        #endregion

        /// <summary>
        /// Indicates if the user should be prompted for confirmation before permanent actions are taken.
        /// </summary>
        /// <value>
        /// The show overwrite confirmation setting.
        /// </value>
        public static bool ShowOverwriteConfirmation
        {
            get
            {
                // Only an exact "0" reads as false. A missing key, a failed lookup (both give an
                // empty string) or any other stored text reads as true, so this setting defaults
                // to on.
                if (GetKeyValue(ShowOverwriteConfirmationKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {
                // Stored as "0"/"1". The getter treats anything but "0" as true, so this format
                // must be kept for the key to read back as false.
                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(ShowOverwriteConfirmationKey, boolToInt);
            }
        }

        /// <summary>
        /// Indicates if the user should be reminded to edit the credentials.
        /// </summary>
        /// <value>
        /// The show edit credential reminder setting.
        /// </value>
        public static bool ShowEditCredentialReminder
        {
            get
            {
                // Only "0" reads as false, so the reminder shows until it is turned off.
                if (GetKeyValue(ShowEditCredentialReminderKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {
                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(ShowEditCredentialReminderKey, boolToInt);
            }
        }

        /// <summary>
        /// Indicates if the auto refresh process is on.
        /// </summary>
        /// <value>
        /// The auto refresh process setting.
        /// </value>
        public static bool EnableScheduleCollection
        {
            get
            {
                // Only "0" reads as false, so scheduled collection is on by default.
                if (GetKeyValue(EnableScheduleCollectionkeyName).Equals("0"))
                    return false;
                return true;
            }
            set
            {
                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(EnableScheduleCollectionkeyName, boolToInt);
            }
        }

        /// <summary>
        /// Indicates if user wants to receive notifications on newer version availability or not
        /// </summary>
        public static bool EnableAutoUpdate
        {
            get
            {
                // Unlike the flags that treat everything but "0" as true, this one is true only
                // for an exact "1". A missing key, a failed lookup or any other text reads as
                // false. Each comparison does its own database lookup, so the key can be fetched
                // twice per read.
                if (GetKeyValue(EnableAutoUpdatekeyName).Equals("0"))
                    return false;
                else if (GetKeyValue(EnableAutoUpdatekeyName).Equals("1"))
                    return true;
                else
                    return false;
            }
            set
            {
                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(EnableAutoUpdatekeyName, boolToInt);
            }
        }

        /// <summary>
        /// Indicates if user wants to receive notification icon or not
        /// </summary>
        public static bool EnableAutoUpdateIcon
        {
            get
            {
                // As with EnableAutoUpdate, only an exact "1" is true, so a missing key leaves the
                // icon off. The key may be looked up twice.
                if (GetKeyValue(EnableAutoUpdateIconkeyName).Equals("0"))
                    return false;
                else if (GetKeyValue(EnableAutoUpdateIconkeyName).Equals("1"))
                    return true;
                else
                    return false;
            }
            set
            {
                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(EnableAutoUpdateIconkeyName, boolToInt);
            }
        }

        /// <summary>
        /// Gets or sets the case expire days.
        /// </summary>
        public static string CaseExpireDays
        {
            get
            {
                // Returned as raw text, and empty when the key is missing or the lookup failed.
                // Callers that need a number must parse it and handle that case.
                return GetKeyValue(CaseExpireDayskey);
            }
            set { SetKeyValue(CaseExpireDayskey, value); }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public static string UserName
        {
            get
            {
                return GetKeyValue(UserNamekey);
            }
            set { SetKeyValue(UserNamekey, value); }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public static SecureString Password
        {
            get
            {
                return GetSecureKeyValue(Passwordkey);
            }
            // Always written encrypted. The getter returns an empty SecureString, never null, when
            // the key is missing or unreadable.
            set { SetSecureKeyValue(Passwordkey, value,true); }
        }

        /// <summary>
        /// Gets or sets the name of the proxy user.
        /// </summary>
        /// <value>
        /// The name of the proxy user.
        /// </value>
        public static string ProxyUserName
        {
            get
            {
                return GetKeyValue(ProxyUserNamekey);
            }
            set { SetKeyValue(ProxyUserNamekey, value); }
        }

        /// <summary>
        /// Gets or sets the proxy server address.
        /// </summary>
        /// <value>
        /// The proxy server address.
        /// </value>
        public static string ProxyServerAddress
        {
            get
            {
                return GetKeyValue(ProxyServerAddresskey);
            }
            set { SetKeyValue(ProxyServerAddresskey, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use proxy settings].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use proxy settings]; otherwise, <c>false</c>.
        /// </value>
        public static bool UseProxySettings
        {
            get
            {
                bool val;
                // This key is stored as "True"/"False" by Convert.ToString, not as the "0"/"1"
                // used by other flags. bool.TryParse ignores case, and a missing key or unparsable
                // text leaves val false, so writing "1" here would read back as false.
                bool.TryParse(GetKeyValue(UseProxySettingskey), out val);
                return val;
            }
            // Convert.ToString writes "True" or "False", which matches what bool.TryParse in the
            // getter expects.
            set { SetKeyValue(UseProxySettingskey, Convert.ToString(value)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use proxy authentication].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use proxy authentication]; otherwise, <c>false</c>.
        /// </value>
        public static bool UseProxyAuthentication
        {
            get
            {
                bool val;
                // Stored as "True"/"False"; a missing or unparsable value reads as false, so proxy
                // authentication defaults to off.
                bool.TryParse(GetKeyValue(UseProxyAuthenticationkey), out val);

                return val;
            }
            set { SetKeyValue(UseProxyAuthenticationkey, Convert.ToString(value)); }

        }


        /// <summary>
        /// Gets or sets the Proxy port number.
        /// </summary>
        /// <value>
        /// The Port number.
        /// </value>
        public static string ProxyPortNumber
        {
            get
            {
                // Text, not a number. Empty when missing or on error.
                return GetKeyValue(ProxyPortNumberkey);
            }
            set { SetKeyValue(ProxyPortNumberkey, value); }
        }

        /// <summary>
        /// Gets or sets the Proxy password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public static SecureString ProxyPassword
        {
            get
            {
                return GetSecureKeyValue(ProxyPasswordkey);
            }
            // Always written encrypted, like the other stored secrets.
            set { SetSecureKeyValue(ProxyPasswordkey, value, true); }
        }

        /// <summary>
        /// Gets or sets the ETorritixAPI key value.
        /// </summary>
        /// <value>
        /// The API key for ETorritix.
        /// </value>
        public static SecureString ETorritixAPIKey
        {
            get
            {
                return GetSecureKeyValue(ETorritixAPIKeyStr);
            }
            set
            {
                // Always written encrypted. An empty SecureString comes back when nothing is
                // stored.
                SetSecureKeyValue(ETorritixAPIKeyStr, value, true);
            }
        }

        /// <summary>
        /// GetInventoryRateMinutes
        /// </summary>
        public static string GetInventoryRateMinutes
        {
            get
            {
                // Kept as text. An empty string comes back on a missing key or database error, so
                // callers must cope with a non-numeric value.
                return GetKeyValue(GetInventoryRateMinStr);
            }
            set
            {
                SetKeyValue(GetInventoryRateMinStr, value);
            }
        }

        /// <summary>
        ///OMEQueryRateMinutes
        /// </summary>
        public static string OMEQueryRateMinutes
        {
            get
            {
                return GetKeyValue(OMEQueryRateMinStr);
            }
            set
            {
                // Written encrypted, unlike GetInventoryRateMinutes. The getter still works
                // because GetKeyValue decrypts according to the flag stored with the row.
                SetKeyValue(OMEQueryRateMinStr, value,true);
            }
        }

        /// <summary>
        /// Case Query Rate In Minutes
        /// </summary>
        public static string CaseQueryRateMinutes
        {
            get
            {
                return GetKeyValue(CaseQueryRateMinStr);
            }
            set
            {
                // Written encrypted. Reads rely on the stored flag to decrypt.
                SetKeyValue(CaseQueryRateMinStr, value, true);
            }
        }

        /// <summary>
        /// Cloud Registration Respose Code
        /// </summary>
        public static string CloudRegistrationResposeCode
        {
            get
            {
                return GetKeyValue(cloudRegistrationResposeCode);
            }
            set
            {
                SetKeyValue(cloudRegistrationResposeCode, value);
            }
        }

        /// <summary>
        /// Smpt Domain Name
        /// </summary>
        public static string SmtpDomain
        {
            get
            {                
                return GetKeyValue(SmtpDomainNamekey);
            }
            set
            {
                SetKeyValue(SmtpDomainNamekey, value);
            }
        }

        /// <summary>
        /// Smtp Port number.
        /// </summary>
        /// <value>
        /// The Port number.
        /// </value>
        public static string SmtpPortNumber
        {
            get
            {                
                // Text, not a number. Empty when missing or on error.
                return GetKeyValue(SmtpPortkey);
            }
            set
            {
                SetKeyValue(SmtpPortkey, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use Smtp authentication].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use Smtp authentication]; otherwise, <c>false</c>.
        /// </value>
        public static bool UseSmtpAuthentication
        {
            get
            {
                bool val;
                // Stored as "True"/"False"; a missing or unparsable value reads as false.
                bool.TryParse(GetKeyValue(UseSmtpAuthenticationkey), out val);

                return val;
            }
            set { SetKeyValue(UseSmtpAuthenticationkey, Convert.ToString(value)); }
        }

        /// <summary>
        /// Smtp User Name
        /// </summary>
        public static string SmtpUserName
        {
            get
            {                
                return GetKeyValue(SmtpUserNamekey);
            }
            set
            {
                SetKeyValue(SmtpUserNamekey, value);
            }
        }

        /// <summary>
        /// Gets or sets the Smtp password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public static SecureString SmtpPassword
        {
            get
            {
                return GetSecureKeyValue(SmtpPasswordkey);
            }
            set
            {
                // Always written encrypted.
                SetSecureKeyValue(SmtpPasswordkey, value, true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Smtp requires SSL].
        /// </summary>
        /// <value>
        /// <c>true</c> if [Smtp requires SSL]; otherwise, <c>false</c>.
        /// </value>
        public static bool SmtpRequireSSL
        {
            get
            {
                bool val;
                // Stored as "True"/"False"; a missing or unparsable value reads as false, so SSL
                // defaults to off.
                bool.TryParse(GetKeyValue(SmtpRequireSSLkey), out val);
                return val;
            }
            set { SetKeyValue(SmtpRequireSSLkey, Convert.ToString(value)); }
        }

        /// <summary>
        /// Gets or sets the company name.
        /// </summary>
        /// <value>
        /// The name of the company.
        /// </value>
        public static string CompanyName
        {
            get
            {
                return GetKeyValue(CompanyNameKey);
            }
            set { SetKeyValue(CompanyNameKey, value); }
        }

        /// <summary>
        /// Gets or sets the preferred language.
        /// </summary>
        /// <value>
        /// The preferred lanuage.
        /// </value>
        public static string PreferredLanguage
        {
            get
            {
                return GetKeyValue(PreferredLanguageKey);
            }
            set { SetKeyValue(PreferredLanguageKey, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [send email].
        /// </summary>
        /// <value>
        /// <c>true</c> if [send email]; otherwise, <c>false</c>.
        /// </value>
        public static bool SendEmail
        {
            get
            {
                // Only "0" reads as false, so a missing key means email sending is on.
                if (GetKeyValue(SendEmailKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {

                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(SendEmailKey, boolToInt);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reporting opt in].
        /// </summary>
        /// <value>
        /// <c>true</c> if [reporting opt in]; otherwise, <c>false</c>.
        /// </value>
        public static bool ReportingOptIn
        {
            get
            {
                // Only "0" reads as false, so a missing key means the user is treated as opted in.
                if (GetKeyValue(ReportingOptInKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {

                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(ReportingOptInKey, boolToInt);
            }
        }

/// <summary>
/// Gets or sets the Country selected.
/// </summary>
/// <value>
/// The value of Country selected.
/// </value>
public static string Country
{
    get
    {
        return GetKeyValue(CountryKey);
    }
    set { SetKeyValue(CountryKey, value); }
}

        /// <summary>
        /// Gets or sets a value indicating whether [First time dialog].
        /// </summary>
        /// <value>
        /// <c>true</c> if [First time dialog]; otherwise, <c>false</c>.
        /// </value>
        public static bool ShowFirstTimeDialog
        {
            get
            {
                // Only "0" reads as false, so the dialog shows until "0" has been stored.
                if (GetKeyValue(ShowFirstTimeDialogKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {

                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(ShowFirstTimeDialogKey, boolToInt);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [trigger auto update].
        /// </summary>
        public static bool TriggerAutoUpdate
        {
            get
            {
                // Only "0" reads as false, so a missing key or failed lookup means an update is
                // triggered.
                if (GetKeyValue(TriggerAutoUpdateKey).Equals("0"))
                    return false;
                return true;
            }
            set
            {

                string boolToInt = "0";
                if (value)
                {
                    boolToInt = "1";
                }
                SetKeyValue(TriggerAutoUpdateKey, boolToInt);
            }
        }

        /// <summary>
        /// Gets the key's value from the settting DB.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Returns the value of the key if the key exists otherwise empty string.</returns>
        private static string GetKeyValue(string keyName)
        {
            AppSettings element = null;
            try
            {
                // Any exception is logged and swallowed, leaving element null. A database failure
                // therefore reads the same as a missing key: an empty string.
                element = PersistenceManager.GetInstance().Get<AppSettings>().Find(item => item.Key == keyName);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The caller just sees an empty string.
                logger.LogEvent(typeof(ApplicationSettings).Name, LogLevel.ERROR, string.Format("Error occured while accessing db : {0}",ex.Message));
            }
            if (element == null)
            {
                return string.Empty;
            }
            // Decryption follows the IsEncrypeted flag stored with the row, not the caller's
            // choice, so a key written encrypted or plain reads back correctly either way.
            return element.IsEncrypeted ? PHomeEncryption.getInstance(Settings.DATA01).GetDecryptedString(element.Value) : element.Value;
        }

        /// <summary>
        /// Sets the value for a key into the settings DB.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="keyValue">The key value.</param>
        private static void SetKeyValue(string keyName, string keyValue, bool isEncrypted=false)
        {
            try
            {
                // Failures are logged and not rethrown, so the calling setter returns normally
                // even when nothing was stored. The encryption flag is saved with the value so the
                // getters know whether to decrypt.
                PersistenceManager.GetInstance().Update(new AppSettings { Key = keyName, Value = isEncrypted ? PHomeEncryption.getInstance(Settings.DATA01).GetEncryptedString(keyValue) : keyValue, IsEncrypeted = isEncrypted });
            }
            catch (Exception ex)
            {
                logger.LogEvent(typeof(ApplicationSettings).Name, LogLevel.ERROR, string.Format("Error occured while accessing db : {0}",ex.Message));
            }
        }

        /// <summary>
        /// Gets the Secure String's value from the settting DB.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Returns the value of the key if the key exists otherwise empty string.</returns>
        private static SecureString GetSecureKeyValue(string keyName)
        {
            // Starts as an empty SecureString, so a missing key or any failure during lookup or
            // decryption returns an empty value rather than null.
            SecureString secureString = new SecureString();

            try
            {
                var element = PersistenceManager.GetInstance().Get<AppSettings>().Find(item => item.Key == keyName);
                if (element != null)
                {
                    // As in GetKeyValue, the stored flag decides whether the value is decrypted
                    // before it is wrapped.
                    secureString = element.IsEncrypeted ? PHomeEncryption.getInstance(Settings.DATA01).GetDecryptedString(element.Value).CreateSecureString() : element.Value.CreateSecureString();
                }
            }
            catch (Exception ex)
            {
                logger.LogEvent(typeof(ApplicationSettings).Name, LogLevel.ERROR, string.Format("Error occured while accessing db : {0}", ex.Message));
            }
            return secureString;
        }

        /// <summary>
        /// Sets the Secure string value for a key into the settings DB.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="keyValue">The key value.</param>
        private static void SetSecureKeyValue(string keyName, SecureString keyValue, bool isEncrypted=false)
        {
            try
            {
                // The secret passes through a plain string before it is encrypted and stored. As
                // with SetKeyValue, failures are only logged.
                PersistenceManager.GetInstance().Update(new AppSettings { Key = keyName, Value = isEncrypted ? PHomeEncryption.getInstance(Settings.DATA01).GetEncryptedString(keyValue.ConvertSecureStringToString()) : keyValue.ConvertSecureStringToString(), IsEncrypeted = isEncrypted });
            }
            catch (Exception ex)
            {
                logger.LogEvent(typeof(ApplicationSettings).Name, LogLevel.ERROR, string.Format("Error occured while accessing db : {0}", ex.Message));
            }
        }


    }
}
