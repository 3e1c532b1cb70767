/*
 * Pushes stock quantities from the local database to WooCommerce products and variations. DoExport
 * resolves an article by id and a barcode by the text in additionalInfo. It then decides from
 * configuration and the article whether variants apply, and maps local keys to shop ids through
 * AssociationKey rows before reading, changing and writing back shop objects. The static
 * GetGiacenza and GetGiacenzaByArticolo compute the quantity, per barcode or per whole article,
 * from TabGiacenze rows filtered by the configured warehouses and formula.
 * AggiornaGiacenzaProdotto goes the other way, starting from shop ids and finding the article by
 * sku.
 */
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;
using WooCommerceNET.WooCommerce.v3;
using LinqKit;
using Microsoft.EntityFrameworkCore;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public class GiacenzaFactory : IGiacenzaFactory
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the article's variant count for the current DoExport call; only DoExport reads or
        /// writes it, and its value picks the variant or plain-product branch.
        /// </summary>
        private int _variantiAttive;
        public GiacenzaFactory(ILogger<GiacenzaFactory> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Every path returns null, so callers get no shop id back; the useful work is the shop
        /// updates. idEntity is the article id and additionalInfo the barcode text, and both must
        /// match rows or the call logs and stops before touching the shop.
        /// </summary>
        public async Task<int?> DoExport(FwkEnumeratori.TipoOperazioneEnum tipoOperazione, int idEntity, WCObject wc, WooCommerceContext wooCommerceContext, string additionalInfo)
        {
            _logger.LogInformation("INIZIO Allineamento giacenze verso WooCommerce [tabArticoli]. " +
                                    $"Tipo operazione: {tipoOperazione} " +
                                    $"Id locale prodotto: {idEntity}");

            using (var context = new DueDbContext())
            {
                // recupero il dto del prodotto dal due
                TabArticoli? dtoProdottoDue = context.TabArticoli.FirstOrDefault(x => x.IdArticolo == idEntity);
                if (dtoProdottoDue == null)
                {
                    _logger.LogInformation($"Nessun prodotto trovato sul Due con id locale: {idEntity}.");
                    return null;
                }

                _logger.LogInformation($"+++ Trovato il prodotto nel due con Codice: '{dtoProdottoDue.CodiceArticolo}' Descrizione: '{dtoProdottoDue.Descrizione}'. +++");

                // The barcode is matched by its text only; the key lookups below use
                // dtoBarcode.IdArticolo, while the stock sums use dtoProdottoDue.
                var dtoBarcode = context.TabBarcode.FirstOrDefault(x => x.BarCode == additionalInfo);
                if (dtoBarcode == null)
                {
                    _logger.LogInformation("Nessun barcode trovato sul Due con valore "+additionalInfo);
                    return null;
                }

                // variant handling needs both active variant levels in the configuration and a
                // value on the article; the field is reset on every call, so a previous article's
                // value does not carry over
                _variantiAttive = 0;
                if (wooCommerceContext.Varianti_LivelliAttivi > 0)
                {
                    if (dtoProdottoDue.VariantiAttive.HasValue)
                    {
                        _variantiAttive = dtoProdottoDue.VariantiAttive.Value;
                    }
                }

                _logger.LogInformation("Recupero la giacenza.");
                // Per-barcode stock; only the variant branch writes it to the shop, while the
                // plain-product branch sends the article total instead.
                decimal? giacenza = GetGiacenza(wooCommerceContext,  dtoProdottoDue, dtoBarcode);

                _logger.LogInformation($"La giacenza è: {giacenza}");

                AssociationKey? baseProductAssociationKey;
                if (_variantiAttive > 0)
                {
                    // Shop id of the variation: the key row for this article with the barcode's
                    // exact three variant ids.
                    AssociationKey? associationKeyProdotto = context.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceVariante" && x.LocalKey == dtoBarcode.IdArticolo && x.IdVariante1 == dtoBarcode.IdVariante1 && x.IdVariante2 == dtoBarcode.IdVariante2 && x.IdVariante3 == dtoBarcode.IdVariante3);
                    if (associationKeyProdotto == null)
                    {
                        _logger.LogInformation($"Nessuna association key trovata per il barcode che sto processando.");
                        return null;
                    }

                    // Shop id of the parent product, stored with all three variant ids at 0.
                    baseProductAssociationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceProduct" && x.LocalKey == dtoBarcode.IdArticolo && x.IdVariante1 == 0 && x.IdVariante2 == 0 && x.IdVariante3 == 0);
                    if (baseProductAssociationKey == null)
                    {
                        _logger.LogInformation($"Nessuna association key trovata per il barcode generico del prodotto che sto processando.");
                        return null;
                    }

                    // Equal remote keys mean the variation key points at the parent product
                    // itself, so there is no separate variation and nothing is sent.
                    if (baseProductAssociationKey.RemoteKey == associationKeyProdotto.RemoteKey)
                    {
                        _logger.LogInformation("Sto analizzando il barcode base del prodotto ma siamo in gestione a varianti quindi non invio nulla a woocommerce");
                        return null;
                    }

                    // invio il dato aggiornato a woocommerce
                    var product = await wc.Product.Get(baseProductAssociationKey.RemoteKey);
                    // The parent is updated only when the shop manages its stock. Its quantity is
                    // the sum over all the article's barcodes, so it covers every variant, while
                    // the variation below gets only this barcode's share.
                    if (product.manage_stock.HasValue)
                    {
                        if ( product.manage_stock.Value )
                        {
                            // Casting decimal to int truncates toward zero, e.g. 4.7 becomes 4 and
                            // -0.5 becomes 0.
                            product.stock_quantity = (int)GetGiacenzaByArticolo(wooCommerceContext, dtoProdottoDue).GetValueOrDefault();
                            // Zero or negative quantities mark the item out of stock, e.g.
                            // Giacenza 2 minus Impegnato 5 gives -3 and "outofstock".
                            product.stock_status = product.stock_quantity > 0 ? "instock" : "outofstock";
                            product = await wc.Product.Update(baseProductAssociationKey.RemoteKey, product);
                        }
                    }

                    // Get and Update take the variation id first and the parent product id second.
                    var variant = await wc.Product.Variations.Get(associationKeyProdotto.RemoteKey, baseProductAssociationKey.RemoteKey);
                    // Same rule as the parent: a null or false manage_stock leaves the variation
                    // untouched.
                    if (variant.manage_stock != null && (bool)variant.manage_stock)
                    {
                        variant.stock_quantity = (int)giacenza.GetValueOrDefault();
                        variant.stock_status = variant.stock_quantity > 0 ? "instock" : "outofstock";
                        variant = await wc.Product.Variations.Update(associationKeyProdotto.RemoteKey, variant, baseProductAssociationKey.RemoteKey);
                    }
                }
                else
                {
                    
                    // Without variants, the product key is looked up with the barcode's own
                    // variant ids, so those ids must match the ones stored on the
                    // WooCommerceProduct key row.
                    baseProductAssociationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceProduct" && x.LocalKey == dtoBarcode.IdArticolo && x.IdVariante1 == dtoBarcode.IdVariante1 && x.IdVariante2 == dtoBarcode.IdVariante2 && x.IdVariante3 == dtoBarcode.IdVariante3);
                    if (baseProductAssociationKey == null)
                    {
                        _logger.LogInformation($"Nessuna association key trovata per il barcode che sto processando.");
                        return null;
                    }
                    var product = await wc.Product.Get(baseProductAssociationKey.RemoteKey);
                    // A missing manage_stock counts as false, so nothing is written.
                    if (product.manage_stock.GetValueOrDefault())
                    {
                        product.stock_quantity = (int)GetGiacenzaByArticolo(wooCommerceContext, dtoProdottoDue).GetValueOrDefault();
                        product.stock_status = product.stock_quantity > 0 ? "instock" : "outofstock";
                        await wc.Product.Update(baseProductAssociationKey.RemoteKey, product);

                    }
                }


                

                return null;
            }
        }

        /// <summary>
        /// writes to one shop variation the stock of the article's barcode with the given variant
        /// ids; the article is the one whose code is the shop product's sku
        /// </summary>
        public async Task AggiornaGiacenzaProdotto(int idProdotto, int idVariante1, int idVariante2, int idVariante3, DueDbContext context, WooCommerceContext wooCommerceContext, int idVariazione, WCObject wc)
        {
            // The shop product is read only for its sku, which must equal an article's
            // CodiceArticolo.
            var product = await wc.Product.Get(idProdotto);
            TabArticoli? dtoProdottoDue = context.TabArticoli.FirstOrDefault(x => x.CodiceArticolo == product.sku);
            // The barcode lookup is skipped when no article matches, so either miss ends in the
            // same log and return.
            var dtoBarcode = dtoProdottoDue == null ? null : context.TabBarcode.FirstOrDefault(x => x.IdArticolo == dtoProdottoDue.IdArticolo && x.IdVariante1 == idVariante1 && x.IdVariante2 == idVariante2 && x.IdVariante3 == idVariante3);
            if (dtoBarcode == null)
            {
                _logger.LogInformation($"Nessun barcode trovato sul Due per il prodotto WooCommerce {idProdotto} con varianti {idVariante1}, {idVariante2}, {idVariante3}.");
                return;
            }

            // Unlike DoExport, the quantity is written whatever the variation's manage_stock says.
            var variant = await wc.Product.Variations.Get(idVariazione, idProdotto);
            // GetGiacenza opens its own DueDbContext; the context passed in serves only the two
            // lookups above.
            variant.stock_quantity = (int)GetGiacenza(wooCommerceContext, dtoProdottoDue, dtoBarcode).GetValueOrDefault();
            variant.stock_status = variant.stock_quantity > 0 ? "instock" : "outofstock";
            _logger.LogInformation($"Aggiorno la giacenza della variazione {idVariazione}: {variant.stock_quantity}.");
            await wc.Product.Variations.Update(idVariazione, variant, idProdotto);
        }

        /// <summary>
        /// Sums one barcode's rows of one article over the chosen warehouses with the configured
        /// formula; with no matching row the sum is 0.
        /// </summary>
        public static decimal? GetGiacenza(WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, TabBarcode tabBarcode)
        {
            var idMagazziniDaIncludere = new List<int>();
            // The warehouse setting is a comma-separated id string, e.g. "1,3" gives [1, 3];
            // int.Parse accepts spaces around each id but throws on empty or non-numeric parts
            // such as "1,,3".
            if (!string.IsNullOrWhiteSpace(wooCommerceContext.wooCommerceConfiguration.Giacenza.IdMagazziniSeparatiDaVirgola))
            {
                idMagazziniDaIncludere = wooCommerceContext.wooCommerceConfiguration.Giacenza.IdMagazziniSeparatiDaVirgola
                      .Split(',')
                      .Select(int.Parse)
                      .ToList();
            }

            // The starter's true default holds only until an Or is added, so an empty list keeps
            // every warehouse; otherwise each id is OR-ed in, e.g. [1, 3] becomes IdMagazzino == 1
            // || IdMagazzino == 3.
            var whereClause = PredicateBuilder.New<TabGiacenze>(true);
            if (idMagazziniDaIncludere.Any())
            {
                foreach (int idMagazzino in idMagazziniDaIncludere)
                {
                    whereClause.Or(x => x.IdMagazzino == idMagazzino);
                }
            }

            // Per-row formula; the first true flag in the order below wins, and with none set only
            // Disponibile is summed. Example: Disponibile 10 and Ordinato 3 with
            // IsDisponibileMenoOrdinato give 7 for that row.
            Func<TabGiacenze, decimal> sumExpression = x => x.Disponibile;

            if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsDisponibileMenoOrdinato)
            {
                sumExpression = x => x.Disponibile - x.Ordinato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsGiacenzaMenoOrdinato)
            {
                sumExpression = x => x.Giacenza - x.Ordinato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsGiacenzaMenoImpegnato)
            {
                sumExpression = x => x.Giacenza - x.Impegnato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsDisponibileMenoImpegnato)
            {
                sumExpression = x => x.Disponibile - x.Impegnato;
            }

            decimal giacenza;
            using (var context = new DueDbContext())
            {
                // Because sumExpression is a Func and not an Expression, Sum runs as LINQ to
                // Objects: the two Where filters go to the database, the matching rows are loaded,
                // and the formula is applied to each in memory.
                giacenza = context.TabGiacenze
                .Where( x => x.IdArticolo == dtoProdottoDue.IdArticolo && x.Barcode == tabBarcode.BarCode)
                .Where(whereClause)
                .Sum(sumExpression);
            }

            // The decimal is widened to decimal?, so callers never get null from here.
            return giacenza;
        }


        /// <summary>
        /// Same computation as GetGiacenza without the barcode filter, so it totals every barcode
        /// of the article; this is the figure sent for parent and plain products.
        /// </summary>
        public static decimal? GetGiacenzaByArticolo(WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue)
        {
            var idMagazziniDaIncludere = new List<int>();
            if (!string.IsNullOrWhiteSpace(wooCommerceContext.wooCommerceConfiguration.Giacenza.IdMagazziniSeparatiDaVirgola))
            {
                idMagazziniDaIncludere = wooCommerceContext.wooCommerceConfiguration.Giacenza.IdMagazziniSeparatiDaVirgola
                      .Split(',')
                      .Select(int.Parse)
                      .ToList();
            }

            var whereClause = PredicateBuilder.New<TabGiacenze>(true);
            if (idMagazziniDaIncludere.Any())
            {
                foreach (int idMagazzino in idMagazziniDaIncludere)
                {
                    whereClause.Or(x => x.IdMagazzino == idMagazzino);
                }
            }

            Func<TabGiacenze, decimal> sumExpression = x => x.Disponibile;

            if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsDisponibileMenoOrdinato)
            {
                sumExpression = x => x.Disponibile - x.Ordinato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsGiacenzaMenoOrdinato)
            {
                sumExpression = x => x.Giacenza - x.Ordinato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsGiacenzaMenoImpegnato)
            {
                sumExpression = x => x.Giacenza - x.Impegnato;
            }
            else if (wooCommerceContext.wooCommerceConfiguration.Giacenza.IsDisponibileMenoImpegnato)
            {
                sumExpression = x => x.Disponibile - x.Impegnato;
            }

            decimal giacenza;
            using (var context = new DueDbContext())
            {
                // Rows of all barcodes add up, e.g. two variants with 4 and 6 available give 10.
                giacenza = context.TabGiacenze
                .Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo )
                .Where(whereClause)
                .Sum(sumExpression);
            }

            return giacenza;
        }
    }
}
