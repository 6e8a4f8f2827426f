/*
 * Collects the service port, the login timeout, the database type and a connection string, and on
 * MoveNext writes them to installer properties and to SettingsHelper.SsoAppSettings. The
 * connection string comes from a DataConnectionDialog and is post-processed for the chosen type.
 * For SQL Server the application name is set; for Oracle the "unicode" key is removed.
 * CheckCollation shows a collation choice only when the selected SQL catalog's check reports no
 * existing database. The chosen collation is kept in the "collation" wizard variable as "COLLATE
 * name" and read back to restore the selection. The step skips itself while ssoServiceFeature is
 * None and returns before adding its Name to "stepHistory".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DbSetup;
using Gui.Settings;
using Microsoft.Data.ConnectionUI;
using Dorlevel.Framework.SsoService.SsoContracts.Security;
using SharpSetup.Base;
using SharpSetup.UI.Forms;
using SharpSetup.UI.Forms.Modern;
using DataProvider = Microsoft.Data.ConnectionUI.DataProvider;
using DataSource = Microsoft.Data.ConnectionUI.DataSource;
using Environment = System.Environment;

namespace Gui
{
    [ToolboxItem(false)]
    public partial class ServiceConfigurationStep : ModernActionStep
    {
        private bool _movingNext;

        public ServiceConfigurationStep()
        {
           InitializeComponent();
           // Index 0 is SQL Server and 1 is Oracle throughout this class. Setting the index fires
           // ddlDbType_SelectedIndexChanged, which clears the connection string text.
           ddlDbType.SelectedIndex = 0;
           txtLoginTimeOutInterval.Text = "20";
           txtPort.Text = "2023";
        }

        private void btnConnString_Click(object sender, EventArgs e)
        {
            // A cancelled dialog yields null, so the current text is left unchanged.
            var connStr = ChangeConnectionString();
            if (!string.IsNullOrEmpty(connStr))
            {
                txtConnectionString.Text = connStr;
                CheckCollation();
            }
        }

        private void CheckCollation()
        {
            var connStrBuilder =
                new DbConnectionStringBuilder
                {
                    ConnectionString = txtConnectionString.Text
                };

            // Without a catalog there is no database to check, so the collation controls keep
            // their current visibility.
            if (!connStrBuilder.ContainsKey("initial catalog"))
            {
                return;
            }
            var databaseOps = new SqlServerOperations(txtConnectionString.Text);
            var dbExists = databaseOps.CheckDorlevelDb();
            if (dbExists)
            {
                lblCollation.Visible = false;
                cmbCollation.Visible = false;
                return;
            }
            lblCollation.Visible = true;
            cmbCollation.Visible = true;
            // The list holds the server's collation at index 0 and a fixed name at index 1;
            // clearing first keeps repeated calls from adding duplicates.
            var collation = databaseOps.GetCollation();
            if (cmbCollation.Items.Count > 0)
            {
                cmbCollation.Items.Clear();
            }
            cmbCollation.Items.Add(collation);
            cmbCollation.Items.Add("Turkish_CI_AS");
            // Example: a saved "COLLATE Turkish_CI_AS" matches "Turkish_CI_AS" at index 1,
            // case-insensitively. With no match the selection stays as it was, and when both items
            // match the later one wins.
            if (!string.IsNullOrEmpty(Wizard.GetVariable<string>("collation")))
            {
                for (var i = 0; i < cmbCollation.Items.Count; i++)
                {
                    if (string.Format("COLLATE {0}", cmbCollation.Items[i]).Equals(Wizard.GetVariable<string>("collation"), StringComparison.InvariantCultureIgnoreCase))
                    {
                        cmbCollation.SelectedIndex = i;
                    }
                }
            }
            else
            {
                cmbCollation.SelectedIndex = 0;
            }
        }

        private string ChangeConnectionString()
        {
            // The dialog is seeded from ddlDbType and the current text, so it opens on the
            // provider and settings already chosen.
            var connectionDialog = new DataConnectionDialog();
            connectionDialog.DataSources.Add(DataSource.SqlDataSource);
            connectionDialog.DataSources.Add(DataSource.OracleDataSource);
            connectionDialog.UnspecifiedDataSource.Providers.Add(DataProvider.SqlDataProvider);
            connectionDialog.UnspecifiedDataSource.Providers.Add(DataProvider.OracleDataProvider);
            connectionDialog.DataSources.Add(connectionDialog.UnspecifiedDataSource);
            connectionDialog.SelectedDataSource = GetActiveDataSourceType();
            connectionDialog.SelectedDataProvider = GetActiveDataProviderType();
            connectionDialog.ConnectionString = txtConnectionString.Text;

            if (DataConnectionDialog.Show(connectionDialog) == DialogResult.OK)
            {
                // Any source other than the SQL one, including the unspecified source, maps to
                // Oracle. If this changes the index, the handler clears the text box, and
                // btnConnString_Click then refills it with the returned string.
                ddlDbType.SelectedIndex = ReferenceEquals(connectionDialog.SelectedDataSource, DataSource.SqlDataSource) ? 0 : 1;
                var connStr = PostProcessConnectionString(connectionDialog.ConnectionString);
                // The property is written as soon as the dialog closes with OK, before MoveNext
                // writes it again.
                MsiConnection.Instance.SetProperty("CONNECTIONSTRING", connStr);
                return connStr;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty string for Oracle or for text that SqlConnectionStringBuilder cannot
        /// parse, and otherwise the string re-serialized by that builder.
        /// </summary>
        private string PreProcessConnectionString(string connectionString)
        {
            try
            {
                if (ddlDbType.SelectedIndex == 1)
                {
                    return string.Empty;
                }

                var connStrBuilder = new SqlConnectionStringBuilder(connectionString);

                return connStrBuilder.ConnectionString;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Branches on ddlDbType, which ChangeConnectionString has already updated from the
        /// dialog's selected source.
        /// </summary>
        private string PostProcessConnectionString(string connectionString)
        {
            if (ddlDbType.SelectedIndex == 0)
            {
                var connStrBuilder = new SqlConnectionStringBuilder(connectionString);
                connStrBuilder.ApplicationName = "NETSISSSO";
                return connStrBuilder.ConnectionString;
            }
            var connStrBuilderOracle = new DbConnectionStringBuilder
            {
                ConnectionString = connectionString
            };
            // The key is removed only when present, and the remaining keys pass through
            // DbConnectionStringBuilder unchanged.
            if (connStrBuilderOracle.ContainsKey("unicode"))
            {
                connStrBuilderOracle.Remove("unicode");
            }
            return connStrBuilderOracle.ConnectionString;       
        }

        private DataSource GetActiveDataSourceType()
        {
            return ddlDbType.SelectedIndex == 1 ? DataSource.OracleDataSource : DataSource.SqlDataSource;
        }

        private DataProvider GetActiveDataProviderType()
        {
            return ddlDbType.SelectedIndex == 1 ? DataProvider.OracleDataProvider : DataProvider.SqlDataProvider;
        }

        /// <summary>
        /// On validation failure e.Continue is set to false, so the wizard stays on this step.
        /// </summary>
        private void ServiceConfigurationStep_MoveNext(object sender, ChangeStepEventArgs e)
        {
            Wizard.SetVariable("movingBack", 0);
            if (_movingNext)
            {
                return;
            }
            var error = ValidateServiceInfo();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error,Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Continue = false;
            }
            MsiConnection.Instance.SetProperty("DBTYPE", ddlDbType.SelectedIndex == 0 ? "SqlServer" : "Oracle");
            MsiConnection.Instance.SetProperty("PORT", txtPort.Text);
            MsiConnection.Instance.SetProperty("CHECKEXPIREDLOGINTIME", txtLoginTimeOutInterval.Text);
            // The address is rebuilt from the port, so port 2023 on HOST1 gives
            // "HOST1:2023/DorlevelSsoService".
            MsiConnection.Instance.SetProperty("SSOSERVICEURL", string.Format("{0}:{1}/DorlevelSsoService",Environment.MachineName, txtPort.Text));
            // Parsing into a builder lets the password key be dropped further down without editing
            // the raw text.
            var connStrBuilder =
                new DbConnectionStringBuilder
                {
                    ConnectionString = txtConnectionString.Text
                };
            MsiConnection.Instance.SetProperty("CONNECTIONSTRING", connStrBuilder.ConnectionString);
            MsiConnection.Instance.SetProperty("ENCRYPTEDCONNECTIONSTRING", CipherUtility.Encrypt<AesManaged>(connStrBuilder.ConnectionString, false));
            
            // Unlike SSOSERVICEURL, this address starts with "//".
            SettingsHelper.SsoAppSettings.SsoServiceAddr = string.Format("//{0}:{1}/DorlevelSsoService", Environment.MachineName, txtPort.Text);
            SettingsHelper.SsoAppSettings.ConnectionString = connStrBuilder.ConnectionString;
            //remove unnecessary password value;
            if (connStrBuilder.ContainsKey("password"))
            {
                connStrBuilder.Remove("password");
            }
            // Copy of the connection string with any "password" key removed.
            SettingsHelper.SsoAppSettings.DisplayConnectionString = connStrBuilder.ConnectionString;
            // A collation is stored only while the selector is visible, which is when
            // CheckCollation found no existing database; otherwise it stores an empty string.
            Wizard.SetVariable<string>("collation", cmbCollation.Visible ? string.Format("COLLATE {0}", cmbCollation.SelectedItem) : string.Empty);
        }

        /// <summary>
        /// Collects every failed check rather than stopping at the first one, with each message on
        /// its own line; an empty result means the input is valid. The connection test runs even
        /// when earlier checks have failed.
        /// </summary>
        private string ValidateServiceInfo()
        {
            var error = new StringBuilder();
            if (string.IsNullOrEmpty(txtPort.Text))
            {
                error.Append(Properties.Resources.PortNumberMustBeEntered).Append(Environment.NewLine);
            }
            if (string.IsNullOrEmpty(txtConnectionString.Text))
            {
                error.Append(Properties.Resources.DatabaseConnectionMustBeConfigured).Append(Environment.NewLine);
            }
            if (string.IsNullOrEmpty(txtLoginTimeOutInterval.Text))
            {
                error.Append(Properties.Resources.LoginTimeoutIntervalMustBeEntered).Append(Environment.NewLine);
            }
            if ((ddlDbType.SelectedIndex == 0) && !string.IsNullOrEmpty(txtConnectionString.Text))
            {
                var connStrBuilder =
                new DbConnectionStringBuilder
                {
                    ConnectionString = txtConnectionString.Text
                };
                // A catalog is required only for SQL Server connection strings.
                if (!connStrBuilder.ContainsKey("initial catalog"))
                {
                    error.Append(Properties.Resources.PleaseSelectDatabase).Append(Environment.NewLine);
                }
            }
            if (!string.IsNullOrEmpty(txtConnectionString.Text))
            {
                var connStrBuilder =
                    new DbConnectionStringBuilder
                    {
                        ConnectionString = txtConnectionString.Text
                    };
                // Rejects server names such as "localhost,1433" or ".\SQLEXPRESS"; the prefix
                // match ignores case.
                if (connStrBuilder["data source"].ToString().StartsWith("localhost", StringComparison.InvariantCultureIgnoreCase) ||
                    connStrBuilder["data source"].ToString().StartsWith(".", StringComparison.InvariantCultureIgnoreCase))
                {
                    error.Append(Properties.Resources.LocalhostShouldNotBeUsedAsDbServer).Append(Environment.NewLine);
                }
            }

            // The operations class matches the type index, so the test uses the provider the
            // string was built for.
            IDbOperations dbOps;
            if (ddlDbType.SelectedIndex == 0)
            {
                dbOps = new SqlServerOperations(txtConnectionString.Text);
            }
            else
            {
              dbOps = new OracleOperations(txtConnectionString.Text);
            }

            if (!dbOps.TestConnection())
            {
                error.Append(Properties.Resources.CouldNotConnectToDatabase);
            }

            return error.ToString();
        }

        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys other than control keys, digits and '.' are rejected. Control keys are allowed
            // so that Backspace still works.
            if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || (e.KeyChar == '.')))
            {
                e.Handled = true;
            }

            // A second '.' is rejected when the text already contains one.
            if ((e.KeyChar == '.') && (((TextBox)sender).Text.IndexOf('.') > -1))
            {
                e.Handled = true;
            }
        }

        private void txtLoginTimeOutInterval_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || (e.KeyChar == '.')))
            {
                e.Handled = true;
            }

            if ((e.KeyChar == '.') && (((TextBox)sender).Text.IndexOf('.') > -1))
            {
                e.Handled = true;
            }
        }

        private void ServiceConfigurationStep_Entering(object sender, ChangeStepEventArgs e)
        {
            _movingNext = false;
            // Settings are loaded only once; later entries reuse SsoAppSettings.
            if (SettingsHelper.SsoAppSettings == null)
            {
                SettingsHelper.GetSettings();
            }
            if (MsiConnection.Instance.Features["ssoServiceFeature"].State == FeatureState.None)
            {
                // Same skip rule as the address step, but keyed on state None and returning before
                // the history entry is added.
                if (Wizard.GetVariable<int>("movingBack") == 1)
                {
                    Wizard.BackStep();
                    return;
                }
                Wizard.SetVariable("movingBack", 0);
                _movingNext = true;
                Wizard.NextStep();
                return;
            }
            Wizard.GetVariable<List<string>>("stepHistory").Add(Name);

            txtPort.Text = SettingsHelper.Port;
            // A DBTYPE still equal to "dbtype" counts as unset and falls back to
            // SettingsHelper.DbType. Otherwise "SqlServer" gives 0 and any other value gives 1.
            // This runs before the connection text is set, because an index change clears that
            // text.
            ddlDbType.SelectedIndex = MsiConnection.Instance.GetProperty("DBTYPE") == "dbtype" ? SettingsHelper.DbType : MsiConnection.Instance.GetProperty("DBTYPE") == "SqlServer" ? 0 : 1;
            txtConnectionString.Text = SettingsHelper.ConnectionString;
            txtLoginTimeOutInterval.Text = SettingsHelper.SsoAppSettings.LoginTimeout.ToString();
            // A CONNECTIONSTRING still equal to "connstr" counts as unset, and the saved setting
            // is used. Otherwise the property's value, set by an earlier dialog or MoveNext,
            // replaces the text set from SettingsHelper two lines above.
            var connStr = MsiConnection.Instance.GetProperty("CONNECTIONSTRING") == "connstr" ? SettingsHelper.ConnectionString : MsiConnection.Instance.GetProperty("CONNECTIONSTRING");
            txtConnectionString.Text = connStr;
            // Refreshes the collation controls for the restored connection string.
            CheckCollation();
        }

        private void ddlDbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblDbHelp.Visible = (ddlDbType.SelectedIndex == 0);
            // Clearing here discards a string built for the previously selected database type.
            txtConnectionString.Text = string.Empty;
        }

        private void ServiceConfigurationStep_MoveBack(object sender, ChangeStepEventArgs e)
        {
            // Read by the previous step's Entering, so a skipped step keeps moving backward.
            Wizard.SetVariable("movingBack", 1);
        }
    }
}
