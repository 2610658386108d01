/*
 * Drives the Categories controller over HTTP through the shared fixture's client and checks each
 * outcome by reading the database through CategoriesBase. It covers the JSON grid actions
 * (sorting, paging and filters), inline add and update, the Add, Update, ListCrud and Unbound form
 * posts, the token that Delete needs, and the server-rendered list. Form posts go through the
 * fixture's PostForm, with the URL posted to as its second argument.
 */
namespace NwndEntFwk.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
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
        /// <summary>
        /// The shared application, with its client, page loader and form poster.
        /// </summary>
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
            // Each name starts with a fresh Guid, so only the final letter orders these three rows
            // against each other.
            string tag = "~" + Guid.NewGuid().ToString("N");
            foreach (string name in new[] { tag + " a", tag + " c", tag + " b" })
            {
                (await this.app.Client.PostAsJsonAsync("/Categories/ListInlineAdd", new { CategoryName = name, Description = "Inline" })).EnsureSuccessStatusCode();
            }

            // Asking for rows=1000 puts everything on one page, sorted by CategoryName descending.
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Categories/GridData?sidx=CategoryName&sord=desc&page=1&rows=1000")).RootElement;
            // Cell 1 of each row holds the category name.
            string[] names = grid.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("cell")[1].GetString()).ToArray();
            Assert.Equal(new[] { tag + " c", tag + " b", tag + " a" }, names.Where(n => n.StartsWith(tag)));
            // The whole page, not just the tagged rows, must be in ordinal descending order.
            Assert.Equal(names.OrderByDescending(n => n, StringComparer.Ordinal), names);
            // "records" is the count over all pages, not the number of rows returned.
            Assert.Equal(CategoriesBase.GetRecordCount(), grid.GetProperty("records").GetInt32());

            // With one row per page, page 2 holds the second name of the full list, and "total"
            // pages equals the row count. This holds only while the table fits in the 1000-row
            // page read above.
            JsonElement page = JsonDocument.Parse(await this.app.GetPage("/Categories/GridData?sidx=CategoryName&sord=desc&page=2&rows=1")).RootElement;
            Assert.Equal(names[1], page.GetProperty("rows")[0].GetProperty("cell")[1].GetString());
            Assert.Equal(names.Length, page.GetProperty("total").GetInt32());
        }

        [Fact]
        public async Task ListInlineUpdateWritesTheRowAndDeleteWithTheTokenRemovesIt()
        {
            int id = new Categories { CategoryName = "Seafood" }.Insert();

            (await this.app.Client.PostAsJsonAsync("/Categories/ListInlineUpdate", new { CategoryID = id, CategoryName = "Seaweed", Description = "Kelp" })).EnsureSuccessStatusCode();
            Assert.Equal("Kelp", CategoriesBase.SelectByPrimaryKey(id).Description);

            // A bare post with no form data is refused with 400, and the row survives.
            HttpResponseMessage forged = await this.app.Client.PostAsync("/Categories/Delete/" + id, null);
            Assert.Equal(HttpStatusCode.BadRequest, forged.StatusCode);
            Assert.NotNull(CategoriesBase.SelectByPrimaryKey(id));

            // The same Delete sent through PostForm answers with the text "true" and removes the
            // row.
            HttpResponseMessage deleted = await this.app.PostForm("/Categories/ListCrudRedirect", "/Categories/Delete/" + id, new Dictionary<string, string>());
            Assert.Equal("true", await deleted.Content.ReadAsStringAsync());
            Assert.Null(CategoriesBase.SelectByPrimaryKey(id));
        }

        [Fact]
        public async Task GridDataWithFiltersReturnsTheMatchingRowsOnly()
        {
            string tag = Guid.NewGuid().ToString("N");
            new Categories { CategoryName = "Dairy " + tag }.Insert();
            new Categories { CategoryName = "Grains" }.Insert();

            // The filter has one rule: field CategoryName, op "cn" (contains), and the tag as
            // data. The JSON is URL-escaped into the query string.
            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"CategoryName\",\"op\":\"cn\",\"data\":\"" + tag + "\"}]}");
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Categories/GridDataWithFilters?sidx=&sord=asc&page=1&rows=10&filters=" + filters)).RootElement;
            // Only the tagged row matches, so "Grains" is left out.
            Assert.Equal(1, grid.GetProperty("records").GetInt32());
            Assert.Equal("Dairy " + tag, grid.GetProperty("rows")[0].GetProperty("cell")[1].GetString());
        }

        [Fact]
        public async Task HomeAndEveryPageAnswer()
        {
            await this.app.GetPage("/");
            // A freshly inserted row supplies the ID that the helper needs.
            await this.app.AssertPagesAnswer("Categories", new Categories { CategoryName = "Pages" }.Insert());
        }

        [Fact]
        public async Task AddShowsTheErrorOfAnEmptyNameThenInsertsAndRedirects()
        {
            int count = CategoriesBase.GetRecordCount();
            // Keys carry the "CategoriesModel." prefix so they bind to the view model's
            // CategoriesModel property. An empty name fails [Required], whose message is built
            // from the Display name: "The Category Name field is required."
            HttpResponseMessage invalid = await this.app.PostForm("/Categories/Add", "/Categories/Add", new Dictionary<string, string> { ["CategoriesModel.CategoryName"] = string.Empty });
            // Invalid input redisplays the form with status 200 instead of redirecting, and
            // inserts nothing.
            Assert.Equal(HttpStatusCode.OK, invalid.StatusCode);
            Assert.Contains("The Category Name field is required.", await invalid.Content.ReadAsStringAsync());
            Assert.Equal(count, CategoriesBase.GetRecordCount());

            string name = "Added " + Guid.NewGuid();
            HttpResponseMessage added = await this.app.PostForm("/Categories/Add", "/Categories/Add", new Dictionary<string, string> { ["CategoriesModel.CategoryID"] = "0", ["CategoriesModel.CategoryName"] = name, ["returnUrl"] = "/Categories/ListCrudRedirect" });
            // The redirect follows the local returnUrl. The Guid in the name makes the count below
            // exactly 1.
            Assert.Equal("/Categories/ListCrudRedirect", added.Headers.Location.OriginalString);
            Assert.Equal(1, CategoriesBase.GetRecordCountDynamicWhere(null, name));
        }

        [Fact]
        public async Task UpdateAndListCrudUpdateChangeTheRow()
        {
            int id = new Categories { CategoryName = "Produce" }.Insert();
            string url = "/Categories/Update/" + id;
            // The returnUrl here is an absolute off-site URL, yet the assertion below shows the
            // redirect goes to the list page instead.
            HttpResponseMessage updated = await this.app.PostForm(url, url, new Dictionary<string, string> { ["CategoriesModel.CategoryID"] = id.ToString(), ["CategoriesModel.CategoryName"] = "Fruit", ["returnUrl"] = "https://example.org/" });
            Assert.Equal("/Categories/ListCrudRedirect", updated.Headers.Location.OriginalString);
            Assert.Equal("Fruit", CategoriesBase.SelectByPrimaryKey(id).CategoryName);

            // An inputSubmit of "Update" makes the ListCrud post update the given row.
            await this.app.PostForm("/Categories/ListCrud", "/Categories/ListCrud", new Dictionary<string, string> { ["inputSubmit"] = "Update", ["CategoriesModel.CategoryID"] = id.ToString(), ["CategoriesModel.CategoryName"] = "Vegetables", ["CategoriesModel.Description"] = "Green" });
            Assert.Equal("Green", CategoriesBase.SelectByPrimaryKey(id).Description);
        }

        [Fact]
        public async Task UnboundSavesNothingAndRedirectsHome()
        {
            int count = CategoriesBase.GetRecordCount();
            // An Unbound post is not saved: the count stays the same and the redirect goes to the
            // site root.
            HttpResponseMessage posted = await this.app.PostForm("/Categories/Unbound", "/Categories/Unbound", new Dictionary<string, string> { ["CategoriesModel.CategoryName"] = "Unsaved" });
            Assert.Equal("/", posted.Headers.Location.OriginalString);
            Assert.Equal(count, CategoriesBase.GetRecordCount());
        }

        [Fact]
        public async Task ListForeachShowsTheAskedPageSortedByName()
        {
            // Eleven new rows make sure a second page exists.
            for (int i = 0; i < 11; i++) new Categories { CategoryName = "Foreach " + i }.Insert();

            string page = await this.app.GetPage("/Categories/ListForeach?sidx=CategoryName&sord=desc&page=2");
            // The expected page 2 assumes 10 rows per page. Each name's HTML-encoded cell must
            // appear, and in the same order as this query returns them.
            int[] positions = CategoriesBase.SelectSkipAndTake(10, 10, "CategoryName desc")
                .Select(e => page.IndexOf("<td>" + WebUtility.HtmlEncode(e.CategoryName) + "</td>")).ToArray();
            Assert.DoesNotContain(-1, positions);
            Assert.Equal(positions.OrderBy(p => p), positions);
            // The current page number is shown in bold.
            Assert.Contains("<b>2</b>", page);
            // The Description header has no sort link.
            Assert.DoesNotContain("sidx=Description", page);
        }
    }
}
