// Stand-in for Microsoft.Data.ConnectionUI's data sources and data providers: the SQL Server and
// Oracle sources, each with its provider, and the unspecified source that takes any provider.
using System.Collections.Generic;

namespace Microsoft.Data.ConnectionUI
{
    public class DataProvider
    {
        public static readonly DataProvider SqlDataProvider = new DataProvider(".NET Framework Data Provider for SQL Server");
        public static readonly DataProvider OracleDataProvider = new DataProvider(".NET Framework Data Provider for Oracle");

        private DataProvider(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class DataSource
    {
        public static readonly DataSource SqlDataSource = new DataSource("Microsoft SQL Server", DataProvider.SqlDataProvider);
        public static readonly DataSource OracleDataSource = new DataSource("Oracle Database", DataProvider.OracleDataProvider);

        internal DataSource(string displayName, params DataProvider[] providers)
        {
            DisplayName = displayName;
            Providers = new List<DataProvider>(providers);
        }

        public string DisplayName { get; }

        public ICollection<DataProvider> Providers { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
