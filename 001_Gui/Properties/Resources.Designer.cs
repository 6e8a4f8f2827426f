namespace Gui.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Gui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string ServiceTestSucceeded
        {
            get { return ResourceManager.GetString("ServiceTestSucceeded"); }
        }

        internal static string ServiceTestFailed
        {
            get { return ResourceManager.GetString("ServiceTestFailed"); }
        }

        internal static string ServiceNotFound
        {
            get { return ResourceManager.GetString("ServiceNotFound"); }
        }

        internal static string Error
        {
            get { return ResourceManager.GetString("Error"); }
        }

        internal static string PortNumberMustBeEntered
        {
            get { return ResourceManager.GetString("PortNumberMustBeEntered"); }
        }

        internal static string DatabaseConnectionMustBeConfigured
        {
            get { return ResourceManager.GetString("DatabaseConnectionMustBeConfigured"); }
        }

        internal static string LoginTimeoutIntervalMustBeEntered
        {
            get { return ResourceManager.GetString("LoginTimeoutIntervalMustBeEntered"); }
        }

        internal static string PleaseSelectDatabase
        {
            get { return ResourceManager.GetString("PleaseSelectDatabase"); }
        }

        internal static string LocalhostShouldNotBeUsedAsDbServer
        {
            get { return ResourceManager.GetString("LocalhostShouldNotBeUsedAsDbServer"); }
        }

        internal static string CouldNotConnectToDatabase
        {
            get { return ResourceManager.GetString("CouldNotConnectToDatabase"); }
        }
    }
}
