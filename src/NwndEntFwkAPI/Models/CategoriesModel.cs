namespace NwndEntFwkAPI.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Categories form model
    /// </summary>
    public class CategoriesModel
    {
        /// <summary>
        /// Category ID
        /// </summary>
        [Display(Name = "Category ID")]
        public int CategoryID { get; set; }

        /// <summary>
        /// Category Name
        /// </summary>
        [Required]
        [Display(Name = "Category Name")]
        public string CategoryName { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }
    }
}
