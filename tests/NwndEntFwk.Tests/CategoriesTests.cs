namespace NwndEntFwk.Tests
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Text.Json;
    using System.Threading.Tasks;
    using NwndEntFwkAPI.BusinessObject;
    using NwndEntFwkAPI.BusinessObject.Base;

    /// <summary>
    /// The Categories pages and JSON actions
    /// </summary>
    [Collection("App")]
    public class CategoriesTests
    {
        private readonly WebAppFixture app;

        /// <summary>
        /// Tests on the shared application
        /// </summary>
        /// <param name="fixture">Application</param>
        public CategoriesTests(WebAppFixture fixture)
        {
            this.app = fixture;
        }

        [Fact]
        public async Task InlineRowsComeBackFromGridDataSortedAndPaged()
        {
            string tag = "~" + Guid.NewGuid().ToString("N");
            foreach (string name in new[] { tag + " a", tag + " c", tag + " b" })
            {
                (await this.app.Client.PostAsJsonAsync("/Categories/ListInlineAdd", new { CategoryName = name, Description = "Inline" })).EnsureSuccessStatusCode();
            }

            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Categories/GridData?sidx=CategoryName&sord=desc&page=1&rows=1000")).RootElement;
            string[] names = grid.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("cell")[1].GetString()).ToArray();
            Assert.Equal(new[] { tag + " c", tag + " b", tag + " a" }, names.Where(n => n.StartsWith(tag)));
            Assert.Equal(names.OrderByDescending(n => n, StringComparer.Ordinal), names);
            Assert.Equal(CategoriesBase.GetRecordCount(), grid.GetProperty("records").GetInt32());

            JsonElement page = JsonDocument.Parse(await this.app.GetPage("/Categories/GridData?sidx=CategoryName&sord=desc&page=2&rows=1")).RootElement;
            Assert.Equal(names[1], page.GetProperty("rows")[0].GetProperty("cell")[1].GetString());
            Assert.Equal(names.Length, page.GetProperty("total").GetInt32());
        }

        [Fact]
        public async Task ListInlineUpdateWritesTheRowAndDeleteRemovesIt()
        {
            int id = new Categories { CategoryName = "Seafood" }.Insert();

            (await this.app.Client.PostAsJsonAsync("/Categories/ListInlineUpdate", new { CategoryID = id, CategoryName = "Seaweed", Description = "Kelp" })).EnsureSuccessStatusCode();
            Assert.Equal("Kelp", CategoriesBase.SelectByPrimaryKey(id).Description);

            HttpResponseMessage deleted = await this.app.Client.PostAsync("/Categories/Delete/" + id, null);
            Assert.Equal("true", await deleted.Content.ReadAsStringAsync());
            Assert.Null(CategoriesBase.SelectByPrimaryKey(id));
        }

        [Fact]
        public async Task GridDataWithFiltersReturnsTheMatchingRowsOnly()
        {
            string tag = Guid.NewGuid().ToString("N");
            new Categories { CategoryName = "Dairy " + tag }.Insert();
            new Categories { CategoryName = "Grains" }.Insert();

            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"CategoryName\",\"op\":\"cn\",\"data\":\"" + tag + "\"}]}");
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Categories/GridDataWithFilters?sidx=&sord=asc&page=1&rows=10&filters=" + filters)).RootElement;
            Assert.Equal(1, grid.GetProperty("records").GetInt32());
            Assert.Equal("Dairy " + tag, grid.GetProperty("rows")[0].GetProperty("cell")[1].GetString());
        }
    }
}
