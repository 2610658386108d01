namespace NwndEntFwkAPI.ViewModels
{
    using System.Collections.Generic;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.Models;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Products form view model
    /// </summary>
    public class ProductsViewModel : ViewModelBase
    {
        /// <summary>
        /// Products Model
        /// </summary>
        public ProductsModel ProductsModel { get; set; }

        /// <summary>
        /// Suppliers of the Supplier drop-down list
        /// </summary>
        public List<Suppliers> SuppliersDropDownListData { get; set; }

        /// <summary>
        /// Categories of the Category drop-down list
        /// </summary>
        public List<Categories> CategoriesDropDownListData { get; set; }
    }
}
