using System;
using System.Data.OracleClient;

namespace DbSetup
{
    public class OracleOperations : IDbOperations
    {
        private readonly string _connectionString;

        public OracleOperations(string connectionString)
        {
            _connectionString = connectionString;
        }

        public bool TestConnection()
        {
            try
            {
                // The test connection is not pooled, so nothing stays open after the check (and
                // Mono's Oracle pool manager throws when it is finalized, ending the process).
                var builder = new OracleConnectionStringBuilder(_connectionString) { Pooling = false };
                using (var connection = new OracleConnection(builder.ConnectionString))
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
    }
}
