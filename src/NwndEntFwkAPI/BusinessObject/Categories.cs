namespace NwndEntFwkAPI.BusinessObject
{
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Categories business object: one row of the Categories table
    /// </summary>
    public class Categories
    {
        /// <summary>
        /// Category ID (primary key)
        /// </summary>
        public int CategoryID { get; set; }

        /// <summary>
        /// Category Name
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Insert this record; the database gives its key
        /// </summary>
        /// <returns>The new Category ID</returns>
        public int Insert()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                this.CategoryID = 0;
                db.Categories.Add(this);
                db.SaveChanges();
                return this.CategoryID;
            }
        }

        /// <summary>
        /// Update every column of the record with this Category ID
        /// </summary>
        public void Update()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Categories.Update(this);
                db.SaveChanges();
            }
        }
    }
}
