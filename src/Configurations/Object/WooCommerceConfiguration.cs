/*
 * Holds the WooCommerce settings that Program.Main binds from the WooCommerce configuration
 * section. The three nested option groups start as empty instances, so when the section leaves
 * them out their flags read false and the list id reads zero.
 */
namespace VelroVel.WooCommerce.Connector.Configurations.Object;

/// <summary>
/// The WooCommerce section of the configuration: the shop's address and keys, and the options of
/// the product, stock and order alignment.
/// </summary>
public class WooCommerceConfiguration
{
    /// <summary>
    /// CreaClient appends wp-json/wc/v3/ straight after this value, so the address has to end with
    /// '/'.
    /// </summary>
    public string Url { get; set; }
    public string ConsumerKey { get; set; }
    public string ConsumerSecret { get; set; }
    public ProdottoConfiguration Prodotto { get; set; } = new();
    public GiacenzaConfiguration Giacenza { get; set; } = new();
    public OrdineConfiguration Ordine { get; set; } = new();

    public class ProdottoConfiguration
    {
        public bool CaricaPrezzoIvato { get; set; }
        public bool RendiVisibiliDatiUlteriori { get; set; }
        public bool SincronizzaDatiUlteriori { get; set; }
        public bool SincronizzaImmagini { get; set; }
        public bool SincronizzaImmaginiPerProdottiInAggiornamento { get; set; }
        public bool SincronizzaProdottiCorrelati { get; set; }
    }

    public class GiacenzaConfiguration
    {
        /// <summary>
        /// When true, Program.Allinea sends the stock of every barcode after all products have been
        /// exported.
        /// </summary>
        public bool UpdateGiacenzaWooCommerce { get; set; }
        public string IdMagazziniSeparatiDaVirgola { get; set; }
        public bool IsDisponibileMenoOrdinato { get; set; }
        public bool IsGiacenzaMenoOrdinato { get; set; }
        public bool IsGiacenzaMenoImpegnato { get; set; }
        public bool IsDisponibileMenoImpegnato { get; set; }
    }

    public class OrdineConfiguration
    {
        public int DueIdListinoWebPredefinito { get; set; }
    }
}
