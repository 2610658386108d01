namespace NwndEntFwkAPI.BusinessObject.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.EntityFrameworkCore;
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Products selects, counts and deletes
    /// </summary>
    public static class ProductsBase
    {
        /// <summary>
        /// Select all records
        /// </summary>
        /// <param name="sortExpression">Sort Expression ("Column asc|desc"); blank sorts by Product ID</param>
        /// <returns>Products list</returns>
        public static List<Products> SelectAll(string sortExpression = null)
        {
            return SelectAllDynamicWhere(null, null, null, null, null, null, null, null, null, null, sortExpression);
        }

        /// <summary>
        /// Select a record by its primary key
        /// </summary>
        /// <param name="productID">Product ID</param>
        /// <returns>The record, or null when no record has this key</returns>
        public static Products SelectByPrimaryKey(int productID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Products.AsNoTracking().FirstOrDefault(e => e.ProductID == productID);
            }
        }

        /// <summary>
        /// Select the products of a supplier
        /// </summary>
        /// <param name="supplierID">Supplier ID</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Products list</returns>
        public static List<Products> SelectProductsCollectionBySupplierID(int supplierID, string sortExpression = null)
        {
            return SelectAllDynamicWhere(null, null, supplierID, null, null, null, null, null, null, null, sortExpression);
        }

        /// <summary>
        /// Select the products of a category
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <returns>Products list</returns>
        public static List<Products> SelectProductsCollectionByCategoryID(int categoryID, string sortExpression = null)
        {
            return SelectAllDynamicWhere(null, null, null, categoryID, null, null, null, null, null, null, sortExpression);
        }

        /// <summary>
        /// Select the Product ID and Product Name of all records, by Product Name
        /// </summary>
        /// <returns>Products list</returns>
        public static List<Products> SelectProductsDropDownListData()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Products.OrderBy(e => e.ProductName)
                    .Select(e => new Products { ProductID = e.ProductID, ProductName = e.ProductName }).ToList();
            }
        }

        /// <summary>
        /// Delete a record by its primary key
        /// </summary>
        /// <param name="productID">Product ID</param>
        public static void Delete(int productID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Products.Where(e => e.ProductID == productID).ExecuteDelete();
            }
        }

        /// <summary>
        /// Count all records
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCount()
        {
            return GetRecordCountDynamicWhere(null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Count the products of a supplier
        /// </summary>
        /// <param name="supplierID">Supplier ID</param>
        /// <returns>Record count</returns>
        public static int GetRecordCountBySupplierID(int supplierID)
        {
            return GetRecordCountDynamicWhere(null, null, supplierID, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Count the products of a category
        /// </summary>
        /// <param name="categoryID">Category ID</param>
        /// <returns>Record count</returns>
        public static int GetRecordCountByCategoryID(int categoryID)
        {
            return GetRecordCountDynamicWhere(null, null, null, categoryID, null, null, null, null, null, null);
        }

        /// <summary>
        /// Count the records that match the filters; a null or empty filter is not applied,
        /// a text filter matches the columns that contain it
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCountDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Products, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued).Count();
            }
        }

        /// <summary>
        /// Select a page of records
        /// </summary>
        /// <param name="rows">Number of rows to take</param>
        /// <param name="startRowIndex">Number of rows to skip</param>
        /// <param name="sortExpression">Sort Expression</param>
        /// <param name="isIncludeRelatedProperties">Load the related Supplier and Category</param>
        /// <returns>Products list</returns>
        public static List<Products> SelectSkipAndTake(int rows, int startRowIndex, string sortExpression, bool isIncludeRelatedProperties)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                IQueryable<Products> query = db.Products;
                if (isIncludeRelatedProperties) query = query.Include(e => e.Supplier).Include(e => e.Category);
                return query.AsNoTracking().OrderBySortExpression(sortExpression, "ProductID").Skip(startRowIndex).Take(rows).ToList();
            }
        }

        /// <summary>
        /// Select a page of the products of a supplier
        /// </summary>
        /// <returns>Products list</returns>
        public static List<Products> SelectSkipAndTakeBySupplierID(int rows, int startRowIndex, string sortExpression, int supplierID)
        {
            return SelectSkipAndTakeDynamicWhere(null, null, supplierID, null, null, null, null, null, null, null, rows, startRowIndex, sortExpression);
        }

        /// <summary>
        /// Select a page of the products of a category
        /// </summary>
        /// <returns>Products list</returns>
        public static List<Products> SelectSkipAndTakeByCategoryID(int rows, int startRowIndex, string sortExpression, int categoryID)
        {
            return SelectSkipAndTakeDynamicWhere(null, null, null, categoryID, null, null, null, null, null, null, rows, startRowIndex, sortExpression);
        }

        /// <summary>
        /// Select a page of the records that match the filters
        /// </summary>
        /// <returns>Products list</returns>
        public static List<Products> SelectSkipAndTakeDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows, int startRowIndex, string sortExpression)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Products, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued)
                    .OrderBySortExpression(sortExpression, "ProductID").Skip(startRowIndex).Take(rows).ToList();
            }
        }

        /// <summary>
        /// Select all the records that match the filters
        /// </summary>
        /// <returns>Products list</returns>
        public static List<Products> SelectAllDynamicWhere(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, string sortExpression = null)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Products, productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued)
                    .OrderBySortExpression(sortExpression, "ProductID").ToList();
            }
        }

        /// <summary>
        /// Compare by Product Name, for List.Sort
        /// </summary>
        /// <param name="x">First record</param>
        /// <param name="y">Second record</param>
        /// <returns>Comparison result</returns>
        public static int ByProductName(Products x, Products y)
        {
            return string.Compare(x.ProductName, y.ProductName);
        }

        /// <summary>
        /// Filter the records; a null or empty argument filters nothing
        /// </summary>
        /// <param name="query">Query</param>
        /// <returns>Filtered query</returns>
        private static IQueryable<Products> DynamicWhere(IQueryable<Products> query, int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            query = query.AsNoTracking();
            if (productID != null) query = query.Where(e => e.ProductID == productID);
            if (!string.IsNullOrEmpty(productName)) query = query.Where(e => EF.Functions.Like(e.ProductName, "%" + productName + "%"));
            if (supplierID != null) query = query.Where(e => e.SupplierID == supplierID);
            if (categoryID != null) query = query.Where(e => e.CategoryID == categoryID);
            if (!string.IsNullOrEmpty(quantityPerUnit)) query = query.Where(e => EF.Functions.Like(e.QuantityPerUnit, "%" + quantityPerUnit + "%"));
            if (unitPrice != null) query = query.Where(e => e.UnitPrice == unitPrice);
            if (unitsInStock != null) query = query.Where(e => e.UnitsInStock == unitsInStock);
            if (unitsOnOrder != null) query = query.Where(e => e.UnitsOnOrder == unitsOnOrder);
            if (reorderLevel != null) query = query.Where(e => e.ReorderLevel == reorderLevel);
            if (discontinued != null) query = query.Where(e => e.Discontinued == discontinued);
            return query;
        }
    }
}
