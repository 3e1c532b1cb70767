/*
 * Exports one local article to WooCommerce as a product, along with its variations when variant
 * handling is enabled. DoExport loads the article and its barcodes through one context and picks a
 * base barcode. It then builds attribute lines and variation sets, and either updates the remote
 * product found through an AssociationKey row or adds a new one and records its key, deleting the
 * remote record again if that key cannot be saved. Afterwards it can replace product and variation
 * images and link related products, exporting missing ones through a recursive call. The
 * _variantiAttive field is set at the start of each call and read by later steps of the same call,
 * and the method always returns null or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        /// <summary>
        /// Esporta Prodotto da Due a WooCommerce , gestisci le varianti
        /// </summary>
        /// <param name="tipoOperazione"></param>
        /// <param name="idEntity"></param>
        /// <param name="wc"></param>
        /// <param name="wooCommerceContext"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        /// <exception cref="FwkException"></exception>
        public async Task<int?> DoExport(FwkEnumeratori.TipoOperazioneEnum tipoOperazione, int idEntity, WCObject wc, WooCommerceContext wooCommerceContext, string? barcode = null)
        {
            _logger.LogInformation($"INIZIO esportazione prodotto verso WooCommerce [tabArticoli]. " +
                                   $"Tipo operazione: {tipoOperazione} " +
                                   $"Id locale prodotto: {idEntity}");
            
            // A single context serves every query and raw insert below and is disposed when the
            // method exits; a recursive export of a related article opens its own context.
            using var db = new DueDbContext();
            
            // Prendo il prodotto
            
            var dtoProdottoDue=db.TabArticoli.FirstOrDefault(x => x.IdArticolo == idEntity);
            // An unknown local id ends the export before anything is read from or sent to
            // WooCommerce.
            if (dtoProdottoDue == null)
            {
                // non ho trovato il prodotto non continuare
                _logger.LogInformation($"Nessun prodotto trovato sul Due con id locale: {idEntity}.");
                return null;
            }

            // All barcodes are materialised once; deduplication, base selection, attribute lines
            // and variation sets all work on this in-memory list, and an article with no barcode
            // row is never exported.
            var dtoBarcodeList = db.TabBarcode.Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo)?.ToList();
            if (dtoBarcodeList == null || !dtoBarcodeList.Any())
            {
                // non ho trovato un barcode non continuare
                _logger.LogInformation($"Nessun barcode trovato sul Due.");
                return null;
            }

            _logger.LogInformation($"+++ Trovato il prodotto nel due con Codice: '{dtoProdottoDue.CodiceArticolo}' Descrizione: '{dtoProdottoDue.Descrizione}'. +++");
            
            _logger.LogInformation("Recupero i dati aggiuntivi da inserire nel prodotto in WooCommerce.");

            
            // The field is reset on every call so a value from a previous article cannot leak in.
            // It becomes non-zero only when the configuration enables variant levels and the
            // article has a VariantiAttive value, e.g. configuration 2 and article 3 gives 3,
            // while configuration 0 gives 0 whatever the article says.
            _variantiAttive = 0;
            if (wooCommerceContext.Varianti_LivelliAttivi > 0) //leggo da configurazione se sono gestite le varianti
            {
                if (dtoProdottoDue.VariantiAttive != null)
                    _variantiAttive = (int)dtoProdottoDue.VariantiAttive; //leggo da prodotto definizione locale varianti
            }
            
            _logger.LogInformation(_variantiAttive != 0 ? $"Il prodotto è gestito a {_variantiAttive} varianti." : "Il prodotto non è gestito a varianti.");
            
            //Estraggo i barcode dalla query. Se ci sono dei duplicati nel db i duplicati vengono eliminati.
            
            //Se i prodotti sono gestiti a varianti eseguo dei controlli ulteriori.
            TabBarcode dtoBarcodeBase = null;
            // In variant mode, barcodes are deduplicated on article plus the three variant ids,
            // keeping the first row of each key. A kept row with IdVariante1 equal to 0 becomes
            // the base, and if several such rows survive the last one wins. Example: rows
            // (1,2,0,"x"), (1,2,0,"y"), (0,0,0,"z") keep "x" and "z", and "z" is the base.
            if ( _variantiAttive > 0 )
            {
                //copio lista barcodi in lista ausiliaria
                var dtoBarcodeListAux = new List<TabBarcode>();
                    
                    // check controllo chiave multipla non è ugiale
                    foreach (TabBarcode dtoBarcode in dtoBarcodeList)
                    {
                        // The check runs against the rows kept so far, so only later duplicates of
                        // a key are dropped.
                        if (!dtoBarcodeListAux.Any(d=>d.IdArticolo==dtoBarcode.IdArticolo && d.IdVariante1 == dtoBarcode.IdVariante1 && d.IdVariante2 == dtoBarcode.IdVariante2 && d.IdVariante3 == dtoBarcode.IdVariante3))
                        {
                            dtoBarcodeListAux.Add(dtoBarcode);
                            if (dtoBarcode.IdVariante1 == 0 )
                            {
                                dtoBarcodeBase = dtoBarcode;
                            }
                        }
                    }
                    // From here on, dtoBarcodeList holds only the deduplicated rows, and that list
                    // is what feeds the attribute lines and variation sets.
                    dtoBarcodeList = dtoBarcodeListAux;
            }
            else
            {
                // Without variants and without a web reference, the first barcode in query order
                // is the base; no ordering is applied, so which row comes first depends on the
                // database.
                if (string.IsNullOrEmpty(dtoProdottoDue.WebRiferimento))
                {
                    foreach (var dtoBarcode in dtoBarcodeList)
                    {
                        dtoBarcodeBase = dtoBarcode;
                        // The loop only takes the first element and stops.
                        break;
                    }
                }
                else
                {
                    // With a web reference, only a barcode equal to it can be the base; if none
                    // matches, the base stays null and the export stops below.
                    dtoBarcodeBase = dtoBarcodeList.FirstOrDefault(e => e.BarCode == dtoProdottoDue.WebRiferimento);
                }
            }

            // A missing base barcode is tolerated only for variant products; a plain product needs
            // a real barcode to be exported.
            if (dtoBarcodeBase == null)
            {
                if (_variantiAttive > 0)
                {
                    _logger.LogInformation($"Nessun barcode generico trovato per il prodotto nel due con Codice: '{dtoProdottoDue.CodiceArticolo}' Descrizione: '{dtoProdottoDue.Descrizione}'. Proseguo comunque con l'elaborazione");
                    // The synthetic base is neither saved nor added to the barcode list; its 0/0/0
                    // ids are what the AssociationKey lookup and a new product's key row use.
                    dtoBarcodeBase = new TabBarcode
                    {
                        IdArticolo = dtoProdottoDue.IdArticolo,
                        IdVariante1 = 0,
                        IdVariante2 = 0,
                        IdVariante3 = 0,
                        BarCode = ""
                    };
                }
                else
                {
                    _logger.LogInformation($"Nessun barcode generico trovato per il prodotto nel due con Codice: '{dtoProdottoDue.CodiceArticolo}' Descrizione: '{dtoProdottoDue.Descrizione}'. ");
                    return null;
                }
            }
            //preparo variabili
            List<ProductAttributeLine>? attriblines = new List<ProductAttributeLine>();
            // Each VariationSet pairs a WooCommerce variation with the local variant ids and
            // barcode that the association-key inserts below read.
            var variations = new List<VariationSet>();
            
            // The product key is matched on the base barcode's variant ids, the same values
            // written when a product is added, so the next run finds it. Its presence chooses
            // update or add, its RemoteKey (null for a new product) goes to
            // CreateVariationSetProdotto, and it decides later whether images are synced.
            var productKey = db.AssociationKey.FirstOrDefault(x => 
                x.Entity == nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceProduct) && 
                x.LocalKey == dtoProdottoDue.IdArticolo && 
                x.IdVariante1 == dtoBarcodeBase.IdVariante1 && 
                x.IdVariante2 == dtoBarcodeBase.IdVariante2 && 
                x.IdVariante3 == dtoBarcodeBase.IdVariante3);

            //se sono gestite a varianti le estraggo le attributelines ed il variationset
            if (_variantiAttive > 0)
            {
                //estraggo le attributelines prodotto
                attriblines = CreateAttributeLinesProdotto(db,wooCommerceContext, dtoProdottoDue, dtoBarcodeList);
                //estraggo le variazioni
                variations = await CreateVariationSetProdotto(wc, db, wooCommerceContext, dtoProdottoDue,
                    dtoBarcodeList, productKey?.RemoteKey);
            }
            
             // Extra data becomes further attribute lines appended after any variant lines; a null
             // result adds nothing.
             if (wooCommerceContext.wooCommerceConfiguration.Prodotto.SincronizzaDatiUlteriori)
            {
                //recupero valori dati aggiuntivi prodotto
                _logger.LogInformation("Recupero i dati aggiuntivi da inserire nel prodotto in WooCommerce.");

                //recupero e aggiungo ad attriblines
                List<ProductAttributeLine> attriblinesDa = GetValoriDatiAggiuntivi(idEntity, wooCommerceContext);
                if (attriblinesDa != null)
                    attriblines.AddRange(attriblinesDa);
            }
            
            _logger.LogInformation("Setto il produttore");
            // The manufacturer, when found, is sent as one more attribute line.
            var attrPro = SettaProduttore(dtoProdottoDue, db, wooCommerceContext);
            if (attrPro != null) attriblines.Add(attrPro);
            
            // p stays null until the insert or update below, and the image and related-product
            // steps after the switch read its id.
            Product p = null; //inizializzazione prodotto prima dell'insert o dell'update
            
            // Only InserimentoAggiornamento is handled; any other value throws before any product
            // or variation is added or updated.
            switch (tipoOperazione)
            {
                case FwkEnumeratori.TipoOperazioneEnum.InserimentoAggiornamento:
                {
                    _logger.LogInformation("SKU: " + dtoProdottoDue.CodiceArticolo);

                    // The new product is built once; on add it is sent as is, on update only
                    // selected fields are copied onto the remote copy.
                    var newProduct = await GetNewWooCommerceProductFromDueProduct(wc,wooCommerceContext,dtoProdottoDue,dtoBarcodeBase,attriblines,_categoryFactory);
                    
                    // An existing association key means the product already exists remotely, so it
                    // is updated in place instead of created again.
                    if(productKey != null)
                    {
                        //update
                        _logger.LogInformation("Recupero il prodotto da WooCommerce.");
                        //recupero prodotto da aggiornare
                        var prod = await wc.Product.Get(productKey.RemoteKey);

                        // Only these fields are overwritten, so anything else on the fetched
                        // product, such as images or related ids, is sent back as WooCommerce
                        // returned it.
                        prod.name = newProduct.name;
                        prod.regular_price = newProduct.regular_price;
                        prod.sale_price = newProduct.sale_price;
                        prod.tax_class = newProduct.tax_class;
                        prod.sku = newProduct.sku;
                        prod.status = newProduct.status;
                        prod.weight = newProduct.weight;
                        prod.manage_stock = newProduct.manage_stock;
                        prod.categories = newProduct.categories;
                        prod.attributes = newProduct.attributes;
                        
                        prod.description = newProduct.description;
                        prod.short_description = newProduct.short_description;
                        
                        _logger.LogInformation("Aggiorno il prodotto su WooCommerce.");
                        // The update result replaces p, so later steps work on the product as
                        // WooCommerce returned it.
                        p = await wc.Product.Update(Convert.ToInt32(prod.id) , prod);

                        // Variations are synced only when the product update returned a product.
                        if (_variantiAttive > 0 && p != null)
                        {
                            foreach (var variationSet in variations)
                            {
                                // A variation with an id already exists remotely and is updated;
                                // one without an id is added and gets its own association key.
                                if (variationSet.variation.id.HasValue)
                                {
                                    _logger.LogInformation(
                                        $"Aggiorno la variazione su woocommerce con idvariante1 :{variationSet.idVariante1} idvariante2 :{variationSet.idVariante2} idvariante3 :{variationSet.idVariante3}");
                                    // The returned variation replaces the local one so the image
                                    // step later uses the remote state and id.
                                    variationSet.variation = await wc.Product.Variations.Update(Convert.ToInt32(variationSet.variation.id), variationSet.variation, Convert.ToInt32(p.id));
                                }
                                else
                                {
                                    _logger.LogInformation(
                                        $"Aggiungo la variazione su woocommerce con idvariante1 :{variationSet.idVariante1} idvariante2 :{variationSet.idVariante2} idvariante3 :{variationSet.idVariante3}");
                                    var newvariation = await wc.Product.Variations.Add(variationSet.variation, Convert.ToInt32(p.id));

                                    // Only a variation returned with an id is recorded; otherwise
                                    // the set keeps its unsaved variation and no key row is
                                    // written.
                                    if(newvariation != null && newvariation.id != null)
                                    {
                                        // The set now carries the remote id, which the image step
                                        // uses to update the variation.
                                        variationSet.variation = newvariation;
                                        try
                                        {
                                            _logger.LogInformation(
                                                $"Inserisco l'association key {nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceVariante)} local id: {dtoProdottoDue.IdArticolo} remote id: {newvariation.id}.");
                                            // ExecuteSqlRaw turns the {0}..{6} placeholders into
                                            // database parameters, so the values are not spliced
                                            // into the SQL text. The row ties the remote variation
                                            // id to the article and its three variant ids.
                                            db.Database.ExecuteSqlRaw(
                                                "INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, Barcode) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})",
                                                nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceVariante), dtoProdottoDue.IdArticolo,
                                                newvariation.id, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, variationSet.barcode);
                                            db.SaveChanges();
                                            _logger.LogInformation("Salvata l'association key sul database.");
                                        }
                                        catch (Exception)
                                        {
                                            // If the key cannot be stored, the remote variation is
                                            // deleted so WooCommerce holds no variation that the
                                            // local side cannot map back.
                                            _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo la variazione online.");

                                            //errore nel salvataggio dell'association key, rimuovo la variazione da woocommerce
                                            await wc.Product.Variations.Delete(Convert.ToInt32(newvariation.id), Convert.ToInt32(p.id));
                                            // Rethrowing aborts the whole export, so later
                                            // variations, images and related products are not
                                            // processed.
                                            throw;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //add
                        _logger.LogInformation("Inserisco il prodotto su WooCommerce.");
                        // The new product is added before its key is stored; p.id is the remote id
                        // written into AssociationKey below.
                        p = await wc.Product.Add(newProduct);
                        //salvo associationkey con il prodotto non gestito a varianti
                        try
                        {
                            _logger.LogInformation(
                                $"Inserisco l'association key {nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceProduct)} local id: {dtoProdottoDue.IdArticolo} remote id: {p.id}.");
                            // This key row uses the base barcode's variant ids and barcode,
                            // matching the lookup that selects the update path on the next run.
                            db.Database.ExecuteSqlRaw(
                                "INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, Barcode) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})",
                                nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceProduct), dtoProdottoDue.IdArticolo,
                                p.id, dtoBarcodeBase.IdVariante1, dtoBarcodeBase.IdVariante2, dtoBarcodeBase.IdVariante3, dtoBarcodeBase.BarCode);
                            db.SaveChanges();
                            _logger.LogInformation("Salvata l'association key sul database.");
                        }
                        catch (Exception)
                        {
                            _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo il prodotto online.");
                            
                            //errore nel salvataggio dell'association key, rimuovo il prodotto da woocommerce
                            await wc.Product.Delete(Convert.ToInt32(p.id));
                            throw;
                        }

                        // On a new product every variation set is added, whether or not its
                        // variation carries an id.
                        if (_variantiAttive > 0)
                        {
                            foreach (var variationSet in variations)
                            {
                                _logger.LogInformation(
                                    $"Aggiungo la variazione su woocommerce con idvariante1 :{variationSet.idVariante1} idvariante2 :{variationSet.idVariante2} idvariante3 :{variationSet.idVariante3}");
                                var newvariation = await wc.Product.Variations.Add(variationSet.variation, Convert.ToInt32(p.id));
                                
                                // As on the update path, only a variation returned with an id gets
                                // a key row; otherwise nothing is recorded for it.
                                if(newvariation != null && newvariation.id != null)
                                {
                                    variationSet.variation = newvariation;
                                    try
                                {
                                    _logger.LogInformation(
                                        $"Inserisco l'association key {nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceVariante)} local id: {dtoProdottoDue.IdArticolo} remote id: {newvariation.id}.");
                                    // Same parameterised insert as on the update path, storing the
                                    // new variation id under the WooCommerceVariante entity.
                                    db.Database.ExecuteSqlRaw(
                                        "INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, Barcode) VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6})",
                                        nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceVariante), dtoProdottoDue.IdArticolo,
                                        newvariation.id, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, variationSet.barcode);
                                    db.SaveChanges();
                                    _logger.LogInformation("Salvata l'association key sul database.");
                                }
                                catch (Exception)
                                {
                                    // The failed variation is deleted remotely, but the product
                                    // and any variations already added stay in place, and the
                                    // rethrow ends the export.
                                    _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo la variazione online.");
                                    
                                    //errore nel salvataggio dell'association key, rimuovo la variazione da woocommerce
                                    await wc.Product.Variations.Delete(Convert.ToInt32(newvariation.id), Convert.ToInt32(p.id));
                                    throw;
                                }
                                }
                            }
                        }

                        //aggiunge il barcode se giacenza è Active
                        await _giacenzaFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.Giacenza, dtoProdottoDue.IdArticolo, wc, wooCommerceContext,
                            dtoBarcodeBase.BarCode ?? "");
                    }

                    // The stock export runs only on the add path, with the base barcode or an
                    // empty string; updates reach this point without it.
                    break;
                }

                default:
                    // The message reports the unsupported operation type; nothing has been added
                    // to or updated on WooCommerce when this is thrown.
                    throw new FwkException($"Operazione non supportata. Entità: {nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceProduct)}, Tipo dato: {tipoOperazione.ToString()}. Tipo operazione: {tipoOperazione}", FwkError.ErroreConfigurazione);
            }
            
            //Estraggo tutte le immagini ol prodotto principale e quelle associate ad ogni variazione
            //Aggiorno l'anteprima del prodotto e le immagini di ogni variazione
            //Eseguo questa operazione solo se è un Inserimentoaggiornamento e se è abilitata nella configurazione
            if (wooCommerceContext.wooCommerceConfiguration.Prodotto.SincronizzaImmagini && (productKey == null || (productKey != null && wooCommerceContext.wooCommerceConfiguration.Prodotto.SincronizzaImmaginiPerProdottiInAggiornamento)))
            {
                
                //elimino le immagini presenti sull'attuale prodotto base
                await RimuoviImmaginiProdottoBase(wc,dtoProdottoDue.IdArticolo);
                
                //Inserisco l'immagine di copertina del prodotto
                p.images = new List<ProductImage>();
                // Images are synced only when enabled, and for an existing product only if the
                // update-time setting is also on. The image list is rebuilt from scratch, cover
                // first, so the update below sends exactly these images.
                if(!String.IsNullOrEmpty(dtoProdottoDue.Immagine))
                {
                    _logger.LogInformation("Aggiungo l'immagine di copertina del prodotto su wooCommerce");
                    // A null result means no image came back, and nothing is added for it.
                    var img = await InsertOrUpdateImmagineProdotto(wc,dtoProdottoDue.IdArticolo,dtoProdottoDue.Immagine);
                    if(img != null)
                        p.images.Add(img);
                }
                
                // Gallery images of the base product are stored with all three variant ids at -1;
                // in variant mode they are not added and only the cover is used.
                if (_variantiAttive == 0)
                {
                    // non sono gestite da varianti vado a prendere direttamente le immagini legate al prodotto
                    var immaginiVarianti = db.TabImmaginiProdotti.Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo 
                                                                                   && x.IdVariante1 == -1
                                                                                   && x.IdVariante2 == -1
                                                                                   && x.IdVariante3 == -1
                    ).ToList();
                    
                    _logger.LogInformation($"Trovate {immaginiVarianti.Count} immagini per il prodotto di base");
                    foreach (var immagine in immaginiVarianti)
                    {
                        // Each stored path is uploaded or reused in turn, and null results are
                        // skipped.
                        var img = await InsertOrUpdateImmagineProdotto(wc, dtoProdottoDue.IdArticolo, immagine.PercorsoImmagine);
                        if (img != null)
                            p.images.Add(img);
                    }
                    
                }
                
                _logger.LogInformation($"Aggiorno il prodotto su woocommerce per sostituire la nuova lista di immagini");
                // The update replaces the product's remote image list with the rebuilt one, and p
                // takes the returned product.
                p = await wc.Product.Update(Convert.ToInt32(p.id), p);

                //se ho le variazioni sostituisco le immagini delle variazioni su woocommerce con quelle provenienti dal DUE
                if (_variantiAttive > 0)
                {
                    // Each variation gets at most one image. Existing ones are removed, and the
                    // first stored image matching its three variant ids is used, in database
                    // order. A variation with no matching row is updated with its image set to
                    // null.
                    foreach (var variazione in variations)
                    {
                        //rimuovo tutte le immagini prese dal prodotto in due
                        await RimuoviImmaginiProdottoVariante(wc, dtoProdottoDue.IdArticolo, variazione);
                        variazione.variation.image = null;
                        //estraggo la prima immagine della variante e la uso come anteprima della variazione
                        var immagineVariante = db.TabImmaginiProdotti.FirstOrDefault(x => x.IdArticolo == dtoProdottoDue.IdArticolo &&
                                                                                            x.IdVariante1 == variazione.idVariante1 &&
                                                                                            x.IdVariante2 == variazione.idVariante2 &&
                                                                                            x.IdVariante3 == variazione.idVariante3);
                    
                        if (immagineVariante != null)
                        {
                            _logger.LogInformation($"Processo l'immagine per la variante con idvariante 1 {variazione.idVariante1} idvariazione2 {variazione.idVariante2} idvariazione3 {variazione.idVariante3}");
                            // The image is attached only if the upload or lookup returns one.
                            var img = await InsertOrUpdateImmagineProdottoVariante(wc, dtoProdottoDue.IdArticolo, immagineVariante.PercorsoImmagine, variazione);
                            if (img != null)
                                variazione.variation.image = img;
                        }
                    
                        _logger.LogInformation("Aggiorno la variante su woocommerce per sostituire la nuova lista di immagini");
                        // The returned variation replaces the local one, keeping the set in step
                        // with WooCommerce.
                        variazione.variation = await wc.Product.Variations.Update(Convert.ToInt32(variazione.variation.id),variazione.variation, Convert.ToInt32(p.id));
                    }
                }
            }

            //Sincronizzo i prodotti correlati (WooCommerceProdottiCorrelati)

            if (wooCommerceContext.wooCommerceConfiguration.Prodotto.SincronizzaProdottiCorrelati)
            {
                // Collects remote ids of related products that are already exported; only these
                // end up in related_ids.
                var prodottiCorrelati = new List<int>();
                _logger.LogInformation("Recupero gli articoli correlati dal DUE.");

                var dtoProdottiCorrelatiList = db.TabArticoliCorrelati.Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo)?.ToList();
                if (dtoProdottiCorrelatiList != null && dtoProdottiCorrelatiList.Any())
                {
                    // The logged count is of distinct related ids, but the loop below visits every
                    // row, including duplicates.
                    _logger.LogInformation($"Trovati {dtoProdottiCorrelatiList.Select(x => x.IdArticoloCorrelato).Distinct().Count()} articoli correlati da inserire.");
                    
                    //recupero le seguenti informazioni:
                    //Se esiste il prodotto correlato allora associo il remotekey dell'association con il prodrefid
                    //Se non esiste ancora l'association key sul prodotto correlato lo esporto
                    //Una volta ottenuto l'array faccio un update dei prodotti correlati
                    foreach (var prodottoCorrelato in dtoProdottiCorrelatiList)
                    {
                        // Rows without a related article id are skipped.
                        if (prodottoCorrelato.IdArticoloCorrelato == null) continue;
                        
                        _logger.LogInformation($"Verifico se esiste (in AssociationKey) il prodotto correlato da associare. [id prodotto correlato DUE: {prodottoCorrelato.IdArticoloCorrelato}]");
                        
                        // The lookup matches the WooCommerceProduct entity and local id only,
                        // ignoring variant ids, and takes the first row found.
                        var remoteKeyCorrelato = db.AssociationKey.FirstOrDefault(x => x.Entity == nameof(FwkEnumeratori.EntityGestitiEnum.WooCommerceProduct) && x.LocalKey == prodottoCorrelato.IdArticoloCorrelato)?.RemoteKey;

                        if (remoteKeyCorrelato.HasValue)
                        {
                            _logger.LogInformation($"ESISTE!!! Aggiungo l'associazione tra prodotto WooCommerce con id:{p.id}] e correlato WooCommerce con id:{remoteKeyCorrelato.Value}].");
                            // The related product's remote id is added to the list sent in the
                            // final update.
                            prodottiCorrelati.Add(remoteKeyCorrelato.Value);
                        }
                        else
                        {
                            _logger.LogInformation($"NON ESISTE :( Inserisco il prodotto correlato in WooCommerce e poi lo associo");
                            // The missing related article is exported recursively, with its own
                            // related products too, but its new remote id is not added here; it
                            // becomes related only on a later export of this product. The
                            // recursion resets _variantiAttive, which nothing after this point
                            // reads.
                            await DoExport(FwkEnumeratori.TipoOperazioneEnum.InserimentoAggiornamento, prodottoCorrelato.IdArticoloCorrelato.Value,wc,wooCommerceContext);
                        }
                    }
                }

                // With no known related ids, the remote related_ids are left as they were.
                if (prodottiCorrelati.Count > 0)
                {
                    // The product is fetched again so the update sends WooCommerce's current state
                    // with only related_ids replaced.
                    p = await wc.Product.Get(Convert.ToInt32(p.id));
                    p.related_ids = prodottiCorrelati;
                    _logger.LogInformation($"Effettuo l'update dei prodotti correlati su WooCommerce");
                    await wc.Product.Update(Convert.ToInt32(p.id), p);
                }
            }


            // Success also returns null, so callers cannot tell success from a skipped article by
            // the return value.
            return null;
        }
    }
}
