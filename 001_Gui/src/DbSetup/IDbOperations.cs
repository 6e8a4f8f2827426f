namespace DbSetup
{
    /// <summary>
    /// The database operations the setup steps need, for one connection string.
    /// </summary>
    public interface IDbOperations
    {
        /// <summary>
        /// True when a connection with the connection string opens; false on any failure,
        /// an empty or malformed string included.
        /// </summary>
        bool TestConnection();
    }
}
