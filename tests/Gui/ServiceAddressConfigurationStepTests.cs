/*
 * Checks the address step of the wizard that SetupWizard builds, using the ssoServiceFeature state
 * held in MsiConnection.Instance. With state None, Next tests the entered address against the
 * service. On a failure the wizard stays on the step, and Modal.Answer returns the text of the
 * message box it closed. With state Unchanged, Next stores the address without a test, and a
 * wizard started in that state passes the step in both directions.
 */
using System;
using System.Windows.Forms;
using SharpSetup.Base;
using Xunit;

namespace Tests.Gui
{
    [Collection("Gui")]
    public class ServiceAddressConfigurationStepTests
    {
        [Fact]
        public void NextTestsTheServiceWhileTheFeatureChangesAndStoresTheAddressUntestedWhenUnchanged()
        {
            using (var setup = new SetupWizard(FeatureState.None))
            {
                // Leaves Welcome; with state None the address step is shown rather than skipped.
                setup.Wizard.NextStep();
                Assert.Same(setup.AddressStep, setup.Wizard.CurrentStep);
                // Nothing listens on port 1, so the service test fails and the step stays.
                var address = "127.0.0.1:1/DorlevelSsoService";
                SetupWizard.Find<TextBox>(setup.AddressStep, "txtSsoServiceUrl").Text = address;

                // The single failure message box is closed and its text returned, so the list
                // holds exactly one entry. SSOSERVICEURL keeps the empty value SetupWizard gave
                // it, because nothing is stored when the test fails.
                Assert.Equal(new[] { Texts.Of("ServiceTestFailed") }, Modal.Answer(setup.Wizard.NextStep));
                Assert.Same(setup.AddressStep, setup.Wizard.CurrentStep);
                Assert.Equal(string.Empty, MsiConnection.Instance.GetProperty("SSOSERVICEURL"));

                // Changing the state while on the step makes the next Next store the address as
                // entered, with no service test and so no window.
                MsiConnection.Instance.Features["ssoServiceFeature"].State = FeatureState.Unchanged;
                Assert.Empty(Modal.Answer(setup.Wizard.NextStep));
                Assert.Equal(address, MsiConnection.Instance.GetProperty("SSOSERVICEURL"));
                Assert.Same(setup.ConfigStep, setup.Wizard.CurrentStep);
            }
        }

        [Fact]
        public void AnUnchangedFeatureSkipsTheStepForwardAndBack()
        {
            using (var setup = new SetupWizard(FeatureState.Unchanged))
            {
                setup.Wizard.NextStep();
                // Started with state Unchanged, Next from Welcome passes the address step and
                // lands on ConfigStep without setting SSOSERVICEURL.
                Assert.Same(setup.ConfigStep, setup.Wizard.CurrentStep);
                Assert.Equal(string.Empty, MsiConnection.Instance.GetProperty("SSOSERVICEURL"));

                // Back from ConfigStep also passes the address step and lands on Welcome.
                setup.Wizard.BackStep();
                Assert.Equal("Welcome", setup.Wizard.CurrentStep.Name);
                // The skipped step records itself after the step it skipped to.
                Assert.Equal(new[] { "ServiceConfigurationStep", "ServiceAddressConfigurationStep", "ServiceAddressConfigurationStep" }, setup.History);
            }
        }
    }
}
