using System;
using System.Data.SqlClient;

namespace DbSetup
{
    public class SqlServerOperations : IDbOperations
    {
        private readonly string _connectionString;

        public SqlServerOperations(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// The connection string with master in place of the database it names. The server is
        /// tested and asked through master, so that a database that does not exist yet, which
        /// setup creates, passes too. A string without a database is kept as it is.
        /// </summary>
        private string MasterConnectionString()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString);
            if (!string.IsNullOrEmpty(builder.InitialCatalog))
            {
                builder.InitialCatalog = "master";
            }
            return builder.ConnectionString;
        }

        public bool TestConnection()
        {
            try
            {
                using (var connection = new SqlConnection(MasterConnectionString()))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the database named by the connection string's initial catalog exists on the
        /// server, asked of the server's master database. Only a server that answers can say that
        /// it is missing: when the server cannot be reached the answer is true, so no new database
        /// (nor a collation for it) is offered, and the step's validation reports the connection.
        /// </summary>
        public bool CheckDorlevelDb()
        {
            var database = new SqlConnectionStringBuilder(_connectionString).InitialCatalog;
            using (var connection = new SqlConnection(MasterConnectionString()))
            using (var command = new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = @name", connection))
            {
                command.Parameters.AddWithValue("@name", database);
                try
                {
                    connection.Open();
                }
                catch (Exception)
                {
                    return true;
                }
                return (int)command.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// The server's default collation name, e.g. "SQL_Latin1_General_CP1_CI_AS".
        /// </summary>
        public string GetCollation()
        {
            using (var connection = new SqlConnection(MasterConnectionString()))
            using (var command = new SqlCommand("SELECT CONVERT(nvarchar(128), SERVERPROPERTY('Collation'))", connection))
            {
                connection.Open();
                return (string)command.ExecuteScalar();
            }
        }
    }
}
