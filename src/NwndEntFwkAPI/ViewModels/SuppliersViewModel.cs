namespace NwndEntFwkAPI.ViewModels
{
    using NwndEntFwkAPI.Models;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Suppliers form view model
    /// </summary>
    public class SuppliersViewModel : ViewModelBase
    {
        /// <summary>
        /// Suppliers Model
        /// </summary>
        public SuppliersModel SuppliersModel { get; set; }
    }
}
