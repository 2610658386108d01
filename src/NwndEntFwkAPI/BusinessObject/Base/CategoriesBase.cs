namespace NwndEntFwkAPI.BusinessObject.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.EntityFrameworkCore;
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Categories selects, counts and deletes
    /// </summary>
    public static class CategoriesBase
    {
        /// <summary>
        /// Select all records
        /// </summary>
        /// <param name="sortExpression">Sort Expression ("Column asc|desc"); blank sorts by Category ID</param>
        /// <returns>Categories list</returns>
        public static List<Categories> SelectAll(string sortExpression = null)
        {
            return SelectAllDynamicWhere(null, null, sortExpression);
        }

        /// <summary>
        /// Select a record by its primary key
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <returns>The record, or null when no record has this key</returns>
        public static Categories SelectByPrimaryKey(int categoryID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Categories.AsNoTracking().FirstOrDefault(e => e.CategoryID == categoryID);
            }
        }

        /// <summary>
        /// Select the Category ID and Category Name of all records, by Category Name
        /// </summary>
        /// <returns>Categories list</returns>
        public static List<Categories> SelectCategoriesDropDownListData()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Categories.OrderBy(e => e.CategoryName)
                    .Select(e => new Categories { CategoryID = e.CategoryID, CategoryName = e.CategoryName }).ToList();
            }
        }

        /// <summary>
        /// Delete a record by its primary key
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        public static void Delete(int categoryID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Categories.Where(e => e.CategoryID == categoryID).ExecuteDelete();
            }
        }

        /// <summary>
        /// Count all records
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCount()
        {
            return GetRecordCountDynamicWhere(null, null);
        }

        /// <summary>
        /// Count the records that match the filters; a null or empty filter is not applied
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categoryName">Category Name (contains)</param>
        /// <returns>Record count</returns>
        public static int GetRecordCountDynamicWhere(int? categoryID, string categoryName)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Categories, categoryID, categoryName).Count();
            }
        }

        /// <summary>
        /// Select a page of records
        /// </summary>
        /// <param name="rows">Number of rows to take</param>
        /// <param name="startRowIndex">Number of rows to skip</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Categories list</returns>
        public static List<Categories> SelectSkipAndTake(int rows, int startRowIndex, string sortExpression)
        {
            return SelectSkipAndTakeDynamicWhere(null, null, rows, startRowIndex, sortExpression);
        }

        /// <summary>
        /// Select a page of the records that match the filters
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categoryName">Category Name (contains)</param>
        /// <param name="rows">Number of rows to take</param>
        /// <param name="startRowIndex">Number of rows to skip</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Categories list</returns>
        public static List<Categories> SelectSkipAndTakeDynamicWhere(int? categoryID, string categoryName, int rows, int startRowIndex, string sortExpression)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Categories, categoryID, categoryName)
                    .OrderBySortExpression(sortExpression, "CategoryID").Skip(startRowIndex).Take(rows).ToList();
            }
        }

        /// <summary>
        /// Select all the records that match the filters
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categoryName">Category Name (contains)</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Categories list</returns>
        public static List<Categories> SelectAllDynamicWhere(int? categoryID, string categoryName, string sortExpression = null)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Categories, categoryID, categoryName).OrderBySortExpression(sortExpression, "CategoryID").ToList();
            }
        }

        /// <summary>
        /// Compare by Category Name, for List.Sort
        /// </summary>
        /// <param name="x">First record</param>
        /// <param name="y">Second record</param>
        /// <returns>Comparison result</returns>
        public static int ByCategoryName(Categories x, Categories y)
        {
            return string.Compare(x.CategoryName, y.CategoryName);
        }

        /// <summary>
        /// Filter the records; a null or empty argument filters nothing
        /// </summary>
        /// <param name="query">Query</param>
        /// <param name="categoryID">Category ID</param>
        /// <param name="categoryName">Category Name (contains)</param>
        /// <returns>Filtered query</returns>
        private static IQueryable<Categories> DynamicWhere(IQueryable<Categories> query, int? categoryID, string categoryName)
        {
            query = query.AsNoTracking();
            if (categoryID != null) query = query.Where(e => e.CategoryID == categoryID);
            if (!string.IsNullOrEmpty(categoryName)) query = query.Where(e => EF.Functions.Like(e.CategoryName, "%" + categoryName + "%"));
            return query;
        }
    }
}
