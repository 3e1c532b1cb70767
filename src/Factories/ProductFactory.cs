/*
 * Builds product data for a WooCommerce shop from the local database and keeps its product images
 * in step. The constructor stores a logger and two other factories, and starts an empty category
 * name list that is shared state for the partial class. One helper reads the extra data values of
 * a local entity and turns each non-blank one into an attribute line, matched to a shop attribute
 * from the cache in the passed context. The other compares stored image associations of a product
 * with its current image rows, deletes each unmatched image from WordPress media and then deletes
 * its association row.
 */
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using WooCommerceNET.WooCommerce.v3;
using WooCommerce.NET.WordPress.v2;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Created empty in the constructor, so it is never null after construction.
        /// </summary>
        private List<string> _categorieWooCommerce;
        /// <summary>
        /// Not set by the constructor, so it holds 0 until assigned.
        /// </summary>
        private int _variantiAttive;
        private readonly ICategoryFactory _categoryFactory;
        private readonly IGiacenzaFactory _giacenzaFactory;
        public ProductFactory(ILogger<ProductFactory> logger, ICategoryFactory categoryFactory, IGiacenzaFactory giacenzaFactory)
        {
            _logger = logger;
            _categoryFactory = categoryFactory;
            _giacenzaFactory = giacenzaFactory;
            _categorieWooCommerce = new List<string>();
        }

        /// <summary>
        /// This builds one attribute line per extra data field of the entity that has a non-blank
        /// text value and a cached shop attribute. Each line carries exactly one option, which is
        /// that value. Visibility comes from the product configuration.
        /// </summary>
        private List<ProductAttributeLine> GetValoriDatiAggiuntivi(int idEntity, WooCommerceContext wooCommerceContext)
        {
            // A new context is opened for each call and disposed at the end of this block, so
            // every query on it must run before the method returns; the returned list holds only
            // plain values.
            using (DueDbContext context = new DueDbContext())
            {
                // Joins each stored value to its definition so the definition id travels with the
                // value; the query is deferred, so Any() below and the foreach each send their own
                // query to the database.
                var datiAggiuntiviProdotto = context.TabDatiUlterioriDati
                    .Join(context.TabDatiUlterioriDefinizioneDati, x => x.IdDefinizioneDatoUlteriore, y => y.Id,
                        (x, y) => new { x.IdRiferimento, x.ValoreText, y.Id }).Where(x => x.IdRiferimento == idEntity);

                List<ProductAttributeLine> attributi = new List<ProductAttributeLine>();

                if (datiAggiuntiviProdotto.Any())
                {
                    // Null, empty and whitespace-only text values are dropped here, so a value of
                    // only spaces gives no attribute line.
                    var datiAggiuntiviValorizzatiMag0 = datiAggiuntiviProdotto.Where(x => !String.IsNullOrWhiteSpace(x.ValoreText));

                    foreach (var datoAggiuntivo in datiAggiuntiviValorizzatiMag0)
                    {
                        // The definition id, as a string, is mapped to a code that is then matched
                        // as a case-insensitive suffix of the attribute slug; the first cached
                        // attribute that matches wins, so a code of 12 would match both pa_12 and
                        // pa_112, whichever comes first in the cache.
                        string attributeCode =
                            FwkEnumeratori.GetAttributeCodeFromDue(datoAggiuntivo.Id.ToString());

                        // se e solo se per quel campo è stato inserito un valore esso viene riportato su WC
                        ProductAttribute? attribute =
                        wooCommerceContext.ProductAttributesCache.FirstOrDefault(x => x.slug.ToLower().EndsWith(attributeCode.ToLower()));
                        // a definition with no cached shop attribute gives no line
                        if (attribute == null)
                            continue;
                        // Each value gets its own line, so two values for the same definition give
                        // two lines with the same attribute id.
                        ProductAttributeLine attribLine = new ProductAttributeLine()
                        {
                            name = attribute.name,
                            id = attribute.id,
                            visible = wooCommerceContext.wooCommerceConfiguration.Prodotto.RendiVisibiliDatiUlteriori,
                            options = new List<string>()
                        };
                        attribLine.options.Add(datoAggiuntivo.ValoreText);
                        attributi.Add(attribLine);
                    }
                }

                // Returns an empty list, never null, when the entity has no extra data or no value
                // finds a cached attribute.
                return attributi;
            }
        }

        /// <summary>
        /// Removes images whose stored association no longer matches a current image row of the
        /// product with -1 in all three variant ids, deleting the WordPress media item first and
        /// the association row after it.
        /// </summary>
        private async Task RimuoviImmaginiProdottoBase(WPObject wp, int idProdotto)
        {
            using (DueDbContext context = new DueDbContext())
            {

                // Associations are not filtered by variant here, so any association whose variant
                // ids are not all -1 finds no match below and is selected for removal.
                var associationKeyImmaginiProdotto = context.AssociationKey.Where(x => x.LocalKey == idProdotto && x.Entity == "WooCommerceProductImg").ToList();

                var immaginiProdottoBaseAttuali = context.TabImmaginiProdotti.Where(x =>
                        x.IdArticolo == idProdotto
                        && x.IdVariante1 == -1
                        && x.IdVariante2 == -1
                        && x.IdVariante3 == -1)
                    .ToList();

                // An association is kept only when a current row has the same path, product id and
                // all three variant ids; both lists are already in memory, so this comparison runs
                // in C# and the path comparison is case-sensitive.
                var immaginiDaRimuovere = associationKeyImmaginiProdotto.Where(x => !immaginiProdottoBaseAttuali
                    .Any(y =>
                        y.PercorsoImmagine == x.PercorsoImmagine
                        && y.IdArticolo == x.LocalKey
                        && y.IdVariante1 == x.IdVariante1
                        && y.IdVariante2 == x.IdVariante2
                        && y.IdVariante3 == x.IdVariante3
                    )).ToList().Distinct();

                if (immaginiDaRimuovere != null && immaginiDaRimuovere.Any())
                {
                    _logger.LogInformation($"Trovate {immaginiDaRimuovere.Count()} da rimuovere.");
                    foreach (var immagineDaRimuovere in immaginiDaRimuovere)
                    {
                        _logger.LogInformation($"Rimuovo da woocommerce l'immagine {immagineDaRimuovere.PercorsoImmagine} " +
                            $"Local key: {immagineDaRimuovere.LocalKey} " +
                            $"idVariante1: {immagineDaRimuovere.IdVariante1} " +
                            $"idVariante2: {immagineDaRimuovere.IdVariante2} " +
                            $"idVariante3: {immagineDaRimuovere.IdVariante3} " +
                            $"RemoteKeyText (sku): {immagineDaRimuovere.RemoteKeyText} " +
                            $"Remote key: {immagineDaRimuovere.RemoteKey}."
                            );
                        try
                        {
                            // The force flag is set, so WordPress deletes the media item outright
                            // rather than moving it to the trash.
                            await wp.Media.Delete(immagineDaRimuovere.RemoteKey, true);
                            _logger.LogInformation("Rimuovo association key.");
                            // In SQL, = NULL never matches a row, so a null barcode needs its own
                            // IS NULL statement; EF Core sends each {n} placeholder as a parameter
                            // rather than pasting the value into the text.
                            if (immagineDaRimuovere.Barcode == null)
                            {
                                context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode is null AND RemoteKeyText = {6} AND PercorsoImmagine = {7}", "WooCommerceProductImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1, immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                            }
                            else
                            {
                                context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode = {6} AND RemoteKeyText = {7} AND PercorsoImmagine = {8}", "WooCommerceProductImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1, immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.Barcode, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                            }
                            
                            // ExecuteSqlRaw has already run the delete against the database before
                            // this call.
                            context.SaveChanges();
                            _logger.LogInformation($"Rimossa l'association key {immagineDaRimuovere.PercorsoImmagine} " +
                            $"Local key: {immagineDaRimuovere.LocalKey} " +
                            $"idVariante1: {immagineDaRimuovere.IdVariante1} " +
                            $"idVariante2: {immagineDaRimuovere.IdVariante2} " +
                            $"idVariante3: {immagineDaRimuovere.IdVariante3} " +
                            $"RemoteKeyText: {immagineDaRimuovere.RemoteKeyText} " +
                            $"Remote key: {immagineDaRimuovere.RemoteKey}.");
                        } catch (Exception)
                        {
                            // When the media delete throws, the exception is neither rethrown nor
                            // logged: the association row is still deleted the same way and the
                            // loop moves on, so the local record is dropped even though the media
                            // item may remain in WordPress.
                            _logger.LogInformation("Rimuovo association key.");
                            if (immagineDaRimuovere.Barcode == null)
                            {
                                context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode is null AND RemoteKeyText = {6} AND PercorsoImmagine = {7}", "WooCommerceProductImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1, immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                            }
                            else
                            {
                                context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode = {6} AND RemoteKeyText = {7} AND PercorsoImmagine = {8}", "WooCommerceProductImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1, immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.Barcode, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                            }
                            context.SaveChanges();
                            _logger.LogInformation($"Rimossa l'association key {immagineDaRimuovere.PercorsoImmagine} " +
                                $"Local key: {immagineDaRimuovere.LocalKey} " +
                                $"idVariante1: {immagineDaRimuovere.IdVariante1} " +
                                $"idVariante2: {immagineDaRimuovere.IdVariante2} " +
                                $"idVariante3: {immagineDaRimuovere.IdVariante3} " +
                                $"RemoteKeyText: {immagineDaRimuovere.RemoteKeyText} " +
                                $"Remote key: {immagineDaRimuovere.RemoteKey}.");
                        }
                    }
                }
            }
        }
    }
}
