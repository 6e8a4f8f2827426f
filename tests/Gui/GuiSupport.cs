using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Transactions;
using System.Windows.Forms;
using Gui;
using Gui.Settings;
using SharpSetup.Base;
using SharpSetup.UI.Forms;
using SharpSetup.UI.Forms.Modern;
using SqlServer;
using Xunit;

namespace Tests.Gui
{
    /// <summary>
    /// The Gui tests share the installer session and the settings, so they run one at a time and
    /// apart from the other tests.
    /// </summary>
    [CollectionDefinition("Gui", DisableParallelization = true)]
    public class GuiCollection
    {
    }

    /// <summary>
    /// The setup as the example program builds it, between a step before and a step after the two
    /// service steps, shown and entered at the first step.
    /// </summary>
    internal class SetupWizard : IDisposable
    {
        public readonly Wizard Wizard = new Wizard();
        public readonly ServiceAddressConfigurationStep AddressStep = new ServiceAddressConfigurationStep();
        public readonly ServiceConfigurationStep ConfigStep = new ServiceConfigurationStep();
        public readonly List<string> History = new List<string>();

        public SetupWizard(FeatureState state)
        {
            var msi = MsiConnection.Instance;
            msi.Mode = MsiInstallationModes.Install;
            msi.Features["ssoServiceFeature"] = new Feature { State = state };
            foreach (var name in new[] { "SSOSERVICEURL", "PORT", "CHECKEXPIREDLOGINTIME", "ENCRYPTEDCONNECTIONSTRING" })
            {
                msi.SetProperty(name, string.Empty);
            }
            msi.SetProperty("DBTYPE", "dbtype");
            msi.SetProperty("CONNECTIONSTRING", "connstr");
            SettingsHelper.SsoAppSettings = null;
            Wizard.SetVariable("stepHistory", History);
            Wizard.AddStep(new ModernActionStep { Name = "Welcome" });
            Wizard.AddStep(AddressStep);
            Wizard.AddStep(ConfigStep);
            Wizard.AddStep(new ModernActionStep { Name = "Ready" });
            Wizard.Start();
            Wizard.Show();
        }

        public void Dispose()
        {
            Wizard.Dispose();
            // Mono's WCF leaves an ambient transaction on the thread when a service test fails to
            // connect, and SqlClient would then enlist the next connection in it.
            Transaction.Current = null;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls[name];
        }
    }

    internal static class Modal
    {
        /// <summary>
        /// Runs body and answers each modal window it opens, as nobody can click under Xvfb: a
        /// message box is closed and its text returned, any other window goes to answer.
        /// </summary>
        public static List<string> Answer(Action body, Action<Form> answer = null)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>();
            var messageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                    {
                        if (messageText.DeclaringType.IsInstanceOfType(form))
                        {
                            messages.Add((string)messageText.GetValue(form));
                            form.Close();
                        }
                        else
                        {
                            answer(form);
                        }
                    }
                };
                timer.Start();
                body();
            }
            return messages;
        }
    }

    internal static class Texts
    {
        private static readonly ResourceManager Resources = new ResourceManager("Gui.Properties.Resources", typeof(NSetupHelper).Assembly);

        /// <summary>
        /// The messages of Gui's Properties/Resources.resx, one line each as the steps join them.
        /// </summary>
        public static string Of(params string[] names)
        {
            return string.Join(Environment.NewLine, names.Select(Resources.GetString));
        }
    }

    internal static class ServiceConfigs
    {
        /// <summary>
        /// Writes both services' config files as an installation leaves them, in a folder that
        /// becomes both services' files path.
        /// </summary>
        public static void Write(string ssoAddress, string connectionString, string loginTimeout, string ntfAddress)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServiceConfigs");
            Directory.CreateDirectory(folder);
            Func<string, string, string> add = (key, value) => string.Format("<add key=\"{0}\" value=\"{1}\" />", key, SecurityElement.Escape(value));
            File.WriteAllText(Path.Combine(folder, "Dorlevel.Services.SsoService.exe.config"),
                "<configuration><appSettings>" + add("CheckExpiredLoginTime", loginTimeout) + add("ConnectionAddr", ssoAddress) + add("ConnectionString", connectionString) + "</appSettings></configuration>");
            File.WriteAllText(Path.Combine(folder, "Dorlevel.Services.NtfService.exe.config"),
                "<configuration><appSettings>" + add("ConnectionAddr", ntfAddress) + "</appSettings></configuration>");
            MsiConnection.Instance.SetPath("ServiceFilesPath", folder);
            MsiConnection.Instance.SetPath("NtfServiceFilesPath", folder);
        }
    }

    internal static class SqlServerStandIn
    {
        private static readonly Lazy<TdsServer> Server = new Lazy<TdsServer>(() =>
        {
            var server = new TdsServer(0, new[] { "SsoDb" });
            server.Start();
            return server;
        });

        /// <summary>
        /// A connection string to a database on the stand-in SQL Server, which is started once, on
        /// a free port of 127.0.0.1, and holds the database SsoDb.
        /// </summary>
        public static string ConnectionString(string database)
        {
            return string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID=sa;Password=x", Server.Value.Port, database);
        }
    }
}
