namespace NwndEntFwkAPI.BusinessObject
{
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Products business object: one row of the Products table
    /// </summary>
    public class Products
    {
        /// <summary>
        /// Product ID (primary key)
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// Product Name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Supplier ID (foreign key)
        /// </summary>
        public int? SupplierID { get; set; }

        /// <summary>
        /// Category ID (foreign key)
        /// </summary>
        public int? CategoryID { get; set; }

        /// <summary>
        /// Quantity Per Unit
        /// </summary>
        public string QuantityPerUnit { get; set; }

        /// <summary>
        /// Unit Price
        /// </summary>
        public decimal? UnitPrice { get; set; }

        /// <summary>
        /// Units In Stock
        /// </summary>
        public short? UnitsInStock { get; set; }

        /// <summary>
        /// Units On Order
        /// </summary>
        public short? UnitsOnOrder { get; set; }

        /// <summary>
        /// Reorder Level
        /// </summary>
        public short? ReorderLevel { get; set; }

        /// <summary>
        /// Discontinued
        /// </summary>
        public bool Discontinued { get; set; }

        /// <summary>
        /// Related Supplier, loaded when the select asks for the related records
        /// </summary>
        public Suppliers Supplier { get; set; }

        /// <summary>
        /// Related Category, loaded when the select asks for the related records
        /// </summary>
        public Categories Category { get; set; }

        /// <summary>
        /// Insert this record; the database gives its key
        /// </summary>
        /// <returns>The new Product ID</returns>
        public int Insert()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                this.ProductID = 0;
                db.Products.Add(this);
                db.SaveChanges();
                return this.ProductID;
            }
        }

        /// <summary>
        /// Update every column of the record with this Product ID
        /// </summary>
        public void Update()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Products.Update(this);
                db.SaveChanges();
            }
        }
    }
}
