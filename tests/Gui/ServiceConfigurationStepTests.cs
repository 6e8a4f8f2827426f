using System;
using System.Linq;
using System.Windows.Forms;
using DbSetup;
using Gui.Settings;
using Microsoft.Data.ConnectionUI;
using SharpSetup.Base;
using Xunit;

namespace Tests.Gui
{
    [Collection("Gui")]
    public class ServiceConfigurationStepTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so every test
        /// starts from Welcome with the properties SetupWizard sets.
        /// </summary>
        private readonly SetupWizard setup = new SetupWizard(FeatureState.Unchanged);

        public void Dispose()
        {
            setup.Dispose();
        }

        private T Find<T>(string name) where T : Control
        {
            return SetupWizard.Find<T>(setup.ConfigStep, name);
        }

        // No database server answers at these addresses, so every case ends with
        // CouldNotConnectToDatabase.
        [Theory]
        [InlineData(0, "", "", "", new[] { "PortNumberMustBeEntered", "DatabaseConnectionMustBeConfigured", "LoginTimeoutIntervalMustBeEntered", "CouldNotConnectToDatabase" })]
        [InlineData(0, "2023", "Data Source=localhost;Initial Catalog=Sso;Connect Timeout=1", "20", new[] { "LocalhostShouldNotBeUsedAsDbServer", "CouldNotConnectToDatabase" })]
        [InlineData(0, "2023", @"Data Source=.\SQLEXPRESS;Initial Catalog=Sso;Connect Timeout=1", "20", new[] { "LocalhostShouldNotBeUsedAsDbServer", "CouldNotConnectToDatabase" })]
        [InlineData(0, "2023", "Data Source=127.0.0.1,1;Connect Timeout=1", "20", new[] { "PleaseSelectDatabase", "CouldNotConnectToDatabase" })]
        [InlineData(0, "2023", "Data Source=127.0.0.1,1;Initial Catalog=Sso;Connect Timeout=1", "20", new[] { "CouldNotConnectToDatabase" })]
        [InlineData(1, "2023", "Data Source=127.0.0.1/orcl;User Id=sso", "20", new[] { "CouldNotConnectToDatabase" })]
        public void NextReportsEachValidationErrorAndStays(int dbType, string port, string connectionString, string loginTimeout, string[] errors)
        {
            // One Next reaches ConfigStep, as the address step is skipped.
            setup.Wizard.NextStep();
            // Index 0 is SQL Server and 1 is Oracle, as DBTYPE Oracle selecting 1 and the "Sql"
            // dialog row selecting 0 show below.
            Find<ComboBox>("ddlDbType").SelectedIndex = dbType;
            Find<TextBox>("txtPort").Text = port;
            Find<TextBox>("txtConnectionString").Text = connectionString;
            Find<TextBox>("txtLoginTimeOutInterval").Text = loginTimeout;

            // All errors come in one box, one per line in the listed order, so Texts.Of joins them
            // into a single expected string. With the first row, four messages make one entry.
            // Localhost and .\SQLEXPRESS both give LocalhostShouldNotBeUsedAsDbServer, a SQL
            // string without Initial Catalog gives PleaseSelectDatabase, and the Oracle row gives
            // only the connection failure.
            Assert.Equal(new[] { Texts.Of(errors) }, Modal.Answer(setup.Wizard.NextStep));
            // Any message keeps the wizard on the step.
            Assert.Same(setup.ConfigStep, setup.Wizard.CurrentStep);
        }

        [Fact]
        public void EnteringShowsTheInstallerPropertiesAndNextWritesPropertiesAndSettings()
        {
            var msi = MsiConnection.Instance;
            // The step reads DBTYPE and CONNECTIONSTRING when it is entered, so they must be set
            // before NextStep.
            msi.SetProperty("DBTYPE", "Oracle");
            msi.SetProperty("CONNECTIONSTRING", "Data Source=orcl;User Id=sso;Password=pw");
            setup.Wizard.NextStep();
            // DBTYPE Oracle selects index 1.
            Assert.Equal(1, Find<ComboBox>("ddlDbType").SelectedIndex);
            Assert.Equal("Data Source=orcl;User Id=sso;Password=pw", Find<TextBox>("txtConnectionString").Text);
            Find<TextBox>("txtPort").Text = "2100";
            Find<TextBox>("txtLoginTimeOutInterval").Text = "15";

            // The properties are written although the connection test fails.
            Assert.Equal(new[] { Texts.Of("CouldNotConnectToDatabase") }, Modal.Answer(setup.Wizard.NextStep));
            // The stored form is the entered string lower-cased: "Data Source=orcl;User
            // Id=sso;Password=pw" becomes this.
            const string stored = "data source=orcl;user id=sso;password=pw";
            Assert.Equal("Oracle", msi.GetProperty("DBTYPE"));
            Assert.Equal("2100", msi.GetProperty("PORT"));
            Assert.Equal("15", msi.GetProperty("CHECKEXPIREDLOGINTIME"));
            // Built from the machine name and the port, e.g. MachineName +
            // ":2100/DorlevelSsoService".
            Assert.Equal(Environment.MachineName + ":2100/DorlevelSsoService", msi.GetProperty("SSOSERVICEURL"));
            Assert.Equal(stored, msi.GetProperty("CONNECTIONSTRING"));
            // Only checks that the property is Base64 whose bytes outnumber the stored string's
            // characters; the cipher text itself is not compared.
            Assert.True(Convert.FromBase64String(msi.GetProperty("ENCRYPTEDCONNECTIONSTRING")).Length > stored.Length);
            // The settings' address is the property's value with "//" in front.
            Assert.Equal("//" + Environment.MachineName + ":2100/DorlevelSsoService", SettingsHelper.SsoAppSettings.SsoServiceAddr);
            Assert.Equal(stored, SettingsHelper.SsoAppSettings.ConnectionString);
            // The display form is the stored string without its password part.
            Assert.Equal("data source=orcl;user id=sso", SettingsHelper.SsoAppSettings.DisplayConnectionString);
            // The collation variable is the empty string here.
            Assert.Equal(string.Empty, setup.Wizard.GetVariable<string>("collation"));
        }

