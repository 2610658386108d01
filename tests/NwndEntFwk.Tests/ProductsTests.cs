/*
 * Drives the Products controller over HTTP through the shared fixture and checks results by
 * reading the database through ProductsBase. It covers a SupplierID filter on the JSON grid,
 * grouped grids whose rows end with the group's name, a check that the list pages answer, the Add
 * form with its string Hidden fields for the short columns, and the token that Delete needs.
 */
namespace NwndEntFwk.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.BusinessObject.Base;

    /// <summary>
    /// The Products pages and JSON actions
    /// </summary>
    [Collection("App")]
    public class ProductsTests
    {
        private readonly WebAppFixture app;

        /// <summary>
        /// Tests on the shared application
        /// </summary>
        /// <param name="fixture">Application</param>
        public ProductsTests(WebAppFixture fixture)
        {
            this.app = fixture;
        }

        [Fact]
        public async Task GridDataWithFiltersOnSupplierReturnsThatSuppliersProductsOnly()
        {
            // There are two suppliers with one product each, so the filter has a row to exclude.
            int supplierID = new Suppliers { CompanyName = "Tokyo Traders" }.Insert();
            new Products { ProductName = "Ikura", SupplierID = supplierID }.Insert();
            new Products { ProductName = "Konbu", SupplierID = new Suppliers { CompanyName = "Mayumi's" }.Insert() }.Insert();

            // The rule uses op "eq" on SupplierID, with the ID sent as text.
            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"SupplierID\",\"op\":\"eq\",\"data\":\"" + supplierID + "\"}]}");
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Products/GridDataWithFilters?sidx=ProductID&sord=asc&page=1&rows=10&filters=" + filters)).RootElement;
            // Cell 1 holds the product name, and only Ikura remains.
            Assert.Equal(new[] { "Ikura" }, grid.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("cell")[1].GetString()));
        }

        [Fact]
        public async Task GridDataGroupedBySupplierIDEndsEachRowWithTheCompanyName()
        {
            string company = "Pavlova " + Guid.NewGuid();
            int productID = new Products { ProductName = "Vegie-spread", SupplierID = new Suppliers { CompanyName = company }.Insert() }.Insert();

            // The grouped grid takes its sort in sidx: the group column with its order, then the
            // key, as in "CompanyName asc, SupplierID".
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Products/GridDataGroupedBySupplierID?sidx=CompanyName%20asc,%20SupplierID&sord=asc&page=1&rows=1000")).RootElement;
            // A row's "id" is its ProductID. Asking for rows=1000 is meant to put the new row on
            // the one page read.
            JsonElement row = grid.GetProperty("rows").EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == productID);
            // Cell 10 holds the supplier's company name.
            Assert.Equal(company, row.GetProperty("cell")[10].GetString());
        }

        [Fact]
        public async Task EveryPageAnswers()
        {
            // A fresh product supplies the ID that the helper needs.
            await this.app.AssertPagesAnswer("Products", new Products { ProductName = "Pages" }.Insert());
            foreach (string page in new[] { "ListTotals", "ListMasterDetailGridBySupplierID", "ListMasterDetailGridByCategoryID", "ListMasterDetailSubGridBySupplierID", "ListMasterDetailSubGridByCategoryID", "ListGroupedBySupplierID", "ListGroupedByCategoryID", "ListTotalsGroupedBySupplierID", "ListTotalsGroupedByCategoryID" })
            {
                await this.app.GetPage("/Products/" + page);
            }
        }

        [Fact]
        public async Task AddShowsTheErrorOfAnEmptyNameThenStoresTheHiddenFieldsAndDeleteNeedsTheToken()
        {
            // An empty name fails [Required] on ProductName and shows the message built from its
            // Display name.
            HttpResponseMessage invalid = await this.app.PostForm("/Products/Add", "/Products/Add", new Dictionary<string, string> { ["ProductsModel.ProductName"] = string.Empty });
            Assert.Contains("The Product Name field is required.", await invalid.Content.ReadAsStringAsync());

            int supplierID = new Suppliers { CompanyName = "Gai paturage" }.Insert();
            int categoryID = new Categories { CategoryName = "Cheeses" }.Insert();
            // The Unbound form's supplier list includes the supplier that was just inserted.
            Assert.Contains("Gai paturage", await this.app.GetPage("/Products/Unbound"));
            // The short columns are posted as their string Hidden fields. As asserted below, "39"
            // is stored as 39 and an empty value as null. No returnUrl is sent.
            HttpResponseMessage added = await this.app.PostForm("/Products/Add", "/Products/Add", new Dictionary<string, string>
            {
                ["ProductsModel.ProductName"] = "Raclette",
                ["ProductsModel.SupplierID"] = supplierID.ToString(),
                ["ProductsModel.CategoryID"] = categoryID.ToString(),
                ["ProductsModel.UnitsInStockHidden"] = "39",
                ["ProductsModel.UnitsOnOrderHidden"] = string.Empty,
                ["ProductsModel.Discontinued"] = "true"
            });
            // Without a returnUrl, Add redirects to the ListCrudRedirect page.
            Assert.Equal("/Products/ListCrudRedirect", added.Headers.Location.OriginalString);
            // The supplier is new, so this product is its only one.
            Products product = ProductsBase.SelectProductsCollectionBySupplierID(supplierID).Single();
            Assert.Equal((short)39, product.UnitsInStock);
            Assert.Null(product.UnitsOnOrder);
            Assert.Equal(categoryID, product.CategoryID);
            Assert.True(product.Discontinued);

            // A bare Delete post gets 400. The same Delete sent through PostForm removes the
            // product.
            Assert.Equal(HttpStatusCode.BadRequest, (await this.app.Client.PostAsync("/Products/Delete/" + product.ProductID, null)).StatusCode);
            await this.app.PostForm("/Products/ListCrudRedirect", "/Products/Delete/" + product.ProductID, new Dictionary<string, string>());
            Assert.Empty(ProductsBase.SelectProductsCollectionBySupplierID(supplierID));
        }

        [Fact]
        public async Task GridDataTotalsGroupedByCategoryIDEndsEachRowWithTheCategoryName()
        {
            int productID = new Products { ProductName = "Filo Mix", CategoryID = new Categories { CategoryName = "Grains/Cereals" }.Insert() }.Insert();
            // This product has no category, so its grouped row shows an empty string in the name
            // cell, not null.
            int uncategorized = new Products { ProductName = "Loose" }.Insert();

            JsonElement rows = JsonDocument.Parse(await this.app.GetPage("/Products/GridDataTotalsGroupedByCategoryID?sidx=CategoryName%20asc,%20CategoryID&sord=asc&page=1&rows=1000")).RootElement.GetProperty("rows");
            // Cell 10 holds the category name.
            Assert.Equal("Grains/Cereals", rows.EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == productID).GetProperty("cell")[10].GetString());
            Assert.Equal(string.Empty, rows.EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == uncategorized).GetProperty("cell")[10].GetString());
        }
    }
}
