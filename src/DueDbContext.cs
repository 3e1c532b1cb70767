/*
 * Exposes the local database tables to Entity Framework Core as one DbSet per entity class, so
 * callers can query and save them through a single context. The class is partial and declares no
 * configuration of its own. WooCommerceContext creates a new instance for each settings lookup and
 * runs raw SQL on its connection rather than going through these sets.
 */
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;

namespace VelroVel.WooCommerce.Connector;

public partial class DueDbContext :DbContext
{
    /// <summary>
    /// Each set is virtual, so a derived context or a test double can override it.
    /// </summary>
    public virtual DbSet<TabArticoli> TabArticoli { get; set; }

    public virtual DbSet<TabClienti> TabClienti { get; set; }

    public virtual DbSet<TabTestateOrdiniCliente> TabTestateOrdiniCliente { get; set; }

    /// <summary>
    /// Rows here pair a local key with a remote key under an entity name.
    /// </summary>
    public virtual DbSet<AssociationKey> AssociationKey { get; set; }

    public virtual DbSet<TabDettaglioOrdiniCliente> TabDettaglioOrdiniCliente { get; set; }

    public virtual DbSet<TabAliquoteIva> TabAliquoteIva { get; set; }

    public virtual DbSet<TabWebAggiornamenti> TabWebAggiornamenti { get; set; }

    public virtual DbSet<TabDestinazioni> TabDestinazioni { get; set; }

    public virtual DbSet<TabTipoPagamenti> TabTipoPagamenti { get; set; }

    public virtual DbSet<TabCausali> TabCausali { get; set; }

    /// <summary>
    /// The property is plural while the entity class is TabProvince, so queries must use
    /// TabProvinces.
    /// </summary>
    public virtual DbSet<TabProvince> TabProvinces { get; set; }
    public virtual DbSet<RecursiveCategories> RecursiveCategories { get; set; }

    public virtual DbSet<TabAnagraficaVarianti> TabAnagraficaVarianti { get; set; }

    public virtual DbSet<TabBarcode> TabBarcode { get; set; }
    public virtual DbSet<TabPrezziVendita> TabPrezziVendita { get; set; }
    public virtual DbSet<TabGiacenze> TabGiacenze { get; set; }
    public virtual DbSet<TabArticoliCorrelati> TabArticoliCorrelati { get; set; }
    public virtual DbSet<TabImmaginiProdotti> TabImmaginiProdotti { get; set; }
    public virtual DbSet<TabProduttori> TabProduttori { get; set; }
    public virtual DbSet<TabProductsWebCategoriesAssociation> TabProductsWebCategoriesAssociation { get; set; }
    public virtual DbSet<TabDatiUlterioriDati> TabDatiUlterioriDati { get; set; }
    public virtual DbSet<TabDatiUlterioriDatiPredefiniti> TabDatiUlterioriDatiPredefiniti { get; set; }
    public virtual DbSet<TabDatiUlterioriDefinizioneDati> TabDatiUlterioriDefinizioneDati { get; set; }
    public virtual DbSet<ComponentsVersion> ComponentsVersion { get; set; }
}
