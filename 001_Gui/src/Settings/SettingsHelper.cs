using System.Data.Common;
using Dorlevel.Framework.SsoService.SsoContracts.DTO;

namespace Gui.Settings
{
    /// <summary>
    /// The service settings the setup steps start from: an existing installation's configuration
    /// in maintenance mode, the defaults otherwise (see NSetupHelper.CheckForExistingConfiguration).
    /// </summary>
    public static class SettingsHelper
    {
        public static SsoAppSettingsDTO SsoAppSettings;

        public static string Port;

        /// <summary>
        /// Index of the database type in the step's list: 0 SQL Server, 1 Oracle.
        /// </summary>
        public static int DbType;

        public static string ConnectionString;

        public static void GetSettings()
        {
            var ssoSettings = NSetupHelper.CheckForExistingConfiguration();
            int loginTimeout;
            int.TryParse(ssoSettings.LoginTimeOutInterval, out loginTimeout);
            // The displayed copy leaves the password out, as the configuration step does.
            var displayBuilder = new DbConnectionStringBuilder { ConnectionString = ssoSettings.ConnStr };
            displayBuilder.Remove("password");

            Port = ssoSettings.Port;
            DbType = ssoSettings.DbType == "Oracle" ? 1 : 0;
            ConnectionString = ssoSettings.ConnStr;
            SsoAppSettings = new SsoAppSettingsDTO
            {
                SsoServiceAddr = ssoSettings.SsoServiceUrl,
                ConnectionString = ssoSettings.ConnStr,
                DisplayConnectionString = displayBuilder.ConnectionString,
                LoginTimeout = loginTimeout
            };
        }
    }
}
