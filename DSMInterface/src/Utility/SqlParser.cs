namespace DSMInterface.Utility
{
    /// <summary>
    /// Prepares text for splicing into a quoted SQL literal ('...' or N'...').
    /// </summary>
    public static class SqlParser
    {
        /// <summary>
        /// Doubles every single quote, so O'Neil becomes O''Neil. Null stays null, which callers
        /// test to write SQL null.
        /// </summary>
        public static string Encode(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
