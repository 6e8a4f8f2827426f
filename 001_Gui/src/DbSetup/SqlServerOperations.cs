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
        /// A connection string that names a database is tested through the server's master
        /// database, as CheckDorlevelDb and GetCollation ask the server, so that a database that
        /// does not exist yet, which setup creates, passes too.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(_connectionString);
                if (!string.IsNullOrEmpty(builder.InitialCatalog))
                {
                    builder.InitialCatalog = "master";
                }
                using (var connection = new SqlConnection(builder.ConnectionString))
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
            var builder = new SqlConnectionStringBuilder(_connectionString);
            var database = builder.InitialCatalog;
            builder.InitialCatalog = "master";
            using (var connection = new SqlConnection(builder.ConnectionString))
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
            var builder = new SqlConnectionStringBuilder(_connectionString) { InitialCatalog = "master" };
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand("SELECT CONVERT(nvarchar(128), SERVERPROPERTY('Collation'))", connection))
            {
                connection.Open();
                return (string)command.ExecuteScalar();
            }
        }
    }
}
