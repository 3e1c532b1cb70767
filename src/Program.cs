/*
 * Runs one alignment. Main loads the settings, builds the container of factories and calls
 * Allinea. Allinea creates the REST client and one shared context holding the configuration and
 * the tax classes matched to VAT rows. It then exports the attribute definitions once and every
 * article in id order, logging and skipping any article whose export throws. Last, when the stock
 * option is on, it sends the stock of every barcode. The same WCObject and WooCommerceContext go
 * to every factory call.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Serilog;
using VelroVel.WooCommerce.Connector.Configurations.Object;
using VelroVel.WooCommerce.Connector.Factories;
using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector;

/// <summary>
/// The start: one run aligns the WooCommerce shop with the Due database.
/// </summary>
public static class Program
{
    public static async Task Main()
    {
        // appsettings.json beside the program, then environment variables (WooCommerce__Url, ...).
        IConfiguration configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: true)
            .AddEnvironmentVariables()
            .Build();
        // The static logger is set before the container is built, because AddSerilog with no
        // logger argument writes through it.
        Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();

        using var services = CreateServices();
        // If the WooCommerce section is absent, Get returns null, and Allinea throws as soon as
        // CreaClient reads the configuration.
        await Allinea(services, configuration.GetSection("WooCommerce").Get<WooCommerceConfiguration>());
    }

    /// <summary>
    /// The factories, each with its ILogger, as the run joins them.
    /// </summary>
    public static ServiceProvider CreateServices()
    {
        // The factories are registered as singletons, so one instance of each serves the whole
        // run.
        return new ServiceCollection()
            .AddLogging(builder => builder.AddSerilog(dispose: true))
            .AddSingleton<ICategoryFactory, CategoryFactory>()
            .AddSingleton<IGiacenzaFactory, GiacenzaFactory>()
            .AddSingleton<IProductAttributeFactory, ProductAttributeFactory>()
            .AddSingleton<IProductFactory, ProductFactory>()
            .BuildServiceProvider();
    }

    public static WCObject CreaClient(WooCommerceConfiguration configuration)
    {
        return new WCObject(new RestAPI(configuration.Url + "wp-json/wc/v3/", configuration.ConsumerKey, configuration.ConsumerSecret));
    }

    /// <summary>
    /// The WooCommerceContext of a run: the settings, the configuration and the tax classes, each
    /// shop tax class paired with the VAT row whose description is the class name.
    /// </summary>
    public static async Task<WooCommerceContext> CreaContesto(WCObject wc, WooCommerceConfiguration configuration)
    {
        var wooCommerceContext = new WooCommerceContext { wooCommerceConfiguration = configuration };

        using var context = new DueDbContext();
        var aliquoteIva = context.TabAliquoteIva.ToList();
        foreach (var taxClass in await wc.TaxClass.GetAll())
        {
            // Matching is exact and case-sensitive text equality between the VAT description and
            // the tax class name; the first matching row wins, and a class with no match is left
            // out.
            var aliquotaIva = aliquoteIva.FirstOrDefault(x => x.Descrizione == taxClass.name);
            if (aliquotaIva != null)
                wooCommerceContext.TaxClasses.Add(new WooCommerceContext.TaxRateObject { taxClass = taxClass, CodiceIvaVelroVel = aliquotaIva.Codice });
        }

        return wooCommerceContext;
    }

    public static async Task Allinea(IServiceProvider services, WooCommerceConfiguration configuration)
    {
        var _logger = services.GetRequiredService<ILoggerFactory>().CreateLogger("VelroVel.WooCommerce.Connector");
        _logger.LogInformation("INIZIO Allineamento WooCommerce.");

        var wc = CreaClient(configuration);
        var wooCommerceContext = await CreaContesto(wc, configuration);

        using var context = new DueDbContext();

        // An exception from the attribute step is not caught and ends the run before any product
        // is exported.
        await services.GetRequiredService<IProductAttributeFactory>().DoExportAll(wc, wooCommerceContext);

        var productFactory = services.GetRequiredService<IProductFactory>();
        // The ids are read into a list first, so the query's reader is closed while the exports
        // run.
        foreach (var idArticolo in context.TabArticoli.OrderBy(x => x.IdArticolo).Select(x => x.IdArticolo).ToList())
        {
            try
            {
                await productFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.InserimentoAggiornamento, idArticolo, wc, wooCommerceContext, null);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Errore nell'esportazione del prodotto con id locale {idArticolo}. Proseguo.");
            }
        }

        if (configuration.Giacenza.UpdateGiacenzaWooCommerce)
        {
            var giacenzaFactory = services.GetRequiredService<IGiacenzaFactory>();
            // Each barcode row is sent with its article id and its barcode text as additionalInfo;
            // unlike the product loop, an exception here stops the run.
            foreach (var barcode in context.TabBarcode.OrderBy(x => x.IdArticolo).ToList())
            {
                await giacenzaFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.Giacenza, barcode.IdArticolo, wc, wooCommerceContext, barcode.BarCode);
            }
        }

        _logger.LogInformation("FINE Allineamento WooCommerce.");
    }
}
