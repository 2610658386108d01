namespace NwndEntFwkAPI.BusinessObject.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.EntityFrameworkCore;
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// Suppliers selects, counts and deletes
    /// </summary>
    public static class SuppliersBase
    {
        /// <summary>
        /// Select a record by its primary key
        /// </summary>
        /// <param name="supplierID">Supplier ID</param>
        /// <returns>The record, or null when no record has this key</returns>
        public static Suppliers SelectByPrimaryKey(int supplierID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Suppliers.AsNoTracking().FirstOrDefault(e => e.SupplierID == supplierID);
            }
        }

        /// <summary>
        /// Select the Supplier ID and Company Name of all records, by Company Name
        /// </summary>
        /// <returns>Suppliers list</returns>
        public static List<Suppliers> SelectSuppliersDropDownListData()
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return db.Suppliers.OrderBy(e => e.CompanyName)
                    .Select(e => new Suppliers { SupplierID = e.SupplierID, CompanyName = e.CompanyName }).ToList();
            }
        }

        /// <summary>
        /// Delete a record by its primary key
        /// </summary>
        /// <param name="supplierID">Supplier ID</param>
        public static void Delete(int supplierID)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                db.Suppliers.Where(e => e.SupplierID == supplierID).ExecuteDelete();
            }
        }

        /// <summary>
        /// Count all records
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCount()
        {
            return GetRecordCountDynamicWhere(null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Count the records that match the filters; a null or empty filter is not applied,
        /// a text filter matches the columns that contain it
        /// </summary>
        /// <returns>Record count</returns>
        public static int GetRecordCountDynamicWhere(int? supplierID, string companyName, string contactName, string contactTitle, string address, string city, string region1, string postalCode, string country, string phone, string fax)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Suppliers, supplierID, companyName, contactName, contactTitle, address, city, region1, postalCode, country, phone, fax).Count();
            }
        }

        /// <summary>
        /// Select a page of records
        /// </summary>
        /// <param name="rows">Number of rows to take</param>
        /// <param name="startRowIndex">Number of rows to skip</param>
        /// <param name="sortExpression">Sort Expression ("Column asc|desc"); blank sorts by Supplier ID</param>
        /// <returns>Suppliers list</returns>
        public static List<Suppliers> SelectSkipAndTake(int rows, int startRowIndex, string sortExpression)
        {
            return SelectSkipAndTakeDynamicWhere(null, null, null, null, null, null, null, null, null, null, null, rows, startRowIndex, sortExpression);
        }

        /// <summary>
        /// Select a page of the records that match the filters
        /// </summary>
        /// <returns>Suppliers list</returns>
        public static List<Suppliers> SelectSkipAndTakeDynamicWhere(int? supplierID, string companyName, string contactName, string contactTitle, string address, string city, string region1, string postalCode, string country, string phone, string fax, int rows, int startRowIndex, string sortExpression)
        {
            using (NorthwindContext db = new NorthwindContext())
            {
                return DynamicWhere(db.Suppliers, supplierID, companyName, contactName, contactTitle, address, city, region1, postalCode, country, phone, fax)
                    .OrderBySortExpression(sortExpression, "SupplierID").Skip(startRowIndex).Take(rows).ToList();
            }
        }

        /// <summary>
        /// Filter the records; a null or empty argument filters nothing
        /// </summary>
        /// <param name="query">Query</param>
        /// <returns>Filtered query</returns>
        private static IQueryable<Suppliers> DynamicWhere(IQueryable<Suppliers> query, int? supplierID, string companyName, string contactName, string contactTitle, string address, string city, string region1, string postalCode, string country, string phone, string fax)
        {
            query = query.AsNoTracking();
            if (supplierID != null) query = query.Where(e => e.SupplierID == supplierID);
            if (!string.IsNullOrEmpty(companyName)) query = query.Where(e => EF.Functions.Like(e.CompanyName, "%" + companyName + "%"));
            if (!string.IsNullOrEmpty(contactName)) query = query.Where(e => EF.Functions.Like(e.ContactName, "%" + contactName + "%"));
            if (!string.IsNullOrEmpty(contactTitle)) query = query.Where(e => EF.Functions.Like(e.ContactTitle, "%" + contactTitle + "%"));
            if (!string.IsNullOrEmpty(address)) query = query.Where(e => EF.Functions.Like(e.Address, "%" + address + "%"));
            if (!string.IsNullOrEmpty(city)) query = query.Where(e => EF.Functions.Like(e.City, "%" + city + "%"));
            if (!string.IsNullOrEmpty(region1)) query = query.Where(e => EF.Functions.Like(e.Region1, "%" + region1 + "%"));
            if (!string.IsNullOrEmpty(postalCode)) query = query.Where(e => EF.Functions.Like(e.PostalCode, "%" + postalCode + "%"));
            if (!string.IsNullOrEmpty(country)) query = query.Where(e => EF.Functions.Like(e.Country, "%" + country + "%"));
            if (!string.IsNullOrEmpty(phone)) query = query.Where(e => EF.Functions.Like(e.Phone, "%" + phone + "%"));
            if (!string.IsNullOrEmpty(fax)) query = query.Where(e => EF.Functions.Like(e.Fax, "%" + fax + "%"));
            return query;
        }
    }
}
