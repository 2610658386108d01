namespace NwndEntFwkAPI.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Suppliers form model
    /// </summary>
    public class SuppliersModel
    {
        /// <summary>
        /// Supplier ID
        /// </summary>
        [Display(Name = "Supplier ID")]
        public int SupplierID { get; set; }

        /// <summary>
        /// Company Name
        /// </summary>
        [Required]
        [Display(Name = "Company Name")]
        public string CompanyName { get; set; }

        /// <summary>
        /// Contact Name
        /// </summary>
        [Display(Name = "Contact Name")]
        public string ContactName { get; set; }

        /// <summary>
        /// Contact Title
        /// </summary>
        [Display(Name = "Contact Title")]
        public string ContactTitle { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Region
        /// </summary>
        public string Region1 { get; set; }

        /// <summary>
        /// Postal Code
        /// </summary>
        [Display(Name = "Postal Code")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Fax
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// Home Page
        /// </summary>
        [Display(Name = "Home Page")]
        public string HomePage { get; set; }
    }
}