        [Theory]
        [InlineData("Sql", "Data Source=db1;User ID=sa", 0, "Data Source=db1;User ID=sa;Application Name=NETSISSSO")]
        [InlineData("Oracle", "Data Source=orcl;User Id=sso;Unicode=True", 1, "data source=orcl;user id=sso")]
        [InlineData(null, "Data Source=db1;User ID=sa", 0, null)]
        public void TheConnectionDialogsStringIsPostProcessedByDatabaseType(string source, string entered, int dbType, string expected)
        {
            setup.Wizard.NextStep();
            // PerformClick opens the connection dialog modally. Modal.Answer hands it to the
            // lambda, and setting DialogResult closes it.
            Modal.Answer(Find<Button>("btnConnString").PerformClick, form =>
            {
                var dialog = (DataConnectionDialog)form;
                dialog.ConnectionString = entered;
                // A null source cancels, so nothing is taken from the dialog.
                if (source == null)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                dialog.SelectedDataSource = source == "Sql" ? DataSource.SqlDataSource : DataSource.OracleDataSource;
                dialog.DialogResult = DialogResult.OK;
            });

            // SQL keeps the case and gains ";Application Name=NETSISSSO"; Oracle is lower-cased
            // and loses "Unicode=True".
            Assert.Equal(dbType, Find<ComboBox>("ddlDbType").SelectedIndex);
            // After a cancel the box stays empty; otherwise it holds the reworked string without
            // any Next.
            Assert.Equal(expected ?? string.Empty, Find<TextBox>("txtConnectionString").Text);
            // After a cancel the property keeps the "connstr" that SetupWizard set; after OK it is
            // written as soon as the dialog closes.
            Assert.Equal(expected ?? "connstr", MsiConnection.Instance.GetProperty("CONNECTIONSTRING"));
        }

        // The stand-in SQL Server holds SsoDb. The picker offers a new database the server's
        // collation and Turkish_CI_AS, and the second is picked.
        [Theory]
        [InlineData("SsoDb", false, "")]
        [InlineData("NewDb", true, "COLLATE Turkish_CI_AS")]
        public void AReachableServerPassesAndANewDatabaseGetsTheCollationPicked(string database, bool picker, string collation)
        {
            var connectionString = SqlServerStandIn.ConnectionString(database);
            // True just for SsoDb; the picker is expected exactly when this check is false.
            Assert.Equal(!picker, new SqlServerOperations(connectionString).CheckDorlevelDb());
            setup.Wizard.NextStep();
            Modal.Answer(Find<Button>("btnConnString").PerformClick, form =>
            {
                var dialog = (DataConnectionDialog)form;
                dialog.ConnectionString = connectionString;
                dialog.SelectedDataSource = DataSource.SqlDataSource;
                dialog.DialogResult = DialogResult.OK;
            });
            var collations = Find<ComboBox>("cmbCollation");
            // The collation box is shown only for a database the server lacks.
            Assert.Equal(picker, collations.Visible);
            if (picker)
            {
                // The server's collation comes first and Turkish_CI_AS second; index 1 picks
                // Turkish_CI_AS.
                Assert.Equal(new[] { "SQL_Latin1_General_CP1_CI_AS", "Turkish_CI_AS" }, collations.Items.Cast<string>());
                collations.SelectedIndex = 1;
            }

            // With a reachable server, Next opens no window and moves on to Ready.
            Assert.Empty(Modal.Answer(setup.Wizard.NextStep));
            Assert.Equal("Ready", setup.Wizard.CurrentStep.Name);
            // A new database gets a COLLATE clause; the existing one leaves the variable empty.
            Assert.Equal(collation, setup.Wizard.GetVariable<string>("collation"));
        }
    }
}
