/*
 * Exports local data definitions, manufacturers and variant values from DueDbContext to a
 * WooCommerce shop as product attributes and terms, using the WooCommerceNET v3 client.
 * DoExportAll drives the flow in a fixed order. First, when configured, it runs DoExport for each
 * data definition of table type 1. Then it handles the manufacturer attribute and its terms, and
 * then up to three variant-level attributes and their terms. DoExport links a local id to a remote
 * attribute through AssociationKey rows with Entity "WooCommerceProductAttribute". Every attribute
 * and term found or created is appended to lists on the shared WooCommerceContext.
 */
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public class ProductAttributeFactory : IProductAttributeFactory
    {
        private readonly ILogger _logger;

        public ProductAttributeFactory(ILogger<ProductAttributeFactory> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns the remote attribute id as an int, or null when no local definition has
        /// idEntity. Only InserimentoAggiornamento is handled; any other operation throws
        /// FwkException with the OperazioneNonSupportata code.
        /// </summary>
        public async Task<int?> DoExport(TipoOperazioneEnum tipoOperazione, int idEntity, WCObject wc, WooCommerceContext wooCommerceContext, string? additionalInfo)
        {
            _logger.LogInformation("+++ INIZIO esportazione verso WooCommerce dell'attributo [tabDatiUlteriori_DefinizioneDati]. " +
                "Tipo operazione: " + tipoOperazione + ". " +
                "Id locale definizione dato ulteriore: " + idEntity + ".");

            using var context = new DueDbContext();

            // A missing local row ends the call here, before any remote request or cache change,
            // and without the closing log line.
            TabDatiUlterioriDefinizioneDati? definizioneDatoDue = context.TabDatiUlterioriDefinizioneDati.FirstOrDefault(x => x.Id == idEntity);

            if (definizioneDatoDue == null)
            {
                return null;
            }

            // The slug is derived from the local id and is used only when the attribute is
            // created. The update path changes only the name and keeps whatever slug the shop
            // already has.
            string attributeCode = GetAttributeCodeFromDue(definizioneDatoDue.Id.ToString());
            _logger.LogInformation($"Aggiungo il prefisso per riconoscere gli attributi inseriti dal Due. " +
                $"[Definizione dato Due -> {definizioneDatoDue.DescrizioneCampo}][Attributo per WooCommerce -> {attributeCode}] ");


            // An existing key means this definition was exported before, so RemoteKey holds the
            // shop's attribute id and the attribute is updated instead of added.
            AssociationKey? key = context.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceProductAttribute" && x.LocalKey == idEntity);

            switch (tipoOperazione)
            {
                case TipoOperazioneEnum.InserimentoAggiornamento:
                    WooCommerceNET.WooCommerce.v3.ProductAttribute productAttributeWooCommerce;
                    if (key != null)
                    {
                        var productAttributeToEdit = await wc.Attribute.Get(key.RemoteKey);

                        _logger.LogInformation("Aggiorno l'attributo su WooCommerce.");

                        productAttributeToEdit.name = definizioneDatoDue.DescrizioneCampo;

                        // The fetched object is sent back with only its name replaced, so its
                        // other remote fields go back unchanged. Its id is converted with
                        // Convert.ToInt32 because Update takes an int.
                        productAttributeWooCommerce = await wc.Attribute.Update(System.Convert.ToInt32(productAttributeToEdit.id!), productAttributeToEdit);
                    }
                    else
                    {
                        var newProductAttributeToCreate = new WooCommerceNET.WooCommerce.v3.ProductAttribute
                        {
                            name = definizioneDatoDue.DescrizioneCampo,
                            slug = attributeCode
                        };
                        _logger.LogInformation("Inserisco l'attributo su WooCommerce.");

                        productAttributeWooCommerce = await wc.Attribute.Add(newProductAttributeToCreate);

                        // The attribute now exists remotely but has no key yet. If saving the key
                        // fails, the next run would find no key and add the attribute again, so
                        // the catch below undoes the creation.
                        try
                        {
                            _logger.LogInformation($"Inserisco l'association key {"WooCommerceProductAttribute"} local id: {definizioneDatoDue.Id} remote id: {productAttributeWooCommerce.id}.");

                            // ExecuteSqlRaw turns the {0}, {1} and {2} placeholders into
                            // parameters and runs the insert immediately, outside change tracking.
                            context.Database.ExecuteSqlRaw("INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey) VALUES ({0}, {1}, {2})", "WooCommerceProductAttribute", definizioneDatoDue.Id, productAttributeWooCommerce.id);
                            context.SaveChanges();
                            _logger.LogInformation("Salvata l'association key sul database.");
                        }
                        catch (Exception)
                        {
                            _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo l'attributo online. ");
                            // Deletes the just-created attribute with force false and then
                            // rethrows the original exception, so the caller still sees the
                            // failure.
                            await wc.Attribute.Delete(System.Convert.ToInt32(productAttributeWooCommerce.id), false);

                            throw;
                        }
                    }

                    // Both the update path and the create path reach this point, so each
                    // successful call adds one entry to ProductAttributesCache.
                    wooCommerceContext.ProductAttributesCache.Add(productAttributeWooCommerce);

                    _logger.LogInformation("+++ FINE esportazione verso WooCommerce dell'attributo [tabDatiUlteriori_DefinizioneDati]. " +
                       "Tipo operazione: " + tipoOperazione + ". " +
                       "Id locale definizione dato ulteriore: " + idEntity + ".");

                    return System.Convert.ToInt32(productAttributeWooCommerce.id);

                default:
                    throw new FwkException($"Operazione non supportata. Entità: {"WooCommerceProductAttribute"}, Tipo dato: {tipoOperazione}. Tipo operazione: {tipoOperazione}", (int)ErroriGestitiEnum.OperazioneNonSupportata);
            }
        }

        /// <summary>
        /// Runs the three steps in sequence, each awaited. An exception in any step stops the later
        /// ones; for example, a failed data-definition export skips the manufacturer and variant
        /// steps.
        /// </summary>
        public async Task DoExportAll(WCObject wc, WooCommerceContext wooCommerceContext)
        {
            //Product attribute dato aggiuntivo
            if (wooCommerceContext.wooCommerceConfiguration.Prodotto.SincronizzaDatiUlteriori)
            {
                using var context = new DueDbContext();
                //Prendo i dati ulteriori
                var idDefinizioneDati = context.TabDatiUlterioriDefinizioneDati.Where(x => x.IdTipoTabella == 1).OrderBy(x => x.Ordine).Select(x => x.Id);

                if (idDefinizioneDati.Any())
                {
                    _logger.LogInformation("INIZIO Allineamento dati aggiuntivi.");
                    foreach (var idDefinizioneDatoDue in idDefinizioneDati)
                    {
                        // The returned id is not used here. A null result, from a row removed
                        // between the query and the call, is skipped silently.
                        await DoExport(TipoOperazioneEnum.InserimentoAggiornamento, idDefinizioneDatoDue, wc, wooCommerceContext, null);
                    }
                    _logger.LogInformation("FINE Allineamento dati aggiuntivi.");
                }
            }

            // Manufacturers and variants are aligned whether or not SincronizzaDatiUlteriori is
            // set.
            await InsertProductAttributeProduttore(wc, wooCommerceContext);

            await InsertProductAttributeVarianti(wc, wooCommerceContext);
        }

        /// <summary>
        /// Importing attributes from the shop is not implemented; every call throws
        /// NotSupportedException.
        /// </summary>
        public Task DoImport(WCObject wc, WooCommerceContext wooCommerceContext)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Finds or creates the manufacturer attribute, reads all its terms, and adds a term for
        /// each local manufacturer name not yet present. Existing terms are never updated.
        /// </summary>
        public async Task InsertProductAttributeProduttore(WCObject wc, WooCommerceContext wooCommerceContext)
        {
            _logger.LogInformation("INIZIO Allineamento produttori.");

            //Produttore
            using var context = new DueDbContext();
            _logger.LogInformation("Verifico se esiste l'attributo " + wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode + " su WooCommerce.");
            var allAttribute = await wc.Attribute.GetAll();
            // The match is a case-insensitive suffix test, and the first attribute that matches
            // wins. For example, with the configured code "brand", both "pa_brand" and
            // "pa_subbrand" match.
            ProductAttribute? manufacturerAttribute = allAttribute.Count > 0 ? allAttribute.FirstOrDefault(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode.ToLower())) : null;

            if (manufacturerAttribute == null)
            {
                _logger.LogInformation("Inserisco l'attributo 'Produttore' su WooCommerce.");
                // A new attribute gets the fixed display name "Produttore" and the configured code
                // as its slug.
                var newProductAttributeToCreate = new WooCommerceNET.WooCommerce.v3.ProductAttribute
                {
                    name = "Produttore",
                    slug = wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode
                };

                manufacturerAttribute = await wc.Attribute.Add(newProductAttributeToCreate);

            }

            wooCommerceContext.ProductAttributesCache.Add(manufacturerAttribute);

            //Inserimento valori attributo Produttore
            List<ProductAttributeTerm> attributeOptions = new();

            Dictionary<string, string> dic = new();
            // Terms are read page by page from page 1 until a request returns an empty list. For
            // example, 25 terms with 10 per page take requests for pages 1, 2 and 3, then an empty
            // page 4, for four requests in all.
            int pageNumber = 1;
            dic.Add("page", pageNumber.ToString());

            bool endWhile = false;
            while (!endWhile)
            {
                var allAttributeTerms = await wc.Attribute.Terms.GetAll(manufacturerAttribute.id, dic);
                if (allAttributeTerms.Count > 0)
                {
                    attributeOptions.AddRange(allAttributeTerms);
                    pageNumber++;
                    dic["page"] = pageNumber.ToString();
                }
                else
                {
                    endWhile = true;
                }
            }

            _logger.LogInformation("Inserisco i produttori in WooCommerce. NO aggiornamento, solo inserimento.");

            //Produttori
            var produttoriDue = context.TabProduttori.Where(x => !string.IsNullOrEmpty(x.Produttore)).ToList();
            if (produttoriDue.Any())
            {
                foreach (var produttoreDue in produttoriDue)
                {
                    // Matching is by name, case-insensitive, not by slug. A manufacturer renamed
                    // locally therefore gets a new term, and the old term stays in the shop.
                    var existAttributeTerms = attributeOptions.FirstOrDefault(x => produttoreDue.Produttore?.ToLower() == x.name.ToLower());

                    if (existAttributeTerms != null)
                    {
                        _logger.LogInformation($"Dato predefinito trovato su WooCommerce [{manufacturerAttribute.slug} -> " +
                            $"{produttoreDue.CodiceProduttore} - {produttoreDue.Produttore}]. " +
                            $"Non faccio niente passo al successivo.");
                        // Found and created terms both go into
                        // ProductAttributesTermsCacheProduttori, so the cache has one entry per
                        // local manufacturer row. Two rows with the same name add the same term
                        // twice.
                        wooCommerceContext.ProductAttributesTermsCacheProduttori.Add(existAttributeTerms);
                    }
                    else
                    {
                        _logger.LogInformation("Inserisco il produttore  " + produttoreDue.Produttore + " in WooCommerce.");

                        // The slug combines IdProduttore with the configured attribute code, and
                        // the name is repeated as the description.
                        var newProductAttributeTermsToCreate = new ProductAttributeTerm
                        {
                            name = produttoreDue.Produttore!,
                            slug = GetProduttoreAttributeCodeFromDue(produttoreDue.IdProduttore.ToString(), wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode),
                            description = produttoreDue.Produttore
                        };

                        existAttributeTerms = await wc.Attribute.Terms.Add(newProductAttributeTermsToCreate, System.Convert.ToInt32(manufacturerAttribute.id));
                        // a later manufacturer with the same name finds the new term
                        attributeOptions.Add(existAttributeTerms);
                        wooCommerceContext.ProductAttributesTermsCacheProduttori.Add(existAttributeTerms);
                    }
                }
            }

            _logger.LogInformation("FINE Allineamento produttori.");
        }

        /// <summary>
        /// For each active variant level, finds or adds the shop attribute whose slug ends with the
        /// level's suffix, and the term of each TabAnagraficaVarianti row of that level; fills
        /// ProductAttributesCache and ProductAttributesTermsCache1..3.
        /// </summary>
        public async Task InsertProductAttributeVarianti(WCObject wc, WooCommerceContext wooCommerceContext)
        {
            _logger.LogInformation("INIZIO Allineamento varianti.");

            using var context = new DueDbContext();
            // These three arrays are indexed by level minus one, so the
            // ConfigWooCommerceSuffixVariante, Varianti_NomeLivello and
            // ProductAttributesTermsCache values with the same number belong together.
            string[] suffissi = { wooCommerceContext.ConfigWooCommerceSuffixVariante1, wooCommerceContext.ConfigWooCommerceSuffixVariante2, wooCommerceContext.ConfigWooCommerceSuffixVariante3 };
            string[] nomiLivelli = { wooCommerceContext.Varianti_NomeLivello1, wooCommerceContext.Varianti_NomeLivello2, wooCommerceContext.Varianti_NomeLivello3 };
            List<ProductAttributeTerm>[] termsCaches = { wooCommerceContext.ProductAttributesTermsCache1, wooCommerceContext.ProductAttributesTermsCache2, wooCommerceContext.ProductAttributesTermsCache3 };

            // The attribute list is read once before the loop, so an attribute added for one level
            // is not in it when later levels are matched.
            var allAttribute = await wc.Attribute.GetAll();
            // Levels are capped at three to fit the arrays. Varianti_LivelliAttivi of 5 gives
            // levels 1 to 3, and a value of 0 or less skips the loop, leaving the variant caches
            // untouched.
            for (int livello = 1; livello <= Math.Min(wooCommerceContext.Varianti_LivelliAttivi, 3); livello++)
            {
                string suffisso = suffissi[livello - 1];
                _logger.LogInformation("Verifico se esiste l'attributo " + suffisso + " su WooCommerce.");
                // This is the same case-insensitive suffix match used for the manufacturer, with
                // the level's suffix in place of the manufacturer code.
                ProductAttribute? varianteAttribute = allAttribute.FirstOrDefault(x => x.slug.ToLower().EndsWith(suffisso.ToLower()));

                if (varianteAttribute == null)
                {
                    _logger.LogInformation($"Inserisco l'attributo '{nomiLivelli[livello - 1]}' su WooCommerce.");
                    varianteAttribute = await wc.Attribute.Add(new WooCommerceNET.WooCommerce.v3.ProductAttribute
                    {
                        name = nomiLivelli[livello - 1],
                        slug = suffisso
                    });
                }

                wooCommerceContext.ProductAttributesCache.Add(varianteAttribute);

                List<ProductAttributeTerm> attributeOptions = new();
                Dictionary<string, string> dic = new() { { "page", "1" } };
                int pageNumber = 1;
                List<ProductAttributeTerm> allAttributeTerms;
                // Paging works as for manufacturers: the loop condition fetches the next page and
                // stops on the first empty one.
                while ((allAttributeTerms = await wc.Attribute.Terms.GetAll(varianteAttribute.id, dic)).Count > 0)
                {
                    attributeOptions.AddRange(allAttributeTerms);
                    pageNumber++;
                    dic["page"] = pageNumber.ToString();
                }

                // The list of local variant values is loaded before the loop, so the awaited
                // remote calls run while no query on the context is open.
                foreach (var varianteDue in context.TabAnagraficaVarianti.Where(x => x.Livello == livello).ToList())
                {
                    string slug = GetVarianteAttributeCodeFromDue(varianteDue.Id.ToString(), suffisso);
                    // Unlike manufacturers, variant terms are matched by slug, which is built from
                    // the local id and suffix. A changed Descrizione therefore leaves the existing
                    // term and its old name in place.
                    var attributeTerm = attributeOptions.FirstOrDefault(x => x.slug.ToLower() == slug.ToLower());

                    if (attributeTerm == null)
                    {
                        _logger.LogInformation("Inserisco la variante " + varianteDue.Descrizione + " in WooCommerce.");
                        attributeTerm = await wc.Attribute.Terms.Add(new ProductAttributeTerm
                        {
                            name = varianteDue.Descrizione,
                            slug = slug,
                            description = varianteDue.Descrizione
                        }, System.Convert.ToInt32(varianteAttribute.id));
                    }

                    // Each local variant row adds exactly one entry, found or created, to its
                    // level's cache.
                    termsCaches[livello - 1].Add(attributeTerm);
                }
            }

            _logger.LogInformation("FINE Allineamento varianti.");
        }

    }
}
