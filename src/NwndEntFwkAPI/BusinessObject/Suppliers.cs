namespace NwndEntFwkAPI.BusinessObject
{
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Suppliers business object: one row of the Suppliers table
    /// </summary>
    public class Suppliers
    {
        /// <summary>
        /// Supplier ID (primary key)
        /// </summary>
        public int SupplierID { get; set; }

        /// <summary>
        /// Company Name
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Contact Name
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// Contact Title
        /// </summary>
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
        public string HomePage { get; set; }

        /// <summary>
        /// Insert this record; the database gives its key
        /// </summary>
        /// <returns>The new Supplier ID</returns>
        public int Insert()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                this.SupplierID = 0;
                db.Suppliers.Add(this);
                db.SaveChanges();
                return this.SupplierID;
            }
        }

        /// <summary>
        /// Update every column of the record with this Supplier ID
        /// </summary>
        public void Update()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Suppliers.Update(this);
                db.SaveChanges();
            }
        }
    }
}
