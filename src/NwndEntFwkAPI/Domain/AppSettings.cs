namespace NwndEntFwkAPI.Domain
{
    /// <summary>
    /// Application settings, filled from appsettings.json when the web application starts
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Connection string of the SQLite database file
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// Number of rows a grid page shows
        /// </summary>
        public static int GridNumberOfRows { get; set; }

        /// <summary>
        /// Number of page links a pager shows
        /// </summary>
        public static int GridNumberOfPagesToShow { get; set; }
    }
}
