namespace NwndEntFwkAPI.ViewModels.Base
{
    using System.Collections.Generic;

    /// <summary>
    /// Sorting and paging of a server-rendered (foreach) list
    /// </summary>
    public class ForeachViewModelBase
    {
        /// <summary>
        /// Total Pages
        /// </summary>
        public int TotalPages { get; set; }

        /// <summary>
        /// Current Page
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// Field the list is sorted by
        /// </summary>
        public string FieldToSort { get; set; }

        /// <summary>
        /// Sort order (asc / desc)
        /// </summary>
        public string FieldSortOrder { get; set; }

        /// <summary>
        /// Field the list is sorted by, with its order
        /// </summary>
        public string FieldToSortWithOrder { get; set; }

        /// <summary>
        /// Number of page links the pager shows
        /// </summary>
        public int NumberOfPagesToShow { get; set; }

        /// <summary>
        /// First page link of the pager
        /// </summary>
        public int StartPage { get; set; }

        /// <summary>
        /// Last page link of the pager
        /// </summary>
        public int EndPage { get; set; }

        /// <summary>
        /// Fields whose headers are not sort links
        /// </summary>
        public List<string> UnsortableFields { get; set; }
    }
}
