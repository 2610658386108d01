namespace NwndEntFwkAPI.Domain
{
    using Microsoft.EntityFrameworkCore;
    using NwndEntFwkAPI.BusinessObject;

    /// <summary>
    /// Northwind database context: the Categories, Suppliers and Products tables on SQLite
    /// </summary>
    public class NorthwindContext : DbContext
    {
        /// <summary>
        /// Categories table
        /// </summary>
        public DbSet<Categories> Categories { get; set; }

        /// <summary>
        /// Suppliers table
        /// </summary>
        public DbSet<Suppliers> Suppliers { get; set; }

        /// <summary>
        /// Products table
        /// </summary>
        public DbSet<Products> Products { get; set; }

        /// <summary>
        /// Use the SQLite file of the connection string
        /// </summary>
        /// <param name="optionsBuilder">Options builder</param>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(AppSettings.ConnectionString);
        }

        /// <summary>
        /// Keys, NOT NULL columns and relations of the Northwind tables
        /// </summary>
        /// <param name="modelBuilder">Model builder</param>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Categories>().HasKey(e => e.CategoryID);
            modelBuilder.Entity<Categories>().Property(e => e.CategoryName).IsRequired();
            modelBuilder.Entity<Suppliers>().HasKey(e => e.SupplierID);
            modelBuilder.Entity<Suppliers>().Property(e => e.CompanyName).IsRequired();
            modelBuilder.Entity<Products>().HasKey(e => e.ProductID);
            modelBuilder.Entity<Products>().Property(e => e.ProductName).IsRequired();

            // SQLite has no decimal type: stored as REAL so that sorting and filtering work
            modelBuilder.Entity<Products>().Property(e => e.UnitPrice).HasConversion<double>();
            modelBuilder.Entity<Products>().HasOne(e => e.Supplier).WithMany().HasForeignKey(e => e.SupplierID);
            modelBuilder.Entity<Products>().HasOne(e => e.Category).WithMany().HasForeignKey(e => e.CategoryID);
        }
    }
}
