/*
 * Publishes one article from the local database to a WooCommerce shop, creating it or updating it
 * there, and then syncs its barcodes as variations, its images and its stock. AggiornaProdotto
 * loads the article and builds its attribute lines from SettaProduttore and the attribute mapping.
 * It then picks the create or update path from the stored association key. The shop product id it
 * ends up with drives every later call. Each created variation is collected as a VariationSet so
 * the image and stock steps can find it by variant ids. Association keys written along the way
 * link local images to shop media.
 */
namespace VelroVel.WooCommerce.Connector.Factories;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using WooCommerceNET.WooCommerce.v3;
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using VelroVel.WooCommerce.Connector.DTO;

public partial class ProductFactory : IProductFactory, IBaseFactory
{
    #region Privati

    /// <summary>
    /// Converte la riga del produttore di DUE nello standard di woocommerce
    /// </summary>
    /// <param name="dtoProdottoDue">Prodotto di due da convertire</param>
    /// <param name="context">Contesto database</param>
    /// <param name="wooCommerceContext">Contesto woocommerce</param>
    /// <returns>Riga di ProductAttributeLine da aggiungere ai campi di woocommerce</returns>
    private ProductAttributeLine SettaProduttore(TabArticoli dtoProdottoDue, DueDbContext context, WooCommerceContext wooCommerceContext)
    {
        // An article without a manufacturer id gets no manufacturer line, so callers must accept
        // null.
        if (dtoProdottoDue.IdProduttore == null)
            return null;

        // Reads the manufacturer row from the database; if the id points to no row, no attribute
        // line is built.
        var produttoreDue = context.TabProduttori.FirstOrDefault(x => x.IdProduttore == dtoProdottoDue.IdProduttore);

        if (produttoreDue == null)
            return null;

        // The name is logged before the shop attribute lookup, so it shows even when that lookup
        // finds nothing.
        _logger.LogInformation("Nome produttore " + produttoreDue.Produttore + ".");

        ProductAttributeLine? productAttributeLine;

        //Ricerca l'attributo del prodotto
        var productAttribute = wooCommerceContext.ProductAttributesCache
            .Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode.ToLower()))
            .FirstOrDefault();

        // No cached shop attribute has a slug ending, case-insensitively, with the configured
        // manufacturer code, so there is no attribute id to hang the line on and null is returned.
        if (productAttribute == null)
            return null;

        // The line carries the shop attribute's id and name and is visible; its options list gets
        // exactly one value below.
        productAttributeLine = new ProductAttributeLine()
        {
            id = productAttribute.id,
            name = productAttribute.name,
            visible = true,
            options = new List<string>()
        };

        //Cerco il termine corrispondente nell'array costruito con la chiamata
        var productAttributeTerm = wooCommerceContext.ProductAttributesTermsCacheProduttori
            .FirstOrDefault(x => x.slug.ToLower() == FwkEnumeratori.GetProduttoreAttributeCodeFromDue(produttoreDue.IdProduttore.ToString(), wooCommerceContext.ConfigWooCommerceManufacturerAttributeCode).ToLower());

        // The shop term is matched on a slug that FwkEnumeratori builds from the manufacturer id
        // and the configured code. When a term matches, its description becomes the option;
        // otherwise the plain manufacturer name is used.
        if (productAttributeTerm == null)
            productAttributeLine.options.Add(produttoreDue.Produttore);

        else
            productAttributeLine.options.Add(productAttributeTerm.description);

        return productAttributeLine;
    }

    #endregion

    #region Pubblici

    /// <summary>
    /// Pairs a variation returned by the shop with the three variant ids and the barcode of the
    /// local barcode row it came from, so the image and stock steps can find it by variant id.
    /// </summary>
    public class VariationSet
    {
        /// <summary>
        /// The variation as returned by the shop call; its id is what later variation updates
        /// target.
        /// </summary>
        public Variation variation { get; set; } = default!;

        /// <summary>
        /// First variant id; images are matched to variations on this value alone.
        /// </summary>
        public int idVariante1 { get; set; }

        public int idVariante2 { get; set; }

        public int idVariante3 { get; set; }

        /// <summary>
        /// Barcode of the source row, or an empty string when the row had none.
        /// </summary>
        public string barcode { get; set; } = default!;

    }
    #endregion
    #region Interfaccia

    /// <summary>
    /// Returns the shop product id, or null when the article is missing, not publishable, has no
    /// description, has an existing key but an operation other than the two update kinds, or has no
    /// free media slot for an image replacement. Errors from creating the product are rethrown.
    /// </summary>
    public async Task<int?> AggiornaProdotto(int idEntity, FwkEnumeratori.TipoOperazioneEnum tipoOperazione, WooCommerceContext wooCommerceContext, WCObject? wc, ICategoryFactory _categoryFactory, IGiacenzaFactory _giacenzaFactory, global::WooCommerce.NET.WordPress.v2.WPObject? wp)
    {
        // Stays null when the existing-product branch sees an operation other than Aggiornamento
        // or AggiornamentoDifferenze, which makes the method return null before variations and
        // images.
        Product? wooCommerceProduct = null;
        // Holds only the variations created during this call; variations that already have an
        // association key are not added.
        var productVariations = new List<ProductFactory.VariationSet>();

        // One context serves every read and SaveChangesAsync in the method and is disposed when
        // the method returns.
        using var context = new DueDbContext();
        var dtoProdottoDue = context.TabArticoli.FirstOrDefault(x => x.IdArticolo == idEntity);

        if (dtoProdottoDue == null)
            return null;

        // A null Pubblicabile counts as not publishable.
        if (dtoProdottoDue.Pubblicabile == null || !dtoProdottoDue.Pubblicabile.Value)
            return null;

        // The article is skipped only when all three description fields are null; one non-null
        // field is enough to go on.
        if (dtoProdottoDue.DescrizioneWeb == null && dtoProdottoDue.ShortDescriptionWeb == null && dtoProdottoDue.DescrizioneAggiuntiva == null)
            return null;

        int? idProdotto;
        AssociationKey? associationKey;

        // Collects the manufacturer line first and then the lines from the attribute mapping.
        // Later steps append to the same list, and it is sent again in full at the base-image
        // step.
        List<ProductAttributeLine> productAttributeLines = new List<ProductAttributeLine>();

        //Setto il produttore
        var productAttributeLineTemp = SettaProduttore(dtoProdottoDue, context, wooCommerceContext);
        if (productAttributeLineTemp != null)
            productAttributeLines.Add(productAttributeLineTemp);

        //Ricerco se il prodotto è già presente in Woocommerce 
        associationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.Articolo) && x.LocalKey == dtoProdottoDue.IdArticolo);

        //Prodotto gia sincronizzato
        if (associationKey != null && associationKey.LocalKey != null)
        {
            // The key's RemoteKey is the shop id of the product.
            idProdotto = associationKey.RemoteKey;

            // An already synced article is rewritten only for these two operation kinds; any other
            // kind leaves wooCommerceProduct null.
            if (tipoOperazione == FwkEnumeratori.TipoOperazioneEnum.Aggiornamento || tipoOperazione == FwkEnumeratori.TipoOperazioneEnum.AggiornamentoDifferenze)
            {
                //Setto gli attributi del prodotto
                switch (tipoOperazione)
                {
                    // A full update rebuilds the attribute lines from the vProductAttributeValue
                    // view before sending the product.
                    case FwkEnumeratori.TipoOperazioneEnum.Aggiornamento:


                        // The existing shop id is passed so the mapping can work against the
                        // product already in the shop.
                        Models.ProductAttributeMapping productAttributeMapping = new Models.ProductAttributeMapping()
                        {
                            ProductId = idProdotto.Value,
                            wooCommerce = wooCommerceContext,
                            attributes = context.Database.SqlQueryRaw<ProductAttributeValue>("SELECT * FROM [vProductAttributeValue] WHERE idProdotto = {0}", dtoProdottoDue.IdArticolo).ToList<ProductAttributeValue>(),
                        };

                        var res = await productAttributeMapping.AggiungiAttributiAProdotto(context);

                        // A null result from the mapping adds nothing, and the product is sent
                        // with only the manufacturer line.
                        if (res != null)
                            productAttributeLines.AddRange(res);

                        //Aggiorno il prodotto
                        wooCommerceProduct = new Product()
                        {
                            @sku = dtoProdottoDue.CodiceArticolo,
                            @name = dtoProdottoDue.Descrizione,
                            @regular_price = Convert.ToDecimal(dtoProdottoDue.PrezzoVenditaPredefinito),
                            @description = dtoProdottoDue.DescrizioneAggiuntiva,
                            @short_description = dtoProdottoDue.ShortDescriptionWeb,
                            @weight = Convert.ToDecimal(dtoProdottoDue.Peso),
                            @status = "publish",
                            @type = "simple",
                            @slug = MTUtility.SlugGenerator(dtoProdottoDue.Descrizione!, wooCommerceContext),
                            @dimensions = new ProductDimension()
                            {
                                @height = dtoProdottoDue.Altezza.ToString(),
                                @length = dtoProdottoDue.Profondita.ToString(),
                                @width = dtoProdottoDue.Larghezza.ToString()
                            },
                            @attributes = productAttributeLines
                        };

                        try
                        {
                            await wc.Product.Update((int)idProdotto, wooCommerceProduct);
                            _logger.LogInformation("Eseguito Wc.Product.Update.");
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex.Message + " -> " + ex.StackTrace);
                        }
                        break;

                    // A difference update sends the same product fields as a full update but skips
                    // the attribute mapping, so only the manufacturer line goes out as attributes.
                    case FwkEnumeratori.TipoOperazioneEnum.AggiornamentoDifferenze:

                        //Costruisco l'oggetto prodotto per woocommerce
                        wooCommerceProduct = new Product()
                        {
                            @sku = dtoProdottoDue.CodiceArticolo,
                            @name = dtoProdottoDue.Descrizione,
                            @regular_price = Convert.ToDecimal(dtoProdottoDue.PrezzoVenditaPredefinito),
                            @description = dtoProdottoDue.DescrizioneAggiuntiva,
                            @short_description = dtoProdottoDue.ShortDescriptionWeb,
                            @weight = Convert.ToDecimal(dtoProdottoDue.Peso),
                            @status = "publish",
                            @type = "simple",
                            @slug = MTUtility.SlugGenerator(dtoProdottoDue.Descrizione!, wooCommerceContext),
                            @dimensions = new ProductDimension()
                            {
                                @height = dtoProdottoDue.Altezza.ToString(),
                                @length = dtoProdottoDue.Profondita.ToString(),
                                @width = dtoProdottoDue.Larghezza.ToString()
                            },
                            @attributes = productAttributeLines
                        };

                        try
                        {
                            await wc.Product.Update((int)idProdotto, wooCommerceProduct);
                            _logger.LogInformation("Eseguito Wc.Product.Update.");
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex.Message + " -> " + ex.StackTrace);
                        }
                        break;
                }
            }
        }

        //Inserimento del prodotto
        else
        {
            //Setto gli attributi del prodotto
            Models.ProductAttributeMapping productAttributeMapping = new Models.ProductAttributeMapping()
            {
                ProductId = null,//Non passo l'id del prodotto perchè andrei a fare un aggiornamento dei valori solo che ovviamente nuovo non ne ha
                wooCommerce = wooCommerceContext,
                attributes = context.Database.SqlQueryRaw<ProductAttributeValue>("SELECT * FROM [vProductAttributeValue] WHERE idProdotto = {0}", dtoProdottoDue.IdArticolo).ToList<ProductAttributeValue>(),
            };

            // A new product has no shop id yet, so the mapping is run with a null ProductId.
            var res = await productAttributeMapping.AggiungiAttributiAProdotto(context);

            if (res != null)
                productAttributeLines.AddRange(res);

            // Unlike the update paths, creation sets manage_stock false and stock_quantity null,
            // leaving stock to the later stock step.
            wooCommerceProduct = new Product
            {
                @sku = dtoProdottoDue.CodiceArticolo,
                @name = dtoProdottoDue.Descrizione,
                @regular_price = Convert.ToDecimal(dtoProdottoDue.PrezzoVenditaPredefinito),
                @description = dtoProdottoDue.DescrizioneAggiuntiva,
                @short_description = dtoProdottoDue.ShortDescriptionWeb,
                @weight = Convert.ToDecimal(dtoProdottoDue.Peso),
                @stock_quantity = null,// possiamo fare due tipi di movimento o setto la quantità o gestisco la giacenza
                @manage_stock = false,
                @status = "publish",
                @type = "simple",
                @slug = MTUtility.SlugGenerator(dtoProdottoDue.Descrizione!, wooCommerceContext),
                @dimensions = new ProductDimension()
                {
                    @height = dtoProdottoDue.Altezza.ToString(),
                    @length = dtoProdottoDue.Profondita.ToString(),
                    @width = dtoProdottoDue.Larghezza.ToString()
                },
                @attributes = productAttributeLines
            };

            try
            {
                wooCommerceProduct = await wc.Product.Add(wooCommerceProduct);
                _logger.LogInformation("Creato nuovo prodotto tramite Wc.Product.Add.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message + " -> " + ex.StackTrace);
                // A failed creation is rethrown, because nothing later can work without a shop id.
                throw;
            }
        }

        //Verifico che il prodotto abbia un prodotto di riferimento woocommerce
        if (wooCommerceProduct == null)
            return null;

        // After a create this is the new shop id. After an update it is null, because the locally
        // built object carries no id.
        idProdotto = wooCommerceProduct.id;

        // On the update path the id comes from the stored association key, for example RemoteKey
        // 317 becomes idProdotto 317.
        if (wooCommerceProduct.id == null && associationKey.RemoteKey != null)
            idProdotto = associationKey.RemoteKey;

        // Without an id none of the variation, image or stock calls can target a product, so
        // processing stops with an exception.
        if (idProdotto == null)
            throw new ApplicationException("idProdotto null and associationKey.IdWoo null, inconsistency error...");

        //Imposto le variations:
        //Elenco tutte le variation correlate
        //Verifico che non esistano variazioni nulle ed in quel caso emetto un errore sui log
        var variationeElencoDue = context.TabBarcode.Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo).ToList();
        // Each barcode row of the article is a candidate variation.
        foreach (var variazioneDue in variationeElencoDue)
        {
            // A barcode must have all three variant ids set and non-zero, so a barcode with
            // IdVariante3 0 is logged and skipped even when the other two ids are set.
            if (variazioneDue.IdVariante1 == 0 || variazioneDue.IdVariante2 == 0 || variazioneDue.IdVariante3 == 0)
            {
                _logger.LogError("In Due il prodotto " + dtoProdottoDue.Descrizione + " presenta un barcode non associato a variazioni definite.");
                continue;
            }

            // Finds the barcode row whose value equals the article's WebRiferimento; this lookup
            // does not depend on the current row. When nothing matches, every barcode of the
            // article is logged and skipped.
            var dtoBarcodeBase = context.TabBarcode.FirstOrDefault(x => x.BarCode == dtoProdottoDue.WebRiferimento);
            if (dtoBarcodeBase == null)
            {
                _logger.LogError("WebRiferimento non definito nelle variazioni del prodotto " + dtoProdottoDue.Descrizione + " presenta un barcode che non corrisponde a nessuna variazione");
                continue;
            }

            //Il primo barcode viene assegant al prodotto
            if (dtoBarcodeBase.IdArticolo == variazioneDue.IdArticolo && dtoBarcodeBase.IdVariante1 == variazioneDue.IdVariante1 && dtoBarcodeBase.IdVariante2 == variazioneDue.IdVariante2 && dtoBarcodeBase.IdVariante3 == variazioneDue.IdVariante3)
            {
                //Aggiorno il barcode globale
                var prodottoSettaBarcode = new Product()
                {
                    gtin = variazioneDue.BarCode
                };

                // The reference barcode becomes the product's global gtin instead of a variation,
                // and the loop moves on.
                await wc.Product.Update((int)idProdotto, prodottoSettaBarcode);
                continue;
            }

            //Se il barcode è univoco, aggiungiamo una nuova variazione, o aggiorniamo quella esistente a questo barcode:
            var associationKeyBarcode = context.AssociationKey.FirstOrDefault(x => x.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.Barcode) && x.LocalKey == variazioneDue.BarCodeId);

            // Only barcodes with no stored association key get a new variation. Barcodes already
            // associated are neither updated here nor added to productVariations.
            if (associationKeyBarcode == null || associationKeyBarcode.LocalKey == null)
            {
                // The variation description is the TabVariant1 decoding of the first variant id.
                // It uses the article's sale price, code and weight, and the row's barcode as
                // gtin.
                var variationNew = new Variation()
                {
                    attributes = new List<VariationAttribute>(),
                    description = context.Database.SqlQueryRaw<string>("SELECT Descrizione FROM [DecodificheNew] WHERE tabella = 'TabVariant1' and IdDecodifica = {0}", variazioneDue.IdVariante1.ToString()).AsEnumerable().FirstOrDefault(),
                    sale_price = Convert.ToDecimal(dtoProdottoDue.PrezzoVenditaPredefinito),
                    gtin = variazioneDue.BarCode,
                    sku = dtoProdottoDue.CodiceArticolo,
                    weight = Convert.ToDecimal(dtoProdottoDue.Peso)
                };
                //Aggiungo gli attributi della variante - al momento ne gestisce solo 1
                var attribute1Variante = variazioneDue.IdVariante1 == null ? wooCommerceContext.ProductAttributesCache.FirstOrDefault(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceVarianceUndefinedAttributeCode.ToLower())) : wooCommerceContext.ProductAttributesCache.FirstOrDefault(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante1.ToLower()));

                // If neither configured attribute is in the cache, the variation is sent without
                // attributes.
                if (attribute1Variante != null)
                {
                    // Looks up the first variant's description again for the option value; a
                    // missing decoding becomes "Sconosciuto".
                    var variate1 = context.Database.SqlQueryRaw<string>("SELECT Descrizione from DecodificheNew where tabella = 'TabVariant1' and IdDecodifica = {0}", variazioneDue.IdVariante1.ToString()).AsEnumerable().FirstOrDefault();

                    variationNew.attributes.Add(
                        new VariationAttribute()
                        {
                            id = attribute1Variante.id,
                            option = variate1 ?? "Sconosciuto"
                        });

                    //Rendo l'attributo con lo stesso nome della variazione visibile
                    if (!productAttributeLines.Any(x => x.name == variate1))
                    {
                        // The product-level line is marked as a variation attribute and carries
                        // the variant description as its single option. A new line is added only
                        // when no existing line has that name.
                        ProductAttributeLine productAttributeLine = new ProductAttributeLine()
                        {
                            id = attribute1Variante.id,
                            name = attribute1Variante.name,
                            options = new List<string>() { variate1 ?? "Sconosciuto" },
                            variation = true,
                            visible = true
                        };
                        productAttributeLines.Add(productAttributeLine);
                    }
                }
                //Inserisco o aggiorno la variation
                Variation variationNewCreated;
                try
                {
                    // The variation is created under the resolved shop product id.
                    variationNewCreated = await wc.Product.Variations.Add(variationNew, (int)idProdotto);
                }
                catch (Exception ex)
                {
                    // A failed variation is logged and skipped, so it is never recorded and gets
                    // no image or stock update.
                    _logger.LogError(ex.Message + " -> " + ex.StackTrace);
                    continue;
                }

                // Records the created variation with its three variant ids for the image and stock
                // loops below.
                productVariations.Add(new ProductFactory.VariationSet()
                {
                    variation = variationNewCreated,
                    idVariante1 = variazioneDue.IdVariante1,
                    idVariante2 = variazioneDue.IdVariante2,
                    idVariante3 = variazioneDue.IdVariante3,
                    barcode = variazioneDue.BarCode ?? string.Empty
                });
            }
        }

        //Carico le immagini
        if (!context.TabImmaginiProdotti.Any(x => x.IdArticolo == dtoProdottoDue.IdArticolo))
            _logger.LogInformation("Non risultano immagini per il prodotto = " + dtoProdottoDue.Descrizione);

        // Images are processed in ascending Priorita order, which is also the position given to
        // the shop.
        foreach (var immagineDue in context.TabImmaginiProdotti.Where(x => x.IdArticolo == dtoProdottoDue.IdArticolo).OrderBy(x => x.Priorita).ToList())
        {
            //Verifico se l'immagine è presente su woocommerce altrimenti la carico
            associationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiArticoli) && x.LocalKey == immagineDue.IdImmagine);

            //L'immagine è già presente su woocommerce
            if (associationKey != null && associationKey.LocalKey != null)
            {
                //Cerco l'immagine inoccupata
                var wooMediaAvailable = context.WpPosts.Where(x => !context.AssociationKey.Any(y => y.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiWooCommerce) && y.RemoteKey == x.Id) && x.PostType == "attachment").ToList();
                // Replacing an image needs an attachment post not yet claimed by an
                // ImmaginiWooCommerce key. With none free, the method returns null and the
                // remaining images, base image and stock are not processed.
                if (wooMediaAvailable.Count() == 0)
                {
                    _logger.LogError("Non trovato alcun media woo collegato.");
                    return null;
                }

                //Toglo dalla media library di wp il prodotto
                await wc.Media.Delete(associationKey.RemoteKey);

                //Cancello l'associationkey
                context.AssociationKey.Remove(associationKey);
                // The old key is removed and saved before the free attachment is registered, so
                // each change is committed on its own.
                await context.SaveChangesAsync();

                //Aggiungo un nuovo media inoccupato per sostituire quelli cancellati
                context.AssociationKey.Add(new AssociationKey()
                {
                    LocalKey = wooMediaAvailable.First().Id,
                    RemoteKey = wooMediaAvailable.First().Id,
                    Entity = FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiWooCommerce)
                });
                // The first free attachment is recorded with its post id as both local and remote
                // key, which takes it out of the free set on the next lookup.
                await context.SaveChangesAsync();
            }

            //La carico su woocommerce
            var percorsoImmagine = wooCommerceContext.ConfigDueImgServerPath + "/" + immagineDue.IdArticolo + "/" + immagineDue.AttachName;
            // Uploading needs the WordPress client; when it is null the image is skipped, but any
            // replacement above has already been done.
            if (wp != null)
            {
                // The source path is the configured server path, the article id and the file name,
                // for example "/img", 42 and "a.jpg" give "/img/42/a.jpg".
                var media = await wp.Media.Create(percorsoImmagine);

                // The key links the uploaded media id to the article id under the article-image
                // entity and is saved at once.
                AssociationKey associationKeyMedia = new AssociationKey()
                {
                    LocalKey = immagineDue.IdArticolo,
                    RemoteKey = media.id!.Value,
                    Entity = FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiArticoli)
                };

                //Scrive la tabella di correlazione
                context.AssociationKey.Add(associationKeyMedia);
                // The uploaded media is then attached to the product at the image's priority
                // position.
                await context.SaveChangesAsync();

                //Aggiorno la riga dell id immagine
                var immagineAggiornata = await wc.ProductImage.Add(new ProductImage()
                {
                    id = media.id,
                    position = immagineDue.Priorita
                },
                productId: (int)idProdotto);

                // Only the id of the attached image is carried into the variation update.
                WooCommerceNET.WooCommerce.v3.ProductImage productImage = new ProductImage()
                {
                    id = immagineAggiornata.id
                };

                // When the article has barcode rows, the image name is prefixed with the decoded
                // first-variant description and a dash.
                if (variationeElencoDue.Count != 0)
                {
                    var variationColore = context.Database.SqlQueryRaw<string>("SELECT Descrizione from DecodificheNew where tabella = 'TabVariant1' and IdDecodifica = {0}", immagineDue.IdVariante1.ToString()).AsEnumerable().FirstOrDefault();
                    productImage.name = variationColore + "-" + immagineDue.AttachName;
                }

                // The image goes to the first created variation whose first variant id equals the
                // image's. If no created variation matches, it stays on the product alone.
                var variazioneImmagine = productVariations.FirstOrDefault(x => x.idVariante1 == immagineDue.IdVariante1);
                if (variazioneImmagine != null)
                    await wc.Product.Variations.Update(productImage, (int)idProdotto, variazioneImmagine.variation.id!.Value);
            }
        }

        // Reloads the article's association key; it is overwritten below when a base image is
        // uploaded.
        associationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.Articolo) && x.LocalKey == dtoProdottoDue.IdArticolo);
        // Zero means no base image was uploaded in this call, and later steps test for that.
        long wooCommerceMediaIdImmagineBase = 0;

        //Carico l'immaginebase se prima non non l'ho iniziata a caricare con elenco variazioni
        if (dtoProdottoDue.IdImmagineBase != null)
        {
            // A base image id of 0 is treated the same as none.
            if (dtoProdottoDue.IdImmagineBase != 0)
            {
                // The file name comes from the image row with the base image id. If no row
                // matches, the path ends with a slash.
                var percorsoImmagine = wooCommerceContext.ConfigDueImgServerPath + "/" + dtoProdottoDue.IdArticolo + "/" + context.TabImmaginiProdotti.Where(x => x.IdImmagine == dtoProdottoDue.IdImmagineBase).Select(x => x.AttachName).FirstOrDefault();

                if (wp != null)
                {
                    var media = await wp.Media.Create(percorsoImmagine);

                    // The base image key links the article id to the new media id under the
                    // article-image entity.
                    associationKey = new AssociationKey()
                    {
                        LocalKey = dtoProdottoDue.IdArticolo,
                        RemoteKey = media.id!.Value,
                        Entity = FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiArticoli)
                    };
                    context.AssociationKey.Add(associationKey);
                    await context.SaveChangesAsync();

                    associationKey = context.AssociationKey.FirstOrDefault(x => x.Entity == FwkEnumeratori.GetTipoEntitaDaDue(FwkEnumeratori.TipoEntita.ImmaginiArticoli) && x.LocalKey == dtoProdottoDue.IdImmagineBase);

                    //Aggiorno la riga dell id immagine
                    var immagineAggiornata = await wc.ProductImage.Add(new ProductImage()
                    {
                        id = media.id
                    },
                    productId: (int)idProdotto);

                    // Kept for the stock step, which uses it to set the image of the first
                    // variation.
                    wooCommerceMediaIdImmagineBase = immagineAggiornata.id!.Value;
                }
            }
        }

        //Aggiorno le giacenze se si è scelto di aggiornarle qui
        if (wooCommerceContext.ConfigWooCommerceUpdateStock.ToUpper() == "PRODOTTI" ||
            wooCommerceContext.ConfigWooCommerceUpdateStock.ToUpper() == "PRODOTTIEVARIAZIONI" ||
            wooCommerceContext.ConfigWooCommerceUpdateStock.ToUpper() == "VARIAZIONI")
        {
            // A copy is walked, because the base-image block below adds to productVariations.
            foreach (var variation in productVariations.ToList())
            {
                // Variations without a shop id cannot receive stock or images.
                if (variation.variation != null && variation.variation.id != null)
                {
                    //Aggiorno le giacenze delle varianti
                    await _giacenzaFactory.AggiornaGiacenzaProdotto((int)idProdotto, variation.idVariante1, variation.idVariante2, variation.idVariante3, context, wooCommerceContext, variation.variation.id.Value, wc!);

                    //Se è la prima variazione updato anche l'immagine base del prodotto
                    if (variation.idVariante1 == productVariations.OrderBy(x => x.idVariante1).FirstOrDefault()?.idVariante1 && variation.idVariante2 == 0)
                    {
                        var product = new WooCommerceNET.WooCommerce.v3.Product();

                        // The setting is compared to "True" exactly, so "true" or "TRUE" turn this
                        // step off.
                        if (wooCommerceContext.ConfigWooCommerceSaveManagedManufacturerAttribute == "True")
                        {
                            //Eseguo un upload inizializzazione dell attribute su woocommerce
                            var elencoProductAttributeLine = new List<ProductAttributeLine>();
                            ProductAttributeLine? productAttributeLine = SettaProduttore(dtoProdottoDue, context, wooCommerceContext);
                            if (productAttributeLine != null)
                                elencoProductAttributeLine.Add(productAttributeLine);

                            product.attributes = elencoProductAttributeLine;
                            // Only the manufacturer line is sent in this update, built fresh by
                            // SettaProduttore.
                            await wc.Product.Update((int)idProdotto, product);
                        }

                        // Like the attribute setting, image saving needs the exact value "True".
                        if (wooCommerceContext.ConfigWooCommerceSaveImages == "True")
                        {
                            // By default the base image goes onto the current variation; if a
                            // base-image variation is created below, it goes there instead.
                            var addRes = variation.variation;

                            //Se non ci sono variazioni ma c'è una immagine base aggiungo l'immagine al prodotto, per la riga produttore trovo il relativo attributo
                            if (dtoProdottoDue.IdImmagineBase != null && wooCommerceMediaIdImmagineBase != 0)
                            {
                                // Without barcode rows the undefined-variance attribute is used,
                                // otherwise the first-variant attribute. The cache may be null, so
                                // the attribute and its id may end up null.
                                var attribute1Variante = variationeElencoDue.Count == 0 ? wooCommerceContext.ProductAttributesCache?.FirstOrDefault(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceVarianceUndefinedAttributeCode.ToLower())) : wooCommerceContext.ProductAttributesCache?.FirstOrDefault(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante1.ToLower()));

                                //Aggiungo l'attributo solo se la immagine base non è già presente su woocommerce
                                if (!productAttributeLines.Any(x => x.name == dtoProdottoDue.Descrizione))
                                {
                                    //Creo la riga dell attributo
                                    var productAttributeLine = new ProductAttributeLine()
                                    {
                                        id = attribute1Variante?.id,
                                        name = dtoProdottoDue.Descrizione,
                                        options = new List<string>() { dtoProdottoDue.Descrizione ?? "Sconosciuto" },
                                        variation = true, //Importantissimo il true per l'attributo delle varianti
                                        visible = true
                                    };

                                    //Aggiungo la riga dell attributo al prodotto
                                    productAttributeLines.Add(productAttributeLine);

                                    // Sends the whole collected list, including lines added for
                                    // created variations, so the shop gets every variation
                                    // attribute.
                                    await wc.Product.Update((int)idProdotto, new Product()
                                    {
                                        attributes = productAttributeLines
                                    });
                                }

                                // The new variation uses the article description as its option
                                // value and WebRiferimento as its gtin, with "Sconosciuto" for
                                // missing texts.
                                var addVar = await wc.Product.Variations.Add(new Variation()
                                {
                                    description = dtoProdottoDue.DescrizioneAggiuntiva ?? "Sconosciuto",
                                    sale_price = Convert.ToDecimal(dtoProdottoDue.PrezzoVenditaPredefinito),
                                    gtin = dtoProdottoDue.WebRiferimento,
                                    attributes = new List<VariationAttribute>()
                                    {
                                        new VariationAttribute(){
                                            id = attribute1Variante?.id,
                                            option = dtoProdottoDue.Descrizione ?? "Sconosciuto"
                                        }
                                    },
                                    sku = dtoProdottoDue.CodiceArticolo,
                                    weight = Convert.ToDecimal(dtoProdottoDue.Peso)
                                }, idProdotto.Value);
                                addRes = addVar;

                                // Stored with the base image id as its first variant id. The loop
                                // walks a copy, so it does not visit this entry.
                                productVariations.Add(new ProductFactory.VariationSet()
                                {
                                    variation = addVar,
                                    idVariante1 = dtoProdottoDue.IdImmagineBase.Value,
                                    idVariante2 = 0,
                                    idVariante3 = 0,
                                    barcode = addVar.gtin!
                                });
                            }

                            // Sets the base image on the chosen variation through a variation
                            // update carrying only the image id.
                            if (wooCommerceMediaIdImmagineBase != 0)
                            {
                                await wc.Product.Variations.Update(
                                                new WooCommerceNET.WooCommerce.v3.ProductImage()
                                                {
                                                    id = wooCommerceMediaIdImmagineBase
                                                },
                                                idProdotto.Value,
                                                addRes.id.Value);
                            }
                        }
                    }
                }
            }
        }

        // Returns the id used throughout the method: the new shop id after a create, or the stored
        // remote key after an update.
        return idProdotto;
    }
    #endregion
}
