/*
 * Reads the existing Single Sign-On service and notification service settings, which the installer
 * user interface uses to prefill its fields. Public entry points query the MSI session through
 * MsiConnection.Instance for properties, paths and the installation mode.
 * CheckForExistingConfiguration returns fixed defaults on a fresh install. In Maintenance or
 * UpdateContinue mode it reads the SSO service's .exe.config first, then passes the same
 * SsoSettings object on to be completed from the notification service's config. Both readers
 * swallow errors from the appSettings lookups and return whatever they had filled in so far.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using SharpSetup.Base;

namespace Gui
{
    public class NSetupHelper
    {
        /// <summary>
        /// Splits the MSI REINSTALLLIST property on commas, dropping empty entries, and looks for
        /// an exact, case-sensitive match; for example "Core,,Client" yields ["Core","Client"], so
        /// "Client" is true and "client" is false.
        /// </summary>
        public static bool CheckFeatureReInstalling(string featureName)
        {
            var list = MsiConnection.Instance.GetProperty("REINSTALLLIST");
            var featureList = list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            return featureList.Contains(featureName);
        }

        public static SsoSettings CheckForExistingConfiguration()
        {
            SsoSettings ssoSettings = new SsoSettings()
            {
                DbType = "SqlServer",
                Port = "2023",
                ConnStr = string.Empty,
                LoginTimeOutInterval = "20",
                NtfPort = string.Empty,
                SsoServiceUrl = string.Empty,
                NtfServiceUrl = string.Empty,
            };

            // Any other mode, such as a first install, skips the config files and keeps these
            // defaults, including a LoginTimeOutInterval of "20".
            if (MsiConnection.Instance.Mode != MsiInstallationModes.Maintenance &&
                MsiConnection.Instance.Mode != MsiInstallationModes.UpdateContinue)
            {
                return ssoSettings;
            }

            // The SSO reader runs first and creates the object; the notification reader then fills
            // only NtfServiceUrl and NtfPort on that same instance, so those two stay null when
            // its config file is absent.
            return GetNtfSettings(GetSsoSettings());
        }

        /// <summary>
        /// Parses with DTDs ignored and a null XmlResolver, so no external entities or documents
        /// are fetched while loading; parse errors are not caught here and reach the caller.
        /// </summary>
        private static XDocument LoadConfig(string configFile)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(configFile, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Starts from defaults whose timeout is "5" rather than the "20" used for fresh installs,
        /// and returns them unchanged when the config file does not exist under the
        /// ServiceFilesPath directory.
        /// </summary>
        private static SsoSettings GetSsoSettings()
        {
            SsoSettings ssoSettings = new SsoSettings
                                          {
                                              DbType = "SqlServer",
                                              Port = "2023",
                                              ConnStr = string.Empty,
                                              LoginTimeOutInterval = "5",
                                              SsoServiceUrl = string.Empty
                                          };

            var serviceFilesPath = MsiConnection.Instance.GetPath("ServiceFilesPath");

            string configFile = string.Format(@"{0}\{1}", serviceFilesPath, "Dorlevel.Services.SsoService.exe.config");

            if (!File.Exists(configFile)) return ssoSettings;

            var file = LoadConfig(configFile);

            string loginTimeOut = string.Empty;
            string url = string.Empty;
            string port = string.Empty;
            string connectionString = string.Empty;

            try
            {
                if (file.Root != null)
                {
                    XElement appSettings = file.Root.Element("appSettings");
                    if (appSettings != null)
                    {
                        // First() throws when a key is missing, and the catch then returns the
                        // defaults, because all three lookups run before any field is assigned.
                        var e1 = appSettings.Elements("add").Where(t => t.Attribute("key") != null && t.Attribute("key").Value == "CheckExpiredLoginTime");
                        loginTimeOut = e1.First().Attribute("value").Value;

                        var e2 = appSettings.Elements("add").Where(t => t.Attribute("key") != null && t.Attribute("key").Value == "ConnectionAddr");
                        url = e2.First().Attribute("value").Value;

                        var e3 = appSettings.Elements("add").Where(t => t.Attribute("key") != null && t.Attribute("key").Value == "ConnectionString");
                        connectionString = e3.First().Attribute("value").Value;

                        // The stored address drops every "//", while the Uri is built by prefixing
                        // "net.tcp:"; for example "//srv:2023/Sso" gives SsoServiceUrl
                        // "srv:2023/Sso" and Port "2023".
                        ssoSettings.SsoServiceUrl = !string.IsNullOrEmpty(url) ? url.Replace("//", "") : string.Empty;
                        var uri = new Uri("net.tcp:" + url);
                        port = uri.Port.ToString();
                    }
                }
                // When the root or appSettings element is missing, these assignments overwrite the
                // defaults with empty strings.
                ssoSettings.Port = port;
                ssoSettings.LoginTimeOutInterval = loginTimeOut;
                ssoSettings.ConnStr = connectionString;

                var builder = new DbConnectionStringBuilder
                  {
                      ConnectionString = connectionString
                  };
                // Any connection string without an initial catalog key is treated as Oracle, and
                // that includes the empty one left when appSettings is missing; a malformed string
                // throws in the builder, so DbType keeps "SqlServer" while Port and ConnStr are
                // already set.
                ssoSettings.DbType = builder.ContainsKey("initial catalog") || builder.ContainsKey("Initial Catalog") ? "SqlServer" : "Oracle";
            }
            catch
            {
                return ssoSettings;
            }

            return ssoSettings;
        }

        /// <summary>
        /// Mutates and returns the SsoSettings instance it is given, using the same
        /// "ConnectionAddr" parsing as the SSO reader. A missing key or an unparsable address
        /// leaves NtfServiceUrl and NtfPort as they were.
        /// </summary>
        private static SsoSettings GetNtfSettings(SsoSettings ssoSettings)
        {
            var ntfServiceFilesPath = MsiConnection.Instance.GetPath("NtfServiceFilesPath");

            string configFile = string.Format(@"{0}\{1}", ntfServiceFilesPath, "Dorlevel.Services.NtfService.exe.config");

            if (!File.Exists(configFile)) return ssoSettings;

            var file = LoadConfig(configFile);

            string url = string.Empty;
            string port = string.Empty;
            try
            {
                if (file.Root != null)
                {
                    XElement appSettings = file.Root.Element("appSettings");
                    if (appSettings != null)
                    {
                        var e2 = appSettings.Elements("add").Where(t => t.Attribute("key") != null && t.Attribute("key").Value == "ConnectionAddr");
                        url = e2.First().Attribute("value").Value;

                        ssoSettings.NtfServiceUrl = !string.IsNullOrEmpty(url) ? url.Replace("//", "") : string.Empty;
                        var uri = new Uri("net.tcp:" + url);
                        port = uri.Port.ToString();
                    }
                }
                ssoSettings.NtfPort = port;
            }
            catch
            {
                return ssoSettings;
            }

            return ssoSettings;
        }
    }

    /// <summary>
    /// Plain holder for the values shown in the installer; every field is kept as a string, so Port
    /// and LoginTimeOutInterval are not validated as numbers.
    /// </summary>
    public class SsoSettings
    {
        public string Port { get; set; }
        public string ConnStr { get; set; }
        public string DbType { get; set; }
        public string LoginTimeOutInterval { get; set; }
        public string SsoServiceUrl { get; set; }

        public string NtfServiceUrl { get; set; }
        public string NtfPort { get; set; }
    }
}
