/*
 * Calls the library's business objects directly, with no HTTP, against the database that the
 * shared application configured. The tests cover insert, select, update and delete, sorted and
 * paged selects, filtered counts and selects, selects by supplier and by category, and the pager
 * window arithmetic in Functions. Joining the "App" collection makes each test wait for the
 * fixture, so the static settings are set before the first call. Rows inserted here are mostly
 * left in the table, so the assertions use Guid tags or check the order of whatever comes back
 * instead of exact lists.
 */
namespace NwndEntFwk.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.BusinessObject.Base;
    using NwndEntFwkAPI.Domain;

    /// <summary>
    /// The library's business objects, as the Examples and controllers call them
    /// </summary>
    [Collection("App")]
    public class BusinessObjectTests
    {
        /// <summary>
        /// The fixture has started the application, which set the library's settings
        /// </summary>
        /// <param name="fixture">Application</param>
        public BusinessObjectTests(WebAppFixture fixture)
        {
        }

        [Fact]
        public void CategoriesInsertSelectUpdateDelete()
        {
            // The ID of 5000 is set only to show that Insert returns a generated key rather than
            // the one it was given.
            Categories entity = new Categories { CategoryID = 5000, CategoryName = "Round " + Guid.NewGuid(), Description = "Teas" };
            int id = entity.Insert();
            Assert.NotEqual(5000, id);
            Assert.Equal(entity.CategoryName, CategoriesBase.SelectByPrimaryKey(id).CategoryName);

            // This Update comes from an object that sets only the ID and the name. The Null
            // assertion below shows that the stored "Teas" description is overwritten, not kept.
            new Categories { CategoryID = id, CategoryName = "Changed" }.Update();
            Categories changed = CategoriesBase.SelectByPrimaryKey(id);
            Assert.Equal("Changed", changed.CategoryName);
            Assert.Null(changed.Description);

            CategoriesBase.Delete(id);
            Assert.Null(CategoriesBase.SelectByPrimaryKey(id));
        }

        [Fact]
        public void SelectSkipAndTakeSortsByTheExpressionOrElseByPrimaryKey()
        {
            foreach (string name in new[] { "Sort b", "Sort c", "Sort a" }) new Categories { CategoryName = name }.Insert();

            // A 1000-row page is asked for so that rows left by other tests are included. The
            // expected order uses ordinal comparison, so the database must sort names the same
            // way.
            List<string> names = CategoriesBase.SelectSkipAndTake(1000, 0, "CategoryName desc").Select(e => e.CategoryName).ToList();
            Assert.Equal(names.OrderByDescending(n => n, StringComparer.Ordinal), names);

            List<int> all = CategoriesBase.SelectAll().Select(e => e.CategoryID).ToList();
            Assert.Equal(all.OrderBy(n => n), all);
            // A blank expression trims to nothing, so the sort falls back to the primary key,
            // ascending. With IDs 1, 2, 3, 4, skipping 1 and taking 2 gives 2 and 3.
            Assert.Equal(all.Skip(1).Take(2), CategoriesBase.SelectSkipAndTake(2, 1, "  ").Select(e => e.CategoryID));
            // " desc" starts with a space, so the primary key is put in front of it and the two
            // highest IDs come first.
            Assert.Equal(all.AsEnumerable().Reverse().Take(2), CategoriesBase.SelectSkipAndTake(2, 0, " desc").Select(e => e.CategoryID));
        }

        [Fact]
        public void DynamicWhereMatchesContainedTextAndEqualValuesAndSkipsEmptyFilters()
        {
            string tag = Guid.NewGuid().ToString("N");
            int first = new Categories { CategoryName = "A " + tag + " one" }.Insert();
            new Categories { CategoryName = "B " + tag + " two" }.Insert();

            Assert.Equal(2, CategoriesBase.GetRecordCountDynamicWhere(null, tag));
            // A different letter case still matches the first row only, so the name filter ignores
            // case.
            Assert.Equal(first, CategoriesBase.SelectAllDynamicWhere(null, "a " + tag.ToUpper() + " ONE").Single().CategoryID);
            Assert.Equal(first, CategoriesBase.SelectAllDynamicWhere(first, tag).Single().CategoryID);
            // An empty name filter is skipped rather than matched against empty names.
            Assert.Equal(CategoriesBase.GetRecordCount(), CategoriesBase.GetRecordCountDynamicWhere(null, string.Empty));
            // Sorted ascending by name, the A row comes first, so skipping 1 and taking 1 leaves
            // the B row.
            Assert.Single(CategoriesBase.SelectSkipAndTakeDynamicWhere(null, tag, 1, 1, "CategoryName"), e => e.CategoryName.StartsWith("B "));

            int price = new Products { ProductName = tag, UnitPrice = 12.5m, Discontinued = true }.Insert();
            new Products { ProductName = tag, UnitPrice = 12.75m }.Insert();
            // The prices 12.5 and 12.75 differ only after the first decimal place, so the sixth
            // argument, the unit price, must match exactly. The last argument filters on
            // Discontinued.
            Assert.Equal(price, ProductsBase.SelectAllDynamicWhere(null, tag, null, null, null, 12.5m, null, null, null, null).Single().ProductID);
            Assert.Equal(price, ProductsBase.SelectAllDynamicWhere(null, tag, null, null, null, null, null, null, null, true).Single().ProductID);
        }

        [Fact]
        public void ProductsBySupplierAndCategoryLoadTheirRelatedRecords()
        {
            int supplierID = new Suppliers { CompanyName = "Exotic " + Guid.NewGuid() }.Insert();
            int categoryID = new Categories { CategoryName = "Condiments" }.Insert();
            int productID = new Products { ProductName = "Aniseed Syrup", SupplierID = supplierID, CategoryID = categoryID, UnitPrice = 10m }.Insert();
            new Products { ProductName = "Chang", SupplierID = supplierID, UnitPrice = 19m }.Insert();

            Assert.Equal(2, ProductsBase.GetRecordCountBySupplierID(supplierID));
            // A descending sort by price puts Chang (19) before Aniseed Syrup (10), which holds
            // because the price is stored as a number.
            Assert.Equal(new[] { "Chang", "Aniseed Syrup" }, ProductsBase.SelectProductsCollectionBySupplierID(supplierID, "UnitPrice desc").Select(e => e.ProductName));
            Assert.Equal(productID, ProductsBase.SelectProductsCollectionByCategoryID(categoryID).Single().ProductID);
            Assert.Equal(1, ProductsBase.GetRecordCountByCategoryID(categoryID));
            // By name ascending the order is Aniseed Syrup, then Chang, so skipping 1 and taking 1
            // leaves Chang.
            Assert.Equal("Chang", ProductsBase.SelectSkipAndTakeBySupplierID(1, 1, "ProductName", supplierID).Single().ProductName);
            Assert.Equal(productID, ProductsBase.SelectSkipAndTakeByCategoryID(10, 0, string.Empty, categoryID).Single().ProductID);

            // Rows from this call, with the trailing true, carry Supplier and Category.
            // SelectByPrimaryKey, below, leaves Supplier null.
            Products related = ProductsBase.SelectSkipAndTake(1000, 0, string.Empty, true).Single(e => e.ProductID == productID);
            Assert.Equal(SuppliersBase.SelectByPrimaryKey(supplierID).CompanyName, related.Supplier.CompanyName);
            Assert.Equal("Condiments", related.Category.CategoryName);
            Assert.Null(ProductsBase.SelectByPrimaryKey(productID).Supplier);
        }

        [Theory]
        [InlineData(1, 10, 3, 1, 3)]
        [InlineData(15, 10, 30, 10, 19)]
        [InlineData(29, 10, 30, 21, 30)]
        [InlineData(1, 10, 0, 1, 0)]
        public void PagerWindowHoldsTheCurrentPageWithinTheTotalPages(int currentPage, int pagesToShow, int totalPages, int startPage, int endPage)
        {
            // The start page is max(1, min(current − pages/2, total − pages + 1)). For 29, 10, 30
            // that is min(24, 21) = 21. With 0 total pages the start clamps to 1 and the end is 0,
            // an empty window.
            Assert.Equal(startPage, Functions.GetPagerStartPage(currentPage, pagesToShow, totalPages));
            // The end page is checked from the expected start page, not the computed one, so each
            // assertion pins down one method.
            Assert.Equal(endPage, Functions.GetPagerEndPage(startPage, currentPage, pagesToShow, totalPages));
        }
    }
}
