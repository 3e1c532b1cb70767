/*
 * InitializeAsync builds each test's setting in a fixed order: a uniquely named temporary database
 * file with sample data, the shop on a port the system picks, Configuration.Url from the bound
 * address, then the WooCommerceNET client and the service container. DisposeAsync stops the shop
 * and deletes the file. The helpers edit or read the Due database through a short-lived
 * DueDbContext each, and they reach shop items through the association keys.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using VelroVel.WooCommerce.Connector;
using VelroVel.WooCommerce.Connector.Configurations.Object;
using VelroVel.WooCommerce.Connector.Factories;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using WooCommerceNET.WooCommerce.v3;
using WooCommerceShop;
using Xunit;

// The Due database is chosen through process-wide environment variables: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelroVel.WooCommerce.Connector.Tests;

/// <summary>
/// Each test gets a fresh sample Due database (stubs/DueDb) and a shop stand-in started in this
/// process on a free loopback port, with the factories joined as Program joins them.
/// </summary>
public abstract class ConnectorTest : IAsyncLifetime
{
    private WebApplication _shop;
    private string _dbPath;
    protected ServiceProvider Services;
    protected WCObject Wc;
    protected readonly WooCommerceConfiguration Configuration = new()
    {
        ConsumerKey = "ck_test",
        ConsumerSecret = "cs_test",
        Prodotto = new()
        {
            CaricaPrezzoIvato = true, RendiVisibiliDatiUlteriori = true, SincronizzaDatiUlteriori = true,
            SincronizzaImmagini = true, SincronizzaImmaginiPerProdottiInAggiornamento = true, SincronizzaProdottiCorrelati = true
        },
        Giacenza = new() { UpdateGiacenzaWooCommerce = true, IdMagazziniSeparatiDaVirgola = "1,2" },
        Ordine = new() { DueIdListinoWebPredefinito = 1 }
    };

    /// <summary>
    /// Each access resolves the factory anew and casts it to the concrete class; a registration of
    /// another type would throw InvalidCastException.
    /// </summary>
    protected ProductFactory ProductFactory => (ProductFactory)Services.GetRequiredService<IProductFactory>();
    protected ProductAttributeFactory ProductAttributeFactory => (ProductAttributeFactory)Services.GetRequiredService<IProductAttributeFactory>();
    protected GiacenzaFactory GiacenzaFactory => (GiacenzaFactory)Services.GetRequiredService<IGiacenzaFactory>();
    protected ICategoryFactory CategoryFactory => Services.GetRequiredService<ICategoryFactory>();

    public async Task InitializeAsync()
    {
        _dbPath = Path.Combine(Path.GetTempPath(), $"due-test-{Guid.NewGuid():N}.db");
        DueDbSetup.Create(_dbPath, sampleData: true);
        // Port 0 lets the system choose a free port. Urls holds the real port only after
        // StartAsync, so Url is read after starting.
        _shop = ShopApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        await _shop.StartAsync();
        Configuration.Url = _shop.Urls.First() + "/";
        // The client takes the Url just set, so it must be created after it.
        Wc = Program.CreaClient(Configuration);
        Services = Program.CreateServices();
    }

    public async Task DisposeAsync()
    {
        await Services.DisposeAsync();
        await _shop.StopAsync();
        await _shop.DisposeAsync();
        // Pooled SQLite connections can keep the file open; clearing the pools lets File.Delete
        // remove it.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(_dbPath);
    }

    /// <summary>
    /// A new WooCommerceContext as the start makes it, with the shop attributes exported.
    /// </summary>
    protected async Task<WooCommerceContext> ContestoAsync(bool esportaAttributi = true)
    {
        // The export runs on this same context, so the caches the tests inspect are the ones
        // DoExportAll filled.
        var ctx = await Program.CreaContesto(Wc, Configuration);
        if (esportaAttributi)
            await ProductAttributeFactory.DoExportAll(Wc, ctx);
        return ctx;
    }

    protected static void Modifica(Action<DueDbContext> modifica)
    {
        using var db = new DueDbContext();
        modifica(db);
        // Changes are saved once, after the action, so contexts opened afterwards see them.
        db.SaveChanges();
    }

    protected static List<AssociationKey> Chiavi(string entity)
    {
        using var db = new DueDbContext();
        // ToList runs the query before the context is disposed.
        return db.AssociationKey.Where(x => x.Entity == entity).ToList();
    }

    /// <summary>
    /// Single throws unless exactly one product key exists for the article.
    /// </summary>
    protected static int RemoteKeyProdotto(int idArticolo) => Chiavi("WooCommerceProduct").Single(x => x.LocalKey == idArticolo).RemoteKey;

    protected Task<Product> ProdottoAsync(int idArticolo) => Wc.Product.Get(RemoteKeyProdotto(idArticolo));

    protected async Task<List<Variation>> VariazioniAsync(int idArticolo)
    {
        int idProdotto = RemoteKeyProdotto(idArticolo);
        var variazioni = new List<Variation>();
        // Makes one Get per key, ordered by IdVariante1, so the list follows the first variant
        // level.
        foreach (var key in Chiavi("WooCommerceVariante").Where(x => x.LocalKey == idArticolo).OrderBy(x => x.IdVariante1))
            variazioni.Add(await Wc.Product.Variations.Get(key.RemoteKey, idProdotto));
        return variazioni;
    }
}
