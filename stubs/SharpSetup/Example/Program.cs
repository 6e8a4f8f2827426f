// Stand-in for the setup program built on SharpSetup: sets the installer session up as the
// installer would, then shows the wizard with the two service steps of 001_Gui.
// When the wizard closes it prints the installer properties the steps set and the wizard variable
// collation, one per line.
// Arguments, all optional: mode (Install, Maintenance, UpdateContinue; default Install),
// ssoServiceFeature's state (None, Unchanged, Local; default Local), the SSO service's files path
// and the notification service's files path (default: the current folder).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SharpSetup.Base;
using SharpSetup.UI.Forms;

namespace SetupExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var msi = MsiConnection.Instance;
            msi.Mode = args.Length > 0 ? (MsiInstallationModes)Enum.Parse(typeof(MsiInstallationModes), args[0], true) : MsiInstallationModes.Install;
            var state = args.Length > 1 ? (FeatureState)Enum.Parse(typeof(FeatureState), args[1], true) : FeatureState.Local;
            msi.Features["ssoServiceFeature"] = new Feature { State = state };
            msi.SetPath("ServiceFilesPath", args.Length > 2 ? args[2] : Environment.CurrentDirectory);
            msi.SetPath("NtfServiceFilesPath", args.Length > 3 ? args[3] : Environment.CurrentDirectory);
            // "dbtype" and "connstr" are the installer's placeholders for "not set yet".
            msi.SetProperty("DBTYPE", "dbtype");
            msi.SetProperty("CONNECTIONSTRING", "connstr");
            msi.SetProperty("REINSTALLLIST", string.Empty);

            Application.EnableVisualStyles();
            var wizard = new Wizard();
            wizard.SetVariable("stepHistory", new List<string>());
            wizard.AddStep(new Gui.ServiceAddressConfigurationStep());
            wizard.AddStep(new Gui.ServiceConfigurationStep());
            wizard.Start();
            Application.Run(wizard);

            // The values the installer goes on to use, as the steps left them.
            foreach (var name in new[] { "SSOSERVICEURL", "DBTYPE", "PORT", "CHECKEXPIREDLOGINTIME", "CONNECTIONSTRING", "ENCRYPTEDCONNECTIONSTRING" })
            {
                Console.WriteLine("{0}={1}", name, msi.GetProperty(name));
            }
            Console.WriteLine("collation={0}", wizard.GetVariable<string>("collation"));
        }
    }
}
