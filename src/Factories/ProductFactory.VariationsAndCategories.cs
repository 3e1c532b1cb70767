/*
 * Builds WooCommerce variation payloads and product-level attribute lines from local article and
 * barcode records, and turns an article's web category links into WooCommerce category lines. The
 * variation builder reads up to three variant records per barcode, as many as the class field
 * _variantiAttive allows. It pairs each record with the cached WooCommerce attribute whose slug
 * ends in that level's configured suffix, then passes the partial variation on to have its price,
 * tax class, SKU and stock flag filled in. The attribute-line builder does the same slug matching
 * once per product and gathers term descriptions from every barcode. The category method exports
 * each linked category before reading it back from WooCommerce.
 */
using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET.WooCommerce.v3;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using VelroVel.WooCommerce.Connector;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Factories
{


    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        /// <summary>
        /// Adds one attribute per active variant level, at most three, in level order, and skips a
        /// level silently when the barcode's variant record is missing, has Id 0, or no cached
        /// attribute matches. So a variation can carry fewer attributes than _variantiAttive.
        /// Returns null when no level matched, because the update step rejects attribute-less
        /// variations.
        /// </summary>
        private WooCommerceNET.WooCommerce.v3.Variation CreateWooCommerceVariationFromVariazioneDue(WooCommerceContext wooCommerceContext,
           TabArticoli dtoProdottoDue, TabBarcode barcode)
        {

            var product = new WooCommerceNET.WooCommerce.v3.Variation();

            // The context only serves the variant lookups below and is disposed after the update
            // step, which does not use it.
            using (var context = new DueDbContext())
            {

                product.attributes = new List<WooCommerceNET.WooCommerce.v3.VariationAttribute>();
                List<WooCommerceNET.WooCommerce.v3.VariationAttribute> productAttributeLines = new List<WooCommerceNET.WooCommerce.v3.VariationAttribute>();

                if (_variantiAttive > 0)
                {
                    var variante1Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante1).FirstOrDefault();
                    // Matching is case-insensitive and by suffix, so with a suffix "col" both
                    // "pa_col" and "xcol" qualify; when several cached attributes match, the first
                    // in cache order wins.
                    var attribute1Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante1.ToLower())).FirstOrDefault();

                    if (attribute1Woocommerce != null && variante1Due != null && variante1Due.Id > 0)
                    {
                        WooCommerceNET.WooCommerce.v3.VariationAttribute productAttribute = new WooCommerceNET.WooCommerce.v3.VariationAttribute();

                        productAttribute.id = attribute1Woocommerce.id;
                        productAttribute.name = attribute1Woocommerce.name;
                        // The option text is the local variant description, not the WooCommerce
                        // term description used on the product's attribute lines.
                        productAttribute.option = variante1Due.Descrizione;

                        product.attributes.Add(productAttribute);
                    }
                }
                // Level 2 is only considered when at least two levels are active, and level 3
                // needs three; each level repeats the same null and Id checks.
                if (_variantiAttive > 1)
                {
                    var variante2Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante2).FirstOrDefault();
                    var attribute2Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante2.ToLower())).FirstOrDefault();

                    if (attribute2Woocommerce != null && variante2Due != null && variante2Due.Id > 0)
                    {
                        WooCommerceNET.WooCommerce.v3.VariationAttribute productAttribute = new WooCommerceNET.WooCommerce.v3.VariationAttribute();

                        productAttribute.id = attribute2Woocommerce.id;
                        productAttribute.name = attribute2Woocommerce.name;
                        productAttribute.option = variante2Due.Descrizione;

                        product.attributes.Add(productAttribute);

                    }
                }
                if (_variantiAttive > 2)
                {
                    var variante3Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante3).FirstOrDefault();
                    var attribute3Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante3.ToLower())).FirstOrDefault();

                    if (attribute3Woocommerce != null && variante3Due != null && variante3Due.Id > 0)
                    {
                        WooCommerceNET.WooCommerce.v3.VariationAttribute productAttribute = new WooCommerceNET.WooCommerce.v3.VariationAttribute();

                        productAttribute.id = attribute3Woocommerce.id;
                        productAttribute.name = attribute3Woocommerce.name;
                        productAttribute.option = variante3Due.Descrizione;

                        product.attributes.Add(productAttribute);

                    }
                }
                // This may replace the variation with null, so callers must handle a null result.
                product = UpdateWooCommerceVariationFromVariazioneDue(product, wooCommerceContext, dtoProdottoDue, barcode);

            }
            return product;
        }

        /// <summary>
        /// Mutates and returns the same instance it receives, or null; it expects attributes to be
        /// non-null.
        /// </summary>
        private WooCommerceNET.WooCommerce.v3.Variation UpdateWooCommerceVariationFromVariazioneDue(WooCommerceNET.WooCommerce.v3.Variation variation,
            WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, TabBarcode barcode)
        {


            if (variation.attributes.Count > 0)
            {
                // A null price record is tolerated: every use below falls back to 0 or to the
                // article's own values.
                var prezzo = GetPrezziVenditaBarcode(wooCommerceContext, dtoProdottoDue, barcode);

                // Uses the gross selling price when CaricaPrezzoIvato is set and the net taxable
                // amount otherwise; a missing price gives 0.
                variation.regular_price = Convert.ToDecimal(wooCommerceContext.wooCommerceConfiguration.Prodotto.CaricaPrezzoIvato ? prezzo?.PrezzoVendita ?? 0 : prezzo?.Imponibile ?? 0);
                // Applies the four discounts in cascade, each as a factor (1 - Sn/100). For
                // example, with non-integer discount fields, a regular price of 100, Sconto1 10
                // and Sconto2 5 give 100 × 0.90 × 0.95 = 85.5. With no discounts, sale_price
                // equals regular_price.
                variation.sale_price = variation.regular_price * Convert.ToDecimal((1 - (prezzo?.Sconto1 ?? 0) / 100) * (1 - (prezzo?.Sconto2 ?? 0) / 100) * (1 - (prezzo?.Sconto3 ?? 0) / 100) * (1 - (prezzo?.Sconto4 ?? 0) / 100));

                // The price record's tax code takes precedence, and the article's code is used
                // when it is null or empty.
                var codiceIvaVariazione = string.IsNullOrEmpty(prezzo?.CodiceIva) ? dtoProdottoDue.CodiceIva : prezzo?.CodiceIva;
                // Takes the name of the first tax-class mapping for that code; with no mapping,
                // tax_class becomes null.
                variation.tax_class = wooCommerceContext.TaxClasses.Where(x => x.CodiceIvaVelroVel == codiceIvaVariazione).Select(x => x.taxClass.name).FirstOrDefault()?.ToString();
                // The barcode becomes the SKU, so each barcode corresponds to one variation.
                variation.sku = barcode.BarCode;

                // Stock management on the variation follows the global stock-sync setting rather
                // than any per-article value.
                variation.manage_stock = wooCommerceContext.wooCommerceConfiguration.Giacenza.UpdateGiacenzaWooCommerce;

                return variation;
            }
            return null;
        }

        /// <summary>
        /// Returns one line per active level whose attribute was found in the cache, each marked
        /// for variations and hidden on the product page. Each line's options are the distinct term
        /// descriptions used by the given barcodes, in first-seen order.
        /// </summary>
        private List<ProductAttributeLine> CreateAttributeLinesProdotto(DueDbContext context, WooCommerceContext wooCommerceContext, TabArticoli dtoProdottoDue, List<TabBarcode> dtoBarcodes)
        {
            List<ProductAttributeLine> productAttributeLines = new List<ProductAttributeLine>();

            // With no active variant levels the result is an empty list.
            if (_variantiAttive > 0)
            {
                WooCommerceNET.WooCommerce.v3.ProductAttribute attribute1Woocommerce = null;
                WooCommerceNET.WooCommerce.v3.ProductAttribute attribute2Woocommerce = null;
                WooCommerceNET.WooCommerce.v3.ProductAttribute attribute3Woocommerce = null;

                if (_variantiAttive > 0)
                {
                    attribute1Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante1.ToLower())).FirstOrDefault();
                }
                if (_variantiAttive > 1)
                {
                    attribute2Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante2.ToLower())).FirstOrDefault();
                }
                if (_variantiAttive > 2)
                {
                    attribute3Woocommerce = wooCommerceContext.ProductAttributesCache.Where(x => x.slug.ToLower().EndsWith(wooCommerceContext.ConfigWooCommerceSuffixVariante3.ToLower())).FirstOrDefault();
                }
                // Crea linee di attributi per campi variazioni!
                ProductAttributeLine productAttributeLine1 = null;
                ProductAttributeLine productAttributeLine2 = null;
                ProductAttributeLine productAttributeLine3 = null;

                // A level with no matching attribute is left out, but the levels after it are
                // still added, so list position does not always equal level number.
                if (attribute1Woocommerce != null)
                {
                    productAttributeLine1 = new ProductAttributeLine();

                    productAttributeLine1.id = attribute1Woocommerce.id;
                    productAttributeLine1.name = attribute1Woocommerce.name;
                    productAttributeLine1.variation = true;
                    productAttributeLine1.visible = false;
                    productAttributeLine1.options = new List<string>();

                    productAttributeLines.Add(productAttributeLine1);
                }

                if (attribute2Woocommerce != null)
                {
                    productAttributeLine2 = new ProductAttributeLine();

                    productAttributeLine2.id = attribute2Woocommerce.id;
                    productAttributeLine2.name = attribute2Woocommerce.name;
                    productAttributeLine2.variation = true;
                    productAttributeLine2.visible = false;
                    productAttributeLine2.options = new List<string>();

                    productAttributeLines.Add(productAttributeLine2);
                }

                if (attribute3Woocommerce != null)
                {

                    productAttributeLine3 = new ProductAttributeLine();

                    productAttributeLine3.id = attribute3Woocommerce.id;
                    productAttributeLine3.name = attribute3Woocommerce.name;
                    productAttributeLine3.variation = true;
                    productAttributeLine3.visible = false;
                    productAttributeLine3.options = new List<string>();

                    productAttributeLines.Add(productAttributeLine3);
                }

                // Each barcode costs one variant query per active level that has a line.
                foreach (var barcode in dtoBarcodes)
                {

                    if (productAttributeLine1 != null)
                    {
                        var variante1Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante1).FirstOrDefault();
                        // The term is found by exact, case-insensitive slug equality against the
                        // code built from the variant Id and the level suffix, searched only in
                        // that level's term cache.
                        var attributeTerm1Woocommerce = variante1Due == null ? null : wooCommerceContext.ProductAttributesTermsCache1.Where(x => x.slug.ToLower() == FwkEnumeratori.GetVarianteAttributeCodeFromDue(variante1Due.Id.ToString(), wooCommerceContext.ConfigWooCommerceSuffixVariante1).ToLower()).FirstOrDefault();

                        // This check removes duplicates, so barcodes that share a variant add its
                        // description once; the comparison is case-sensitive. For example,
                        // barcodes with level-1 variant Ids 5, 5 and 7 yield two options when both
                        // terms exist.
                        if (attributeTerm1Woocommerce != null && !productAttributeLine1.options.Contains(attributeTerm1Woocommerce.description))
                        {
                            productAttributeLine1.options.Add(attributeTerm1Woocommerce.description);
                        }
                    }
                    if (productAttributeLine2 != null)
                    {
                        var variante2Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante2).FirstOrDefault();
                        var attributeTerm2Woocommerce = variante2Due == null ? null : wooCommerceContext.ProductAttributesTermsCache2.Where(x => x.slug.ToLower() == FwkEnumeratori.GetVarianteAttributeCodeFromDue(variante2Due.Id.ToString(), wooCommerceContext.ConfigWooCommerceSuffixVariante2).ToLower()).FirstOrDefault();

                        if (attributeTerm2Woocommerce != null && !productAttributeLine2.options.Contains(attributeTerm2Woocommerce.description))
                        {
                            productAttributeLine2.options.Add(attributeTerm2Woocommerce.description);
                        }
                    }
                    if (productAttributeLine3 != null)
                    {
                        var variante3Due = context.TabAnagraficaVarianti.Where(x => x.Id == barcode.IdVariante3).FirstOrDefault();
                        var attributeTerm3Woocommerce = variante3Due == null ? null : wooCommerceContext.ProductAttributesTermsCache3.Where(x => x.slug.ToLower() == FwkEnumeratori.GetVarianteAttributeCodeFromDue(variante3Due.Id.ToString(), wooCommerceContext.ConfigWooCommerceSuffixVariante3).ToLower()).FirstOrDefault();

                        if (attributeTerm3Woocommerce != null && !productAttributeLine3.options.Contains(attributeTerm3Woocommerce.description))
                        {
                            productAttributeLine3.options.Add(attributeTerm3Woocommerce.description);

                        }
                    }

                }
            }

            // A line whose terms were never found is still returned, with an empty options list.
            return productAttributeLines;
        }



        /// <summary>
        /// For every category linked to the article, it asks the category factory to insert or
        /// update the category remotely, then turns the returned remote key into a category line.
        /// Categories therefore exist in WooCommerce before the product references them.
        /// </summary>
        private async Task<List<WooCommerceNET.WooCommerce.v3.ProductCategoryLine>> EnsureCategorie(WooCommerceNET.WooCommerce.v3.WCObject wc, int idEntity, WooCommerceContext wooCommerceContext, ICategoryFactory _categoryFactory)
        {


            List<WooCommerceNET.WooCommerce.v3.ProductCategoryLine> categoryRemoteIds = new List<WooCommerceNET.WooCommerce.v3.ProductCategoryLine>();
            WooCommerceNET.WooCommerce.v3.ProductCategoryLine firstCategory = new WooCommerceNET.WooCommerce.v3.ProductCategoryLine();

            using (var context = new DueDbContext())
            {
                // With no linked rows the method returns an empty list.
                var ids = context.TabProductsWebCategoriesAssociation.Where(x => x.IdArticolo == idEntity).ToList();

                foreach (var associazione in ids)
                {
                    // Exports run one after another, awaited in link order; a null key means the
                    // export did not finish, and that category is logged and skipped rather than
                    // failing the product.
                    var remoteKey = await _categoryFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, associazione.IdRecursiveCategory, wc, wooCommerceContext,"");
                    if (remoteKey == null)
                    {
                        _logger.LogInformation($"Esportazione della categoria con id {associazione.IdRecursiveCategory} non terminata. Proseguo");
                        continue;
                    }
                    // The category is only used if a local mapping row records that remote key for
                    // the WooCommerce category entity; otherwise it is dropped without logging.
                    var associationKey = context.AssociationKey.Where(x => x.Entity == "WooCommerceCategory" && x.RemoteKey == remoteKey.Value).FirstOrDefault();
                    if (associationKey != null)
                    {
                        // Reading the category back makes the line carry WooCommerce's current
                        // slug and name. This costs one remote call per category.
                        var category = await wc.Category.Get(associationKey.RemoteKey);

                        categoryRemoteIds.Add(new ProductCategoryLine()
                        {
                            id = category.id,
                            slug = category.slug,
                            name = category.name
                        });
                    }
                }

            }
            // Links that resolve to the same remote key produce duplicate lines, because nothing
            // filters them.
            return categoryRemoteIds;
        }


    }
}
