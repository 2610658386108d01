namespace NwndEntFwkAPI.ViewModels
{
    using System.Collections.Generic;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Categories server-rendered (foreach) list view model
    /// </summary>
    public class CategoriesForeachViewModel : ForeachViewModelBase
    {
        /// <summary>
        /// Categories of the current page
        /// </summary>
        public List<Categories> CategoriesData { get; set; }

        /// <summary>
        /// Field names and their column headers
        /// </summary>
        public string[,] CategoriesFieldNames { get; set; }
    }
}
