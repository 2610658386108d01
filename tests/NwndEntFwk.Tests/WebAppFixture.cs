namespace NwndEntFwk.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Mvc.Testing;

    /// <summary>
    /// The web application as Program joins it, on a new database file; shared by every test
    /// </summary>
    public class WebAppFixture : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Start the application, so that the library has its settings and the database its schema
        /// </summary>
        public WebAppFixture()
        {
            this.Client = this.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        }

        /// <summary>
        /// Client keeping the antiforgery cookie; it does not follow redirects
        /// </summary>
        public HttpClient Client { get; }

        /// <summary>
        /// GET a page and read its body; fails unless it answers 200
        /// </summary>
        /// <param name="url">Url</param>
        /// <returns>Page body</returns>
        public async Task<string> GetPage(string url)
        {
            HttpResponseMessage response = await this.Client.GetAsync(url);
            string body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, url + ": " + body);
            return body;
        }

        /// <summary>
        /// GET each page of an entity that every entity has, with a row's id for Update and Details
        /// </summary>
        /// <param name="entity">Controller name</param>
        /// <param name="id">Primary key of a row</param>
        /// <returns>Task</returns>
        public async Task AssertPagesAnswer(string entity, int id)
        {
            foreach (string page in new[] { "Index", "Add", "Update/" + id, "Details/" + id, "Unbound", "ListCrudRedirect", "ListReadOnly", "ListCrud", "ListSearch", "ListScrollLoad", "ListInline", "ListForeach" })
            {
                await this.GetPage("/" + entity + "/" + page);
            }
        }

        /// <summary>
        /// POST a form with the antiforgery token of the page that shows it
        /// </summary>
        /// <param name="formUrl">Url of the page with the form</param>
        /// <param name="postUrl">Url the form posts to</param>
        /// <param name="fields">Form fields</param>
        /// <returns>Response</returns>
        public async Task<HttpResponseMessage> PostForm(string formUrl, string postUrl, Dictionary<string, string> fields)
        {
            string page = await this.GetPage(formUrl);
            fields["__RequestVerificationToken"] = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            return await this.Client.PostAsync(postUrl, new FormUrlEncodedContent(fields));
        }

        /// <summary>
        /// Use a new database file
        /// </summary>
        /// <param name="builder">Web host builder</param>
        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            string file = Path.Combine(Path.GetTempPath(), "NwndEntFwk-" + Guid.NewGuid().ToString("N") + ".db");
            builder.UseSetting("ConnectionStrings:Northwind", "Data Source=" + file);
        }
    }
}
