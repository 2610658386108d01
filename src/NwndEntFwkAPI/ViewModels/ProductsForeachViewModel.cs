namespace NwndEntFwkAPI.ViewModels
{
    using System.Collections.Generic;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Products server-rendered (foreach) list view model
    /// </summary>
    public class ProductsForeachViewModel : ForeachViewModelBase
    {
        /// <summary>
        /// Products of the current page
        /// </summary>
        public List<Products> ProductsData { get; set; }

        /// <summary>
        /// Field names and their column headers
        /// </summary>
        public string[,] ProductsFieldNames { get; set; }
    }
}
