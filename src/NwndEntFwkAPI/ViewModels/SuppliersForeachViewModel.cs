namespace NwndEntFwkAPI.ViewModels
{
    using System.Collections.Generic;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Suppliers server-rendered (foreach) list view model
    /// </summary>
    public class SuppliersForeachViewModel : ForeachViewModelBase
    {
        /// <summary>
        /// Suppliers of the current page
        /// </summary>
        public List<Suppliers> SuppliersData { get; set; }

        /// <summary>
        /// Field names and their column headers
        /// </summary>
        public string[,] SuppliersFieldNames { get; set; }
    }
}
