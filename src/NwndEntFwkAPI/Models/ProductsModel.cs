namespace NwndEntFwkAPI.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Products form model
    /// </summary>
    public class ProductsModel
    {
        /// <summary>
        /// Product ID
        /// </summary>
        [Display(Name = "Product ID")]
        public int ProductID { get; set; }

        /// <summary>
        /// Product Name
        /// </summary>
        [Required]
        [Display(Name = "Product Name")]
        public string ProductName { get; set; }

        /// <summary>
        /// Supplier ID
        /// </summary>
        [Display(Name = "Supplier")]
        public int? SupplierID { get; set; }

        /// <summary>
        /// Category ID
        /// </summary>
        [Display(Name = "Category")]
        public int? CategoryID { get; set; }

        /// <summary>
        /// Quantity Per Unit
        /// </summary>
        [Display(Name = "Quantity Per Unit")]
        public string QuantityPerUnit { get; set; }

        /// <summary>
        /// Unit Price
        /// </summary>
        [Display(Name = "Unit Price")]
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// Units In Stock (ListInline)
        /// </summary>
        public short? UnitsInStock { get; set; }

        /// <summary>
        /// Units In Stock as posted by the forms
        /// </summary>
        [Display(Name = "Units In Stock")]
        public string UnitsInStockHidden { get; set; }

        /// <summary>
        /// Units On Order (ListInline)
        /// </summary>
        public short? UnitsOnOrder { get; set; }

        /// <summary>
        /// Units On Order as posted by the forms
        /// </summary>
        [Display(Name = "Units On Order")]
        public string UnitsOnOrderHidden { get; set; }

        /// <summary>
        /// Reorder Level (ListInline)
        /// </summary>
        public short? ReorderLevel { get; set; }

        /// <summary>
        /// Reorder Level as posted by the forms
        /// </summary>
        [Display(Name = "Reorder Level")]
        public string ReorderLevelHidden { get; set; }

        /// <summary>
        /// Discontinued
        /// </summary>
        public bool Discontinued { get; set; }
    }
}
