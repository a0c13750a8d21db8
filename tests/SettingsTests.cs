/*
 * Checks the ApplicationSettings properties, which read and write AppSettings rows in the store.
 * It covers round trips for strings, flags and secure strings, encryption of stored values,
 * defaults for rows that are missing, and one row per key. It also checks that the
 * NetworkConnectivityTest results replace their seeded rows and are read back.
 */
using System;
using System.Linq;
using System.Security;
using Torritix.Services.Ph.Ome.Persistence.Classes;
using Torritix.Services.PHome.Common;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void EverySettingIsWrittenAndReadBack()
        {
            // Each string property is set, then all are read back and compared in the same order.
            ApplicationSettings.CaseExpireDays = "30";
            ApplicationSettings.UserName = "admin";
            ApplicationSettings.ProxyUserName = "proxyuser";
            ApplicationSettings.ProxyServerAddress = "proxy.example";
            ApplicationSettings.ProxyPortNumber = "8080";
            ApplicationSettings.GetInventoryRateMinutes = "60";
            ApplicationSettings.OMEQueryRateMinutes = "5";
            ApplicationSettings.CaseQueryRateMinutes = "15";
            ApplicationSettings.CloudRegistrationResposeCode = "200";
            ApplicationSettings.SmtpDomain = "mail.example";
            ApplicationSettings.SmtpPortNumber = "25";
            ApplicationSettings.SmtpUserName = "mailer";
            ApplicationSettings.CompanyName = "Company";
            ApplicationSettings.PreferredLanguage = "en";
            ApplicationSettings.Country = "Ireland";
            Assert.Equal(
                new[] { "30", "admin", "proxyuser", "proxy.example", "8080", "60", "5", "15", "200", "mail.example", "25", "mailer", "Company", "en", "Ireland" },
                new[] { ApplicationSettings.CaseExpireDays, ApplicationSettings.UserName, ApplicationSettings.ProxyUserName, ApplicationSettings.ProxyServerAddress, ApplicationSettings.ProxyPortNumber, ApplicationSettings.GetInventoryRateMinutes, ApplicationSettings.OMEQueryRateMinutes, ApplicationSettings.CaseQueryRateMinutes, ApplicationSettings.CloudRegistrationResposeCode, ApplicationSettings.SmtpDomain, ApplicationSettings.SmtpPortNumber, ApplicationSettings.SmtpUserName, ApplicationSettings.CompanyName, ApplicationSettings.PreferredLanguage, ApplicationSettings.Country });

            // Each flag is set to both false and true, so a flag that always reads its default
            // fails one of the two passes.
            foreach (bool value in new[] { false, true })
            {
                ApplicationSettings.ShowOverwriteConfirmation = value;
                ApplicationSettings.ShowEditCredentialReminder = value;
                ApplicationSettings.EnableScheduleCollection = value;
                ApplicationSettings.EnableAutoUpdate = value;
                ApplicationSettings.EnableAutoUpdateIcon = value;
                ApplicationSettings.UseProxySettings = value;
                ApplicationSettings.UseProxyAuthentication = value;
                ApplicationSettings.UseSmtpAuthentication = value;
                ApplicationSettings.SmtpRequireSSL = value;
                ApplicationSettings.SendEmail = value;
                ApplicationSettings.ReportingOptIn = value;
                ApplicationSettings.ShowFirstTimeDialog = value;
                ApplicationSettings.TriggerAutoUpdate = value;
                Assert.All(
                    new[] { ApplicationSettings.ShowOverwriteConfirmation, ApplicationSettings.ShowEditCredentialReminder, ApplicationSettings.EnableScheduleCollection, ApplicationSettings.EnableAutoUpdate, ApplicationSettings.EnableAutoUpdateIcon, ApplicationSettings.UseProxySettings, ApplicationSettings.UseProxyAuthentication, ApplicationSettings.UseSmtpAuthentication, ApplicationSettings.SmtpRequireSSL, ApplicationSettings.SendEmail, ApplicationSettings.ReportingOptIn, ApplicationSettings.ShowFirstTimeDialog, ApplicationSettings.TriggerAutoUpdate },
                    read => Assert.Equal(value, read));
            }

            // Secrets go in as SecureString and must come back unchanged after
            // ConvertSecureStringToString.
            ApplicationSettings.Password = "secret1".CreateSecureString();
            ApplicationSettings.ProxyPassword = "secret2".CreateSecureString();
            ApplicationSettings.ETorritixAPIKey = "secret3".CreateSecureString();
            ApplicationSettings.SmtpPassword = "secret4".CreateSecureString();
            Assert.Equal(
                new[] { "secret1", "secret2", "secret3", "secret4" },
                new[] { ApplicationSettings.Password, ApplicationSettings.ProxyPassword, ApplicationSettings.ETorritixAPIKey, ApplicationSettings.SmtpPassword }.Select(s => s.ConvertSecureStringToString()));
            // The UserName property is stored under the key SystemUserName, not under its own
            // name.
            Assert.Equal("admin", Store.FindAppSettingsByName("SystemUserName").Value);
        }

        [Fact]
        public void SecretsAndRatesAreStoredEncrypted()
        {
            // A password and a rate value are both expected to be stored with IsEncrypeted set.
            // Neither stored value may equal or contain the plain text.
            ApplicationSettings.SmtpPassword = "plain-password".CreateSecureString();
            ApplicationSettings.OMEQueryRateMinutes = "7";

            AppSettings password = Store.FindAppSettingsByName("SmtpPassword");
            AppSettings rate = Store.FindAppSettingsByName("OMEQueryRateMinutes");
            Assert.True(password.IsEncrypeted && rate.IsEncrypeted);
            Assert.DoesNotContain("plain-password", password.Value);
            Assert.NotEqual("7", rate.Value);
        }

        [Fact]
        public void UnsetFlagsReadAsTheirDefaults()
        {
            // Each flag row is deleted if it exists, so the properties must fall back to their
            // defaults: true for SendEmail and false for the other two.
            foreach (string key in new[] { "SendEmail", "EnableAutoUpdate", "UseProxySettings" })
            {
                AppSettings setting = Store.FindAppSettingsByName(key);
                if (setting != null)
                {
                    Store.Delete(setting);
                }
            }

            Assert.True(ApplicationSettings.SendEmail);
            Assert.False(ApplicationSettings.EnableAutoUpdate);
            Assert.False(ApplicationSettings.UseProxySettings);
        }

        [Fact]
        public void AKeyWrittenTwiceKeepsOneRow()
        {
            ApplicationSettings.CompanyName = "First";
            // The second write must update the existing CompanyName row; Single fails if it adds
            // another.
            ApplicationSettings.CompanyName = "Second";

            Assert.Equal("Second", Assert.Single(Store.Get<AppSettings>(), s => s.Key == "CompanyName").Value);
        }

        [Fact]
        public void EveryConnectivityResultReplacesTheSeededRowAndIsReadBack()
        {
            // A fixed time is used so that the time read back can be compared exactly.
            DateTime ranAt = new DateTime(2026, 12, 1, 10, 30, 0);
            NetworkConnectivityTest.InternetConnectivity = new ConnectivityResult { Status = "Success", ErrorCode = "E1", TestRunDateTime = ranAt };
            NetworkConnectivityTest.SMTPConfiguration = new ConnectivityResult { Status = "Success", ErrorCode = "E2", TestRunDateTime = ranAt };
            NetworkConnectivityTest.TorritixFTPSite = new ConnectivityResult { Status = "Success", ErrorCode = "E3", TestRunDateTime = ranAt };
            NetworkConnectivityTest.UploadFileServer = new ConnectivityResult { Status = "Success", ErrorCode = "E4", TestRunDateTime = ranAt };
            NetworkConnectivityTest.CredentialCheckRESTAPI = new ConnectivityResult { Status = "Success", ErrorCode = "E5", TestRunDateTime = ranAt };
            NetworkConnectivityTest.SupportAssistServer = new ConnectivityResult { Status = "Success", ErrorCode = "E6", TestRunDateTime = ranAt };

            ConnectivityResult[] results = { NetworkConnectivityTest.InternetConnectivity, NetworkConnectivityTest.SMTPConfiguration, NetworkConnectivityTest.TorritixFTPSite, NetworkConnectivityTest.UploadFileServer, NetworkConnectivityTest.CredentialCheckRESTAPI, NetworkConnectivityTest.SupportAssistServer };
            Assert.Equal(new[] { "E1", "E2", "E3", "E4", "E5", "E6" }, results.Select(r => r.ErrorCode));
            // TestRunDateTime is nullable, so the expected time is cast to DateTime? for the tuple
            // to match.
            Assert.All(results, r => Assert.Equal(("Success", (DateTime?)ranAt), (r.Status, r.TestRunDateTime)));
            // Six rows after six writes shows that each result replaced its seeded row instead of
            // adding a new one.
            Assert.Equal(6, Store.Count<ConnectivityResult>());
            // The SupportAssistServer result is stored under the name SupportAssist_Server.
            Assert.Equal("E6", Store.GetConncetivityResult("SupportAssist_Server").ErrorCode);
        }
    }
}
