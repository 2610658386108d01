using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NwndEntFwkAPI.Domain;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();

WebApplication app = builder.Build();

// The library reads its settings from here; the database file is created with its schema when new
AppSettings.ConnectionString = app.Configuration.GetConnectionString("Northwind");
AppSettings.GridNumberOfRows = app.Configuration.GetValue<int>("AppSettings:GridNumberOfRows");
AppSettings.GridNumberOfPagesToShow = app.Configuration.GetValue<int>("AppSettings:GridNumberOfPagesToShow");
using (NorthwindContext db = new NorthwindContext())
{
    db.Database.EnsureCreated();
}

app.UseStaticFiles();
app.UseRouting();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
