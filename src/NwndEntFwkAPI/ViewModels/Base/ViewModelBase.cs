namespace NwndEntFwkAPI.ViewModels.Base
{
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// What every form view model carries besides its model
    /// </summary>
    public class ViewModelBase
    {
        /// <summary>
        /// Crud Operation of the form
        /// </summary>
        public CrudOperation Operation { get; set; }

        /// <summary>
        /// Controller the form posts to
        /// </summary>
        public string ViewControllerName { get; set; }

        /// <summary>
        /// Action the form posts to
        /// </summary>
        public string ViewActionName { get; set; }

        /// <summary>
        /// Url to return to after a post
        /// </summary>
        public string ViewReturnUrl { get; set; }

        /// <summary>
        /// Url of the page that linked here
        /// </summary>
        public string URLReferrer { get; set; }
    }
}
