namespace NwndEntFwkAPI.Domain
{
    using System;

    /// <summary>
    /// Functions shared by the list views
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Get the number of rows a grid page shows
        /// </summary>
        /// <returns>Number of rows</returns>
        public static int GetGridNumberOfRows()
        {
            return AppSettings.GridNumberOfRows;
        }

        /// <summary>
        /// Get the number of page links a pager shows
        /// </summary>
        /// <returns>Number of pages to show</returns>
        public static int GetGridNumberOfPagesToShow()
        {
            return AppSettings.GridNumberOfPagesToShow;
        }

        /// <summary>
        /// Get the first page of the pager window that holds the current page
        /// </summary>
        /// <param name="currentPage">Current page</param>
        /// <param name="numberOfPagesToShow">Number of page links to show</param>
        /// <param name="totalPages">Total pages</param>
        /// <returns>Start page</returns>
        public static int GetPagerStartPage(int currentPage, int numberOfPagesToShow, int totalPages)
        {
            int startPage = Math.Min(currentPage - (numberOfPagesToShow / 2), totalPages - numberOfPagesToShow + 1);
            return Math.Max(startPage, 1);
        }

        /// <summary>
        /// Get the last page of the pager window
        /// </summary>
        /// <param name="startPage">Start page</param>
        /// <param name="currentPage">Current page</param>
        /// <param name="numberOfPagesToShow">Number of page links to show</param>
        /// <param name="totalPages">Total pages</param>
        /// <returns>End page</returns>
        public static int GetPagerEndPage(int startPage, int currentPage, int numberOfPagesToShow, int totalPages)
        {
            return Math.Min(startPage + numberOfPagesToShow - 1, totalPages);
        }
    }
}
