/*
 * Opens the service discovery dialog on two addresses and checks that choosing the second list
 * entry ends the dialog with OK and leaves that entry in selectedAddress.
 */
using System.Windows.Forms;
using Gui;
using Xunit;

namespace Tests.Gui
{
    [Collection("Gui")]
    public class ServiceDiscoveryDialogTests
    {
        [Fact]
        public void PickingAnAddressClosesTheDialogWithThatAddress()
        {
            var dialog = new ServiceDiscoveryDialog(new[] { "host1:2023/DorlevelSsoService", "host2:2023/DorlevelSsoService" });
            var result = DialogResult.None;

            // Setting SelectedIndex on the list box named lstServiceAddresses is the only action
            // taken on the shown form; ShowDialog is expected to return OK after it.
            Modal.Answer(() => result = dialog.ShowDialog(), form => ((ListBox)form.Controls["lstServiceAddresses"]).SelectedIndex = 1);

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("host2:2023/DorlevelSsoService", dialog.selectedAddress);
        }
    }
}
