/*
 * Checks how the setup helpers read an existing service configuration, depending on the installer
 * mode and the REINSTALLLIST property. Each test first writes configuration through ServiceConfigs
 * or sets values on MsiConnection.Instance, which other tests share, so the Gui collection keeps
 * these tests from running at the same time as the other Gui tests.
 */
using Gui;
using Gui.Settings;
using SharpSetup.Base;
using Xunit;

namespace Tests.Gui
{
    [Collection("Gui")]
    public class SetupHelperTests
    {
        [Theory]
        [InlineData(MsiInstallationModes.Maintenance, true)]
        [InlineData(MsiInstallationModes.UpdateContinue, true)]
        [InlineData(MsiInstallationModes.Install, false)]
        public void CheckForExistingConfigurationReadsBothServicesConfigsOnlyInMaintenance(MsiInstallationModes mode, bool reads)
        {
            // Arguments go to the SSO service URL, connection string, login timeout and
            // notification service URL; the URLs are expected back without their leading "//".
            ServiceConfigs.Write("//host1:2100/DorlevelSsoService", "Data Source=db1;Initial Catalog=Sso", "7", "//host1:2200/DorlevelNtfService");
            MsiConnection.Instance.Mode = mode;

            var settings = NSetupHelper.CheckForExistingConfiguration();

            // Maintenance and UpdateContinue take the ports from the written URLs (2100, 2200) and
            // the stored values; Install ignores them and yields defaults, port 2023 and timeout
            // 20. DbType is SqlServer in both cases.
            var expected = reads
                ? new[] { "2100", "host1:2100/DorlevelSsoService", "Data Source=db1;Initial Catalog=Sso", "7", "SqlServer", "2200", "host1:2200/DorlevelNtfService" }
                : new[] { "2023", "", "", "20", "SqlServer", "", "" };
            Assert.Equal(expected, new[] { settings.Port, settings.SsoServiceUrl, settings.ConnStr, settings.LoginTimeOutInterval, settings.DbType, settings.NtfPort, settings.NtfServiceUrl });
        }

        /// <summary>
        /// The list is comma-separated and must hold the whole name: "ssoServiceFeatureOld" starts
        /// with the name but must not match, and an empty list gives false.
        /// </summary>
        [Theory]
        [InlineData("ntfServiceFeature,ssoServiceFeature", true)]
        [InlineData("ssoServiceFeatureOld,ntfServiceFeature", false)]
        [InlineData("", false)]
        public void CheckFeatureReInstallingLooksForTheWholeNameInTheReinstallList(string list, bool expected)
        {
            MsiConnection.Instance.SetProperty("REINSTALLLIST", list);

            Assert.Equal(expected, NSetupHelper.CheckFeatureReInstalling("ssoServiceFeature"));
        }

        [Fact]
        public void GetSettingsTakesTheExistingOracleConfiguration()
        {
            ServiceConfigs.Write("//host1:2100/DorlevelSsoService", "Data Source=orcl;User Id=sso;Password=pw", "7", "//host1:2200/DorlevelNtfService");
            MsiConnection.Instance.Mode = MsiInstallationModes.Maintenance;

            // GetSettings fills the static SettingsHelper properties; this connection string is
            // expected to give DbType 1, and the display string drops the password and is
            // lower-cased.
            SettingsHelper.GetSettings();

            Assert.Equal("2100", SettingsHelper.Port);
            Assert.Equal(1, SettingsHelper.DbType);
            Assert.Equal("Data Source=orcl;User Id=sso;Password=pw", SettingsHelper.ConnectionString);
            Assert.Equal("host1:2100/DorlevelSsoService", SettingsHelper.SsoAppSettings.SsoServiceAddr);
            Assert.Equal("Data Source=orcl;User Id=sso;Password=pw", SettingsHelper.SsoAppSettings.ConnectionString);
            Assert.Equal("data source=orcl;user id=sso", SettingsHelper.SsoAppSettings.DisplayConnectionString);
            Assert.Equal(7, SettingsHelper.SsoAppSettings.LoginTimeout);
        }
    }
}
