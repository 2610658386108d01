namespace NwndEntFwk.Tests
{
    using System;
    using System.Linq;
    using System.Text.Json;
    using System.Threading.Tasks;
    using NwndEntFwkAPI.BusinessObject;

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
            int supplierID = new Suppliers { CompanyName = "Tokyo Traders" }.Insert();
            new Products { ProductName = "Ikura", SupplierID = supplierID }.Insert();
            new Products { ProductName = "Konbu", SupplierID = new Suppliers { CompanyName = "Mayumi's" }.Insert() }.Insert();

            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"SupplierID\",\"op\":\"eq\",\"data\":\"" + supplierID + "\"}]}");
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Products/GridDataWithFilters?sidx=ProductID&sord=asc&page=1&rows=10&filters=" + filters)).RootElement;
            Assert.Equal(new[] { "Ikura" }, grid.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("cell")[1].GetString()));
        }

        [Fact]
        public async Task GridDataGroupedBySupplierIDEndsEachRowWithTheCompanyName()
        {
            string company = "Pavlova " + Guid.NewGuid();
            int productID = new Products { ProductName = "Vegie-spread", SupplierID = new Suppliers { CompanyName = company }.Insert() }.Insert();

            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Products/GridDataGroupedBySupplierID?sidx=CompanyName%20asc,%20SupplierID&sord=asc&page=1&rows=1000")).RootElement;
            JsonElement row = grid.GetProperty("rows").EnumerateArray().Single(r => r.GetProperty("id").GetInt32() == productID);
            Assert.Equal(company, row.GetProperty("cell")[10].GetString());
        }
    }
}
