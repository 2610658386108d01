namespace NwndEntFwkAPI.ViewModels
{
    using NwndEntFwkAPI.Models;
    using NwndEntFwkAPI.ViewModels.Base;

    /// <summary>
    /// Categories form view model
    /// </summary>
    public class CategoriesViewModel : ViewModelBase
    {
        /// <summary>
        /// Categories Model
        /// </summary>
        public CategoriesModel CategoriesModel { get; set; }
    }
}
