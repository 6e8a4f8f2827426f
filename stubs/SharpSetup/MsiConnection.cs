// Stand-in for SharpSetup's Windows Installer session: the installer properties, directory paths,
// installation mode and feature states, kept in memory.
using System.Collections.Generic;

namespace SharpSetup.Base
{
    public enum MsiInstallationModes
    {
        Install,
        Maintenance,
        UpdateContinue
    }

    public enum FeatureState
    {
        None,
        Unchanged,
        Local
    }

    public class Feature
    {
        public FeatureState State { get; set; }
    }

    public class MsiConnection
    {
        private static readonly MsiConnection instance = new MsiConnection();
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly Dictionary<string, string> paths = new Dictionary<string, string>();

        public static MsiConnection Instance
        {
            get { return instance; }
        }

        public MsiInstallationModes Mode { get; set; }

        public Dictionary<string, Feature> Features { get; } = new Dictionary<string, Feature>();

        /// <summary>
        /// As in Windows Installer, a property that was never set reads as an empty string.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : string.Empty;
        }

        public void SetProperty(string name, string value)
        {
            properties[name] = value;
        }

        public string GetPath(string directory)
        {
            string value;
            return paths.TryGetValue(directory, out value) ? value : string.Empty;
        }

        public void SetPath(string directory, string path)
        {
            paths[directory] = path;
        }
    }
}
