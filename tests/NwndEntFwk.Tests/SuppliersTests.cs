/*
 * Drives the Suppliers pages and actions through the shared web app client, then checks the
 * database directly through SuppliersBase. Each test makes its company name or city unique with a
 * Guid, so rows that other tests leave in the shared database cannot match its lookups or filters.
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
    /// The Suppliers pages and JSON actions
    /// </summary>
    [Collection("App")]
    public class SuppliersTests
    {
        private readonly WebAppFixture app;

        /// <summary>
        /// Tests on the shared application
        /// </summary>
        /// <param name="fixture">Application</param>
        public SuppliersTests(WebAppFixture fixture)
        {
            this.app = fixture;
        }

        [Fact]
        public async Task EveryPageAnswers()
        {
            // Insert returns the new row's key, which AssertPagesAnswer uses for the Update and
            // Details pages.
            await this.app.AssertPagesAnswer("Suppliers", new Suppliers { CompanyName = "Pages" }.Insert());
        }

        [Fact]
        public async Task AddShowsTheErrorOfAnEmptyCompanyNameThenInsertsAndDeleteNeedsTheToken()
        {
            // The empty name fails validation, so Add shows the form again with the error rather
            // than redirecting.
            HttpResponseMessage invalid = await this.app.PostForm("/Suppliers/Add", "/Suppliers/Add", new Dictionary<string, string> { ["SuppliersModel.CompanyName"] = string.Empty });
            Assert.Contains("The Company Name field is required.", await invalid.Content.ReadAsStringAsync());

            string company = "Leka " + Guid.NewGuid();
            HttpResponseMessage added = await this.app.PostForm("/Suppliers/Add", "/Suppliers/Add", new Dictionary<string, string> { ["SuppliersModel.CompanyName"] = company, ["SuppliersModel.City"] = "Singapore" });
            Assert.Equal("/Suppliers/ListCrudRedirect", added.Headers.Location.OriginalString);
            // Single fails on zero or several matches, which the Guid in the name rules out unless
            // the insert failed.
            Suppliers supplier = SuppliersBase.SelectSkipAndTakeDynamicWhere(null, company, null, null, null, null, null, null, null, null, null, 10, 0, string.Empty).Single();
            Assert.Equal("Singapore", supplier.City);

            // A post without the antiforgery token is rejected with 400, and the row stays until
            // the next line deletes it.
            Assert.Equal(HttpStatusCode.BadRequest, (await this.app.Client.PostAsync("/Suppliers/Delete/" + supplier.SupplierID, null)).StatusCode);
            // Delete has no form page of its own, so the token is taken from ListInline.
            await this.app.PostForm("/Suppliers/ListInline", "/Suppliers/Delete/" + supplier.SupplierID, new Dictionary<string, string>());
            Assert.Empty(SuppliersBase.SelectSkipAndTakeDynamicWhere(null, company, null, null, null, null, null, null, null, null, null, 10, 0, string.Empty));
        }

        [Fact]
        public async Task GridDataWithFiltersOnCityReturnsThatCitysSuppliersOnly()
        {
            string city = "Osaka " + Guid.NewGuid();
            new Suppliers { CompanyName = "Mayumi's", City = city }.Insert();
            // This Melbourne row must not appear in the filtered result.
            new Suppliers { CompanyName = "Pavlova", City = "Melbourne" }.Insert();

            // The filter JSON is escaped because it travels in the query string; its rule matches
            // only the unique city.
            string filters = Uri.EscapeDataString("{\"groupOp\":\"AND\",\"rules\":[{\"field\":\"City\",\"op\":\"cn\",\"data\":\"" + city + "\"}]}");
            JsonElement grid = JsonDocument.Parse(await this.app.GetPage("/Suppliers/GridDataWithFilters?sidx=CompanyName&sord=asc&page=1&rows=10&filters=" + filters)).RootElement;
            // Only the row named Mayumi's is expected, with the company name in the second cell.
            Assert.Equal(new[] { "Mayumi's" }, grid.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("cell")[1].GetString()));
        }
    }
}
