/*
 * Exports local articles to WooCommerce. It keeps WordPress media for product and variant pictures
 * in step with the AssociationKey link table, builds a new Product from an article row (price, tax
 * class, discounts, categories, attributes), and builds one VariationSet per variant barcode. The
 * image helpers each open their own DueDbContext and read links keyed by article id, entity name,
 * path and, for variants, the three variant ids. Insertion reuses an existing link or uploads the
 * file and records the link. Removal deletes media whose link no longer matches a current picture
 * row. _variantiAttive decides whether variations are built at all.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;
using WooCommerce.NET.WordPress.v2;
using VelroVel.WooCommerce.Connector.Helpers;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using TaxClass = WooCommerceNET.WooCommerce.v3.TaxClass;
using Task = System.Threading.Tasks.Task;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        /// <summary>
        /// Deletes from WordPress media the variant pictures whose link rows no longer match any
        /// current picture row for the same article and variant triple. Each stale link row is then
        /// deleted, whether or not the remote delete succeeded.
        /// </summary>
        private async Task RimuoviImmaginiProdottoVariante(WPObject wp, Int32 idProdotto, VariationSet variationSet)
        {
            using DueDbContext context = new DueDbContext();
            // Links recorded under the variant-picture entity for this article and this exact
            // variant triple.
            List<AssociationKey> immaginiVariante = context.AssociationKey
                .Where(x => x.LocalKey == idProdotto && x.Entity == "WooCommerceProductVariationImg" && x.IdVariante1 == variationSet.idVariante1 && x.IdVariante2 == variationSet.idVariante2 && x.IdVariante3 == variationSet.idVariante3)
                .ToList();

            // Pictures the article variant has now; a link with no matching row here is stale.
            List<TabImmaginiProdotti> immaginiProdottoBaseAttuali =
                context.TabImmaginiProdotti.Where(x => x.IdArticolo == idProdotto && x.IdVariante1 == variationSet.idVariante1 && x.IdVariante2 == variationSet.idVariante2 && x.IdVariante3 == variationSet.idVariante3)
                    .ToList();

            // A link is stale when no current row has the same path, article and variant ids.
            // Example: links for paths A and B, current rows only for A; B is selected for
            // removal.
            var immaginiPerProdotto = immaginiVariante
                .Where(x => !immaginiProdottoBaseAttuali.Any(y =>
                    y.PercorsoImmagine == x.PercorsoImmagine &&
                    y.IdArticolo == x.LocalKey &&
                    y.IdVariante1 == x.IdVariante1 &&
                    y.IdVariante2 == x.IdVariante2 &&
                    y.IdVariante3 == x.IdVariante3))
                .ToList()
                .Distinct();

            // When no link is stale, nothing is logged and no remote or database call is made.
            if (immaginiPerProdotto != null && immaginiPerProdotto.Any())
            {
                _logger.LogInformation($"Trovate {immaginiPerProdotto.Count()} da rimuovere.");

                foreach (var immagineDaRimuovere in immaginiPerProdotto)
                {
                    _logger.LogInformation($"Rimuovo da woocommerce l'immagine {immagineDaRimuovere.PercorsoImmagine} " +
                                           $"Local key: {immagineDaRimuovere.LocalKey} " +
                                           $"idVariante1: {immagineDaRimuovere.IdVariante1} " +
                                           $"idVariante2: {immagineDaRimuovere.IdVariante2} " +
                                           $"idVariante3: {immagineDaRimuovere.IdVariante3} " +
                                           $"RemoteKeyText (sku): {immagineDaRimuovere.RemoteKeyText} " +
                                           $"Remote key: {immagineDaRimuovere.RemoteKey}.");


                    // The remote delete runs first. If it throws for any reason, the catch block
                    // still removes the link row, so the table does not keep a link either way.
                    try
                    {
                        await wp.Media.Delete(immagineDaRimuovere.RemoteKey);
                        _logger.LogInformation("Rimuovo association key.");
                        // SQL "=" never matches NULL, so a null Barcode needs the "is null" form
                        // of the statement, with one fewer placeholder. The values go in as {n}
                        // placeholders, which ExecuteSqlRaw sends as parameters rather than text.
                        if (immagineDaRimuovere.Barcode == null)
                        {
                            context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} " +
                                                           "AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode is null AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                "WooCommerceProductVariationImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1,
                                immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                        }
                        else
                        {
                            context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} " +
                                                           "AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode = {6} AND RemoteKeyText = {7} AND PercorsoImmagine = {8}",
                                "WooCommerceProductVariationImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1,
                                immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.Barcode, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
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
                    catch (Exception)
                    {
                        // Same deletion as in the try block, so the link row ends up removed
                        // whatever the remote outcome was.
                        _logger.LogInformation("Rimuovo association key.");
                        if (immagineDaRimuovere.Barcode == null)
                        {
                            context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} " +
                                                           "AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode is null AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                "WooCommerceProductVariationImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1,
                                immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
                        }
                        else
                        {
                            context.Database.ExecuteSqlRaw("DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} " +
                                                           "AND idVariante2 = {4} AND idVariante3 = {5} AND Barcode = {6} AND RemoteKeyText = {7} AND PercorsoImmagine = {8}",
                                "WooCommerceProductVariationImg", immagineDaRimuovere.LocalKey, immagineDaRimuovere.RemoteKey, immagineDaRimuovere.IdVariante1,
                                immagineDaRimuovere.IdVariante2, immagineDaRimuovere.IdVariante3, immagineDaRimuovere.Barcode, immagineDaRimuovere.RemoteKeyText, immagineDaRimuovere.PercorsoImmagine);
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
        /// <summary>
        /// Returns the WooCommerce image for an article's main picture at a path. It reuses the
        /// remote id and URL from an existing link, or else uploads the file and records a new
        /// link. It returns null when the file check fails and throws when the article does not
        /// exist.
        /// </summary>
        private async Task<WooCommerceNET.WooCommerce.v3.ProductImage> InsertOrUpdateImmagineProdotto(WPObject wp, Int32 idProdotto, string percorsoImmagine)
        {
            using DueDbContext context = new DueDbContext();
            var pid = 0;
            _logger.LogInformation($"Recupero info immagine {idProdotto}");

            // The lookup has no variant ids, so the article has at most one meaningful link per
            // path; only the first match is read.
            List<AssociationKey> associationKey = context.AssociationKey
                .Where(x => x.LocalKey == idProdotto && x.Entity == "WooCommerceProductImg" && x.PercorsoImmagine == percorsoImmagine)
                .ToList();

            // SingleOrDefault throws if more than one article row has this id.
            TabArticoli? articolo = context.TabArticoli.SingleOrDefault(x => x.IdArticolo == idProdotto);
            if (articolo != null)
            {
                // The remote id comes from the first link, or 0 when there is none. Example: a
                // link with RemoteKey 57 returns id 57 and the stored URL without contacting
                // WordPress.
                pid = associationKey.FirstOrDefault()?.RemoteKey ?? 0;

                if (pid > 0)
                {
                    return new ProductImage { id = pid, src = associationKey.FirstOrDefault()?.RemoteKeyText };
                }
                else
                {
                    // The media slug and title are both the article code, and the alt text is the
                    // article description.
                    var immagine = new Media
                    {
                        slug = articolo.CodiceArticolo, title = articolo.CodiceArticolo, alt_text = articolo.Descrizione
                    };

                    _logger.LogInformation($"Caricamento immagine dal percorso {percorsoImmagine}");

                    // The upload happens only when ProductUtility.CheckImageExistsAndRename
                    // returns true. Otherwise the picture is skipped and the caller gets null.
                    if (ProductUtility.CheckImageExistsAndRename(percorsoImmagine))
                    {
                        var wpMedia = await wp.Media.Add(immagine, percorsoImmagine);

                        // The id is cast from the media id to Int32, and src is the rendered guid
                        // URL that the link row stores.
                        var productImage = new ProductImage
                        {
                            id = (Int32)wpMedia.id, src = wpMedia.guid.Rendered
                        };

                      

                        try
                        {
                            // This positional INSERT depends on the table's column order: entity,
                            // local key, remote key, three variant ids (0 for a main picture),
                            // barcode (null), remote URL, path.
                            context.Database.ExecuteSqlRaw("INSERT INTO AssociationKey VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                            "WooCommerceProductImg", idProdotto, productImage.id, 0, 0, 0, null, productImage.src, percorsoImmagine);

                            context.SaveChanges();
                            _logger.LogInformation($"Caricata immagine dal percorso {percorsoImmagine}, {productImage.src}");
                        }
                        catch (Exception)
                        {
                            // If the insert throws, the existing link for this article, entity and
                            // path is overwritten with the new id and URL, so a re-upload does not
                            // leave the old remote id linked.
                            context.Database.ExecuteSqlRaw("UPDATE AssociationKey set RemoteKeyText = {0}, RemoteKey = {1} WHERE Entity = {2} AND LocalKey = {3} and PercorsoImmagine = {4}",
                            productImage.src, productImage.id, "WooCommerceProductImg", idProdotto, percorsoImmagine);
                            context.SaveChanges();
                            _logger.LogInformation($"Aggiorno immagine dal percorso {percorsoImmagine}, {productImage.src}");
                        }

                        return productImage;
                    }
                    else
                    {
                        // ignora immagine se non è stato possibile accedervi
                        return null;
                    }

                }
            }
            // Reached only when the article row is missing, because both branches inside the found
            // case return.
            throw new Exception($"Articolo con id {idProdotto} non trovato");
        }
        /// <summary>
        /// Variant counterpart of InsertOrUpdateImmagineProdotto. It follows the same
        /// reuse-or-upload flow, but its links are keyed by the variant triple as well and store
        /// the variant's barcode.
        /// </summary>
        private async Task<WooCommerceNET.WooCommerce.v3.VariationImage> InsertOrUpdateImmagineProdottoVariante(WPObject wp, Int32 idProdotto, string percorsoImmagine, VariationSet variationSet)
        {
            using DueDbContext context = new DueDbContext();
            var pid = 0;
            _logger.LogInformation($"Recupero info immagine {idProdotto}");

            List<AssociationKey> associationKey = context.AssociationKey
                .Where(x => x.LocalKey == idProdotto && x.Entity == "WooCommerceProductVariationImg" && x.PercorsoImmagine == percorsoImmagine && x.IdVariante1 == variationSet.idVariante1 && x.IdVariante2 == variationSet.idVariante2 && x.IdVariante3 == variationSet.idVariante3)
                .ToList();

            // SingleOrDefault throws on duplicate article ids; a missing article falls through to
            // the exception at the end.
            TabArticoli? articolo = context.TabArticoli.SingleOrDefault(x => x.IdArticolo == idProdotto);
            if (articolo != null)
            {
                // The lookup filters on article, entity, path and the three variant ids. A
                // variant picture whose path was already uploaded for another variant of the same
                // article is uploaded again with its own link, so removing it from one variant
                // leaves the other's media in place.
                pid = associationKey.FirstOrDefault()?.RemoteKey ?? 0;

                if (pid > 0)
                {
                    // The stored link gives the id and URL directly, so no upload happens for an
                    // already-linked variant picture.
                    return new VariationImage { id = pid, src = associationKey.FirstOrDefault()?.RemoteKeyText };
                }
                else
                {
                    var immagine = new Media
                    {
                        slug = articolo.CodiceArticolo, title = articolo.CodiceArticolo, alt_text = articolo.Descrizione
                    };

                    _logger.LogInformation($"Caricamento immagine dal percorso {percorsoImmagine}");

                    // When the file check fails, null is returned and nothing is written to the
                    // link table.
                    if (ProductUtility.CheckImageExistsAndRename(percorsoImmagine))
                    {
                        var wpMedia = await wp.Media.Add(immagine, percorsoImmagine);

                        var productImage = new VariationImage
                        {
                            id = (Int32)wpMedia.id, src = wpMedia.guid.Rendered
                        };



                        try
                        {
                            // The row stores the real variant ids and barcode under the entity
                            // that RimuoviImmaginiProdottoVariante later reads, so that method can
                            // match and remove it.
                            context.Database.ExecuteSqlRaw("INSERT INTO AssociationKey VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                                "WooCommerceProductVariationImg", idProdotto, productImage.id, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, variationSet.barcode, productImage.src, percorsoImmagine);

                            context.SaveChanges();
                            _logger.LogInformation($"Caricata immagine variante dal percorso {percorsoImmagine}, {productImage.src}");
                        }
                        catch (Exception)
                        {
                            // This fallback update is keyed like the lookup, so it rewrites the
                            // remote id and URL of this variant's link only.
                            context.Database.ExecuteSqlRaw("UPDATE AssociationKey set RemoteKeyText = {0}, RemoteKey = {1} WHERE Entity = {2} AND LocalKey = {3} and PercorsoImmagine = {4} AND idVariante1 = {5} AND idVariante2 = {6} AND idVariante3 = {7}",
                                productImage.src, productImage.id, "WooCommerceProductVariationImg", idProdotto, percorsoImmagine, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3);
                            context.SaveChanges();
                            _logger.LogInformation($"Aggiorno immagine variante dal percorso {percorsoImmagine}, {productImage.src}");
                        }

                        return productImage;
                    }
                    else
                    {
                        // ignora immagine se non è stato possibile accedervi
                        return null;
                    }

                }
            }
            throw new Exception($"Articolo con id {idProdotto} non trovato");
        }

        /// <summary>
        /// Joins the twenty HTML fields in order 1 to 20. C# string concatenation treats null as
        /// empty, so missing pieces drop out. Example: Htmlcode1 "&lt;p&gt;a&lt;/p&gt;" with the
        /// rest null gives "&lt;p&gt;a&lt;/p&gt;".
        /// </summary>
        private string getProductLongDescription(TabArticoli dtoProdottoDue)
        {
            return dtoProdottoDue.Htmlcode1 + dtoProdottoDue.Htmlcode2 + dtoProdottoDue.Htmlcode3 + dtoProdottoDue.Htmlcode4 +
                   dtoProdottoDue.Htmlcode5 + dtoProdottoDue.Htmlcode6 + dtoProdottoDue.Htmlcode7 + dtoProdottoDue.Htmlcode8 +
                   dtoProdottoDue.Htmlcode9 + dtoProdottoDue.Htmlcode10 + dtoProdottoDue.Htmlcode11 + dtoProdottoDue.Htmlcode12 +
                   dtoProdottoDue.Htmlcode13 + dtoProdottoDue.Htmlcode14 + dtoProdottoDue.Htmlcode15 + dtoProdottoDue.Htmlcode16 +
                   dtoProdottoDue.Htmlcode17 + dtoProdottoDue.Htmlcode18 + dtoProdottoDue.Htmlcode19 + dtoProdottoDue.Htmlcode20;
        }

        /// <summary>
        /// Builds an unsaved WooCommerce Product from an article and one of its barcodes.
        /// Categories come from EnsureCategorie, and the caller's attribute lines are copied in.
        /// </summary>
        private async Task<Product> GetNewWooCommerceProductFromDueProduct(WCObject wc, WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, TabBarcode dtoBarcode, List<ProductAttributeLine> productAttributeLines, ICategoryFactory _categoryFactory)
        {
            // Price row for the default web price list and the barcode's variant triple; null when
            // there is none.
            TabPrezziVendita? prezzoVendita = GetPrezziVenditaBarcode(wooCommerceContext, dtoProdottoDue, dtoBarcode);

            // CaricaPrezzoIvato chooses PrezzoVendita over Imponibile, and a missing price row
            // gives 0. Status is "publish" only when IsOnline is true; false or null gives
            // "private".
            var product = new Product
            {
                name = dtoProdottoDue.DescrizioneWeb,
                description = getProductLongDescription(dtoProdottoDue),
                short_description = dtoProdottoDue.ShortDescriptionWeb,
                regular_price = Convert.ToDecimal(wooCommerceContext.wooCommerceConfiguration.Prodotto.CaricaPrezzoIvato
                    ? prezzoVendita?.PrezzoVendita ?? 0d
                    : prezzoVendita?.Imponibile ?? 0d),
                sku = dtoProdottoDue.CodiceArticolo,
                status = dtoProdottoDue.IsOnline == true ? "publish" : "private",
                weight = Convert.ToDecimal(dtoProdottoDue.Peso),
                manage_stock = wooCommerceContext.wooCommerceConfiguration.Giacenza.UpdateGiacenzaWooCommerce
            };

            // The tax code comes from the price row unless that code is null or empty, in which
            // case the article's own code is used.
            string codiceIvaProdotto = string.IsNullOrEmpty(prezzoVendita?.CodiceIva) ? dtoProdottoDue.CodiceIva : prezzoVendita?.CodiceIva;
            // Takes the name of the first configured tax class mapped to the code; tax_class stays
            // null when none matches.
            product.tax_class = wooCommerceContext.TaxClasses
                .Where(x => x.CodiceIvaVelroVel == codiceIvaProdotto)
                .Select(x => x.taxClass.name)
                .FirstOrDefault();

            // The four discounts compound by multiplication. Example: regular 100 with Sconto1 10
            // and Sconto2 5 gives 100 × 0.90 × 0.95 = 85.5. With no price row or zero discounts,
            // sale_price equals regular_price.
            product.sale_price = product.regular_price * Convert.ToDecimal(
                (1d - (prezzoVendita?.Sconto1 ?? 0d) / 100d) *
                (1d - (prezzoVendita?.Sconto2 ?? 0d) / 100d) *
                (1d - (prezzoVendita?.Sconto3 ?? 0d) / 100d) *
                (1d - (prezzoVendita?.Sconto4 ?? 0d) / 100d));

            _logger.LogInformation("Verifico che le categorie associate al prodotto esistano.");
            product.categories = await EnsureCategorie(wc, dtoProdottoDue.IdArticolo, wooCommerceContext, _categoryFactory);

            // A fresh list is filled from the caller's lines, so adding to product.attributes
            // later does not grow the caller's list; the line objects themselves are shared.
            product.attributes = new List<ProductAttributeLine>();
            product.attributes.AddRange(productAttributeLines);

            // The type is set to "variable" only when variants are active; otherwise it is left
            // unset on the new product.
            if (_variantiAttive > 0)
            {
                product.type = "variable";
            }

            return product;
        }

        /// <summary>
        /// FirstOrDefault has no ordering, so if several rows match the list, article and variant
        /// triple, which one comes back is not defined.
        /// </summary>
        private TabPrezziVendita? GetPrezziVenditaBarcode(WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, TabBarcode dtoBarcode)
        {
            using DueDbContext context = new DueDbContext();
            return context.TabPrezziVendita.FirstOrDefault(x =>
                x.IdListino == wooCommerceContext.wooCommerceConfiguration.Ordine.DueIdListinoWebPredefinito &&
                x.IdArticolo == dtoProdottoDue.IdArticolo &&
                x.IdVariante1 == dtoBarcode.IdVariante1 &&
                x.IdVariante2 == dtoBarcode.IdVariante2 &&
                x.IdVariante3 == dtoBarcode.IdVariante3);
        }

        /// <summary>
        /// For each barcode with a first variant id, fetches the already-linked remote variation
        /// and updates it, or creates a new one. Each result is paired with its variant triple and
        /// barcode, which the variant image helpers use as keys.
        /// </summary>
        private async Task<List<VariationSet>> CreateVariationSetProdotto(WCObject wc, DueDbContext context, WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, List<TabBarcode> dtoBarcodes, Int32? remoteProductid)
        {
            var result = new List<VariationSet>();

            // With no active variants the result is an empty list.
            if (_variantiAttive > 0)
            {
                foreach (var barcode in dtoBarcodes)
                {
                    // Barcodes whose first variant id is not positive are not variants and are
                    // skipped.
                    if (barcode.IdVariante1 > 0)
                    {
                        Variation? variation = null;

                        AssociationKey? associationKey = context.AssociationKey
                            .FirstOrDefault(x => x.Entity == "WooCommerceVariante" && x.LocalKey == dtoProdottoDue.IdArticolo && x.IdVariante1 == barcode.IdVariante1 && x.IdVariante2 == barcode.IdVariante2 && x.IdVariante3 == barcode.IdVariante3);

                        // The remote fetch needs both a link and a remote product id, so a product
                        // not yet on WooCommerce always gets new variations. An exception from Get
                        // propagates to the caller.
                        if (associationKey != null && remoteProductid.HasValue)
                        {
                            variation = await wc.Product.Variations.Get(associationKey.RemoteKey, remoteProductid.Value);
                        }

                        // No link, no remote product id, or a null fetch result all lead to
                        // creating a fresh variation.
                        if (variation != null)
                        {
                            variation = UpdateWooCommerceVariationFromVariazioneDue(variation, wooCommerceContext, dtoProdottoDue, barcode);
                        }
                        else
                        {
                            variation = CreateWooCommerceVariationFromVariazioneDue(wooCommerceContext, dtoProdottoDue, barcode);
                        }

                        // If the update or create helper yields null, that barcode is left out of
                        // the result.
                        if (variation != null)
                        {
                            result.Add(new VariationSet
                            {
                                variation = variation,
                                idVariante1 = barcode.IdVariante1,
                                idVariante2 = barcode.IdVariante2,
                                idVariante3 = barcode.IdVariante3,
                                barcode = barcode.BarCode
                            });
                        }
                    }
                }
            }

            return result;
        }
    }
}
