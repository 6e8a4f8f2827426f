/*
 * Lets the user enter or discover a service address, optionally test it over net.tcp, and store it
 * in the installer property SSOSERVICEURL. Entering skips the step when the ssoServiceFeature
 * state is Unchanged. The skip goes back or forward depending on the "movingBack" wizard variable,
 * which MoveBack sets to 1 and MoveNext resets to 0. _movingNext marks an automatic forward skip,
 * so that MoveNext then returns before testing the address.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using DbSetup;
using Gui.Settings;
using SharpSetup.Base;
using SharpSetup.UI.Forms;
using SharpSetup.UI.Forms.Modern;

namespace Gui
{
    public partial class ServiceAddressConfigurationStep : ModernActionStep
    {
        /// <summary>
        /// Set true just before Entering calls Wizard.NextStep, so that MoveNext returns early;
        /// Entering clears it each time the step is entered.
        /// </summary>
        private bool _movingNext;

        public ServiceAddressConfigurationStep()
        {
            InitializeComponent();
            txtSsoServiceUrl.Text = Environment.MachineName + ":2023/DorlevelSsoService";
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            if (TestService())
            {
                MessageBox.Show(Properties.Resources.ServiceTestSucceeded, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            MessageBox.Show(Properties.Resources.ServiceTestFailed, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ServiceAddressConfigurationStep_MoveNext(object sender, ChangeStepEventArgs e)
        {
            Wizard.SetVariable("movingBack", 0);
            if (_movingNext)
            {
                return;
            }
            // The address is tested only when the feature's state is changing; with an Unchanged
            // feature any text is accepted.
            if (MsiConnection.Instance.Features["ssoServiceFeature"].State != FeatureState.Unchanged && TestService() == false)
            {
                MessageBox.Show(Properties.Resources.ServiceTestFailed, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Continue = false;
                return;
            }
            SettingsHelper.GetSettings();
            MsiConnection.Instance.SetProperty("SSOSERVICEURL", txtSsoServiceUrl.Text);
        }

        private bool TestService()
        {
            try
            {
                // ServiceManager.ServiceUrl is shared static state, so the tested address stays
                // set after this call.
                ServiceManager.ServiceUrl = "net.tcp://" + txtSsoServiceUrl.Text;

                return ServiceManager.CheckService();

            }
            catch (Exception)
            {
                // A failed attempt resets the channel factory before the test is reported as
                // failed.
                ServiceManager.ResetChannelFactory();
                return false;
            }
        }

        private void ServiceAddressConfigurationStep_Entering(object sender, ChangeStepEventArgs e)
        {
            _movingNext = false;
            if (MsiConnection.Instance.Features["ssoServiceFeature"].State == FeatureState.Unchanged)
            {
                if (Wizard.GetVariable<int>("movingBack") == 1)
                {
                    // Continues the user's backward movement, so a skipped step does not stop the
                    // Back button.
                    Wizard.BackStep();
                }
                else
                {
                    Wizard.SetVariable("movingBack", 0);
                    _movingNext = true;
                    Wizard.NextStep();
                }
            }
            Wizard.GetVariable<System.Collections.Generic.List<string>>("stepHistory").Add(Name);
        }

        private void btnFindService_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // A null result means nothing was found. A single address is filled in directly.
            // Several addresses are offered in a dialog.
            string[] result = ServiceManager.FindSsoService();
            Cursor.Current = Cursors.Default;
            if (result != null)
            {
                if (result.Length == 1)
                {
                    txtSsoServiceUrl.Text = result[0];
                }
                else
                {
                    var dlg = new ServiceDiscoveryDialog(result)
                    {
                        StartPosition = FormStartPosition.CenterParent
                    };

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        txtSsoServiceUrl.Text = dlg.selectedAddress;
                    }
                    // Forms shown with ShowDialog are not disposed on close, so the dialog is
                    // disposed here.
                    dlg.Dispose();
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.ServiceNotFound, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ServiceAddressConfigurationStep_MoveBack(object sender, ChangeStepEventArgs e)
        {
            // Read by the next step's Entering, so a skipped step keeps moving backward.
            Wizard.SetVariable("movingBack", 1);
        }
    }
}
