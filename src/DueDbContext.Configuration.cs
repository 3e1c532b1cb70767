/*
 * Sets up the Due database context: where it connects and which key each mapped entity uses.
 * Unless options were passed in, OnConfiguring reads appsettings.json and then the environment
 * variables for every new context, so each bare new DueDbContext() in the factories and in Program
 * reaches the same database. OnModelCreating declares the keys, including the composite ones, and
 * fixes the column layout of AssociationKey.
 */
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace VelroVel.WooCommerce.Connector;

public partial class DueDbContext
{
    public virtual DbSet<WpPosts> WpPosts { get; set; }

    /// <summary>
    /// Reads appsettings.json beside the program, then the environment variables: the connection
    /// string ConnectionStrings:Due and DueProvider, "Sqlite" for the stand-in database, anything
    /// else (or missing) for SQL Server.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Options given from outside take precedence, and then neither the file nor the
        // environment is read.
        if (optionsBuilder.IsConfigured)
            return;

        // Environment variables are added after the file, so they override it; DueDbSetup relies
        // on this when it sets ConnectionStrings__Due and DueProvider.
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: true)
            .AddEnvironmentVariables()
            .Build();
        var connectionString = configuration.GetConnectionString("Due");

        // The comparison ignores case, so "sqlite" also selects SQLite.
        if (string.Equals(configuration["DueProvider"], "Sqlite", StringComparison.OrdinalIgnoreCase))
            optionsBuilder.UseSqlite(connectionString);
        else
            optionsBuilder.UseSqlServer(connectionString);
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<TabArticoli>().HasKey(x => x.IdArticolo);
        modelBuilder.Entity<TabBarcode>().HasKey(x => x.BarCode);
        modelBuilder.Entity<TabGiacenze>().HasKey(x => x.IdGiacenza);
        modelBuilder.Entity<TabImmaginiProdotti>().HasKey(x => x.IdImmagine);
        modelBuilder.Entity<TabProduttori>().HasKey(x => x.IdProduttore);
        modelBuilder.Entity<TabProductsWebCategoriesAssociation>().HasKey(x => x.IdAssociation);
        modelBuilder.Entity<TabAliquoteIva>().HasKey(x => x.Codice);
        modelBuilder.Entity<TabCausali>().HasKey(x => x.IdCausale);
        modelBuilder.Entity<TabClienti>().HasKey(x => x.IdCliente);
        modelBuilder.Entity<TabDestinazioni>().HasKey(x => x.IdDestinazione);
        // An order row is identified by the order id and the row id together.
        modelBuilder.Entity<TabDettaglioOrdiniCliente>().HasKey(x => new { x.IdOrdine, x.IdRiga });
        modelBuilder.Entity<TabTestateOrdiniCliente>().HasKey(x => x.IdOrdine);
        modelBuilder.Entity<TabTipoPagamenti>().HasKey(x => x.IdPagamento);
        // A price row is keyed by list, article and all three variant ids, so rows that differ
        // only in one variant id are separate prices.
        modelBuilder.Entity<TabPrezziVendita>().HasKey(x => new { x.IdListino, x.IdArticolo, x.IdVariante1, x.IdVariante2, x.IdVariante3 });
        modelBuilder.Entity<ComponentsVersion>().HasKey(x => x.ComponentName);
        modelBuilder.Entity<TabWebAggiornamenti>().HasKey(x => x.Id);
        // Only this entity names its table explicitly; the others use the table name that EF Core
        // derives by convention.
        modelBuilder.Entity<TabProvince>().ToTable("TabProvince").HasKey(x => x.Id);
        modelBuilder.Entity<RecursiveCategories>().HasKey(x => x.Id);
        modelBuilder.Entity<TabAnagraficaVarianti>().HasKey(x => x.Id);
        modelBuilder.Entity<TabArticoliCorrelati>().HasKey(x => x.Id);
        modelBuilder.Entity<TabDatiUlterioriDati>().HasKey(x => x.Id);
        modelBuilder.Entity<TabDatiUlterioriDatiPredefiniti>().HasKey(x => x.Id);
        modelBuilder.Entity<TabDatiUlterioriDefinizioneDati>().HasKey(x => x.Id);
        modelBuilder.Entity<WpPosts>().HasKey(x => x.Id);

        // The table holds exactly these nine columns, in this order: ProductFactory.ExportHelpers.cs
        // inserts into it positionally (INSERT INTO AssociationKey VALUES ({0}, ..., {8})).
        modelBuilder.Entity<AssociationKey>(e =>
        {
            // Because the key spans Entity, LocalKey and RemoteKey, one local id may be paired
            // with several remote ids under the same Entity.
            e.HasKey(x => new { x.Entity, x.LocalKey, x.RemoteKey });
            e.Property(x => x.Entity).HasColumnOrder(0);
            e.Property(x => x.LocalKey).HasColumnOrder(1);
            e.Property(x => x.RemoteKey).HasColumnOrder(2);
            e.Property(x => x.IdVariante1).HasColumnOrder(3);
            e.Property(x => x.IdVariante2).HasColumnOrder(4);
            e.Property(x => x.IdVariante3).HasColumnOrder(5);
            e.Property(x => x.Barcode).HasColumnOrder(6);
            e.Property(x => x.RemoteKeyText).HasColumnOrder(7);
            e.Property(x => x.PercorsoImmagine).HasColumnOrder(8);
            // These three properties get no column, which keeps the mapped table at the nine
            // positional columns.
            e.Ignore(x => x.IdListino);
            e.Ignore(x => x.ValoreDatoUlterioreBooleano);
            e.Ignore(x => x.Website);
        });
    }
}
