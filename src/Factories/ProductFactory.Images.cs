/*
 * Keeps local product and variation image files in step with WordPress media, using AssociationKey
 * rows to map a product id (and, for variations, a variation set id) to a remote media id, slug
 * and local file path. Both methods follow the same path: check that the file exists, look up the
 * row, and branch on whether it was found. With no row, they upload the file, insert a row and
 * return the new image descriptor. With a row that has a remote key, they delete the remote media
 * and the row, then return null. Each call opens and disposes its own DueDbContext, and a failed
 * insert after an upload removes that upload again.
 */
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using WooCommerce.NET.WordPress.v2;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        /// <summary>
        /// Yields a ProductImage only after a new upload and row insert succeed. Every other path
        /// yields null: a blank or missing file, a found row with no remote key, a found row that
        /// gets removed, or a failed remote delete. Product-level rows are inserted with -1 in all
        /// three variant columns, and the lookup also matches the file path, so a product given a
        /// new path is treated as a new image.
        /// </summary>
        private async Task<ProductImage> CreateOrUpdateProductImage(int idProdotto, string? percorsoImmagine, WPObject wp)
        {
            // A null or whitespace path short-circuits before File.Exists and goes straight to the
            // log in the else branch.
            if (!string.IsNullOrWhiteSpace(percorsoImmagine) && File.Exists(percorsoImmagine))
            {
                // Scoped to this call and disposed on return, so nothing tracked here is shared
                // with other calls.
                using var ctx = new DueDbContext();
                int? remoteKey = default;
                string? remoteKeyText = default;

                // FirstOrDefault has no ordering, so if several rows match, which one is picked is
                // not fixed.
                var exists = ctx.AssociationKey
                    .FirstOrDefault(x => x.Entity == AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG &&
                        x.LocalKey == idProdotto &&
                        x.IdVariante1 == -1 &&
                        x.IdVariante2 == -1 &&
                        x.IdVariante2 == -1 &&
                        x.PercorsoImmagine == percorsoImmagine);

                if (exists is not null)
                {
                    _logger.LogInformation("Immagine esistente, la aggiorno.");
                    // Copied from the found row so that the delete statements below filter on its
                    // stored values.
                    remoteKey = exists.RemoteKey;
                    remoteKeyText = exists.RemoteKeyText;

                    // A found row with a null RemoteKey is left untouched, and the method falls
                    // through to the final return null without uploading.
                    if (remoteKey is not null)
                    {
                        try
                        {
                            _logger.LogInformation($"Elimino e ricreo l'immagine con remote id{remoteKey}");
                            // The remote media goes first, so if it is already gone, the exception
                            // sends control to the catch, which still removes the row.
                            await wp.Media.Delete(Convert.ToInt32(remoteKey));
                            _logger.LogInformation($"Cancello l'association " +
                                $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                                $"local id: {idProdotto} " +
                                $"remote id: {remoteKey} " +
                                $"remoteKeyText (sku): {remoteKeyText} " +
                                $"idVariante1: {-1} " +
                                $"idVariante2: {-1} " +
                                $"idVariante3: {-1}.");
                            // EF Core turns {0} to {7} into SQL parameters rather than formatting
                            // them into the text. The statement runs when called, and a row is
                            // removed only if all eight columns match, e.g. (image entity, 42,
                            // 310, -1, -1, -1, "img-prod-42", the same path).
                            ctx.Database.ExecuteSqlRaw(@"DELETE FROM AssociationKey WHERE " +
                                "Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND " +
                                "idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                                idProdotto, remoteKey, -1, -1, -1, remoteKeyText, percorsoImmagine);
                            ctx.SaveChanges();
                            _logger.LogInformation($"Salvata l'association key sul database.");
                        }
                        catch (Exception)
                        {
                            // Reached on any exception in the try, whether from the remote delete
                            // or from the database delete. The row delete is then run again and
                            // the caught exception is not logged or rethrown; an exception from
                            // this delete propagates.
                            _logger.LogInformation("Immagine non trovata online, la elimino dall'AssociationKey.");
                            _logger.LogInformation($"Cancello l'association " +
                                $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                                $"local id: {idProdotto} " +
                                $"remote id: {remoteKey} " +
                                $"remoteKeyText (sku): {remoteKeyText} " +
                                $"idVariante1: {-1} " +
                                $"idVariante2: {-1} " +
                                $"idVariante3: {-1}.");
                            ctx.Database.ExecuteSqlRaw(@"DELETE FROM AssociationKey WHERE " +
                                "Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND " +
                                "idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                                idProdotto, remoteKey, -1, -1, -1, remoteKeyText, percorsoImmagine);
                            ctx.SaveChanges();
                            _logger.LogInformation($"Salvata l'association key sul database.");

                            // Null tells the caller that no image is available for this product in
                            // this run.
                            return null;
                        }
                    }
                }
                else
                {
                    _logger.LogInformation("Immagine non esistente, la inserisco.");
                    // The upload name joins the product id and the source extension, e.g. 42 with
                    // "C:\img\a.jpg" gives "img-prod-42.jpg". The upload sits outside the try, so
                    // if it fails the exception propagates with nothing to undo.
                    var media = await wp.Media.Add($"img-prod-{idProdotto}{Path.GetExtension(percorsoImmagine)}", percorsoImmagine);

                    try
                    {
                        _logger.LogInformation($"Inserisco l'association " +
                            $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                            $"local id: {idProdotto} " +
                            $"remote id: {media.id} " +
                            $"remoteKeyText (sku): {media.slug} " +
                            $"idVariante1: {-1} " +
                            $"idVariante2: {-1} " +
                            $"idVariante3: {-1}.");
                        // The slug becomes RemoteKeyText and the local path is stored too; later
                        // lookups and deletes for this product match on both.
                        ctx.Database.ExecuteSqlRaw(@"INSERT INTO AssociationKey " +
                            "(Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, RemoteKeyText, PercorsoImmagine) VALUES " +
                            "({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                            AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                            idProdotto, media.id, -1, -1, -1, media.slug,
                            percorsoImmagine);
                        ctx.SaveChanges();
                        _logger.LogInformation($"Salvata l'association key sul database.");
                        // Filled from the upload response: media id, title and public URL.
                        return new ProductImage()
                        {
                            id = Convert.ToInt64(media.id),
                            name = media.title,
                            src = media.source_url
                        };
                    }
                    catch (Exception)
                    {
                        // Undoes the upload so that no remote media is left without a row. If this
                        // Delete throws, its exception replaces the original one.
                        _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo l'immagine online.");
                        await wp.Media.Delete(Convert.ToInt32(media.id));
                        throw;
                    }
                }
            }
            else
            {
                // Logs the path as given, which may be null or blank.
                _logger.LogInformation($"Percorso immagine {percorsoImmagine} inesistente. Passo alla successiva");
            }

            // Also reached after a successful delete in the found-row branch: nothing is uploaded
            // again in that call, so only a later call, finding no row, uploads the file.
            return null;
        }

        /// <summary>
        /// Same flow as CreateOrUpdateProductImage, but the row is keyed by the variation set id in
        /// IdVariante1. variationSet is read only after the file check. A null set throws only when
        /// the image file exists.
        /// </summary>
        private async Task<VariationImage> CreateOrUpdateVariationImage(int idProdotto, VariationSet? variationSet, string? percorsoImmagine, WPObject wp)
        {
            // The null and existence checks here come before any use of variationSet.
            if (!string.IsNullOrWhiteSpace(percorsoImmagine) && File.Exists(percorsoImmagine))
            {
                using var ctx = new DueDbContext();
                int? remoteKey = default;
                string? remoteKeyText = default;

                // Unlike the product lookup, this one ignores the path, so each product and
                // variation set pair has at most one row in use whatever file it points to.
                var exists = ctx.AssociationKey
                    .FirstOrDefault(x => x.Entity == AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG &&
                        x.LocalKey == idProdotto &&
                        x.IdVariante1 == variationSet.variation.id &&
                        x.IdVariante2 == -1 &&
                        x.IdVariante3 == -1);

                if (exists is not null)
                {
                    _logger.LogInformation("Immagine esistente, la aggiorno.");
                    remoteKey = exists.RemoteKey;
                    remoteKeyText = exists.RemoteKeyText;

                    // As for products, a row without a remote key is left as is and the method
                    // returns null.
                    if (remoteKey is not null)
                    {
                        try
                        {
                            _logger.LogInformation($"Elimino e ricreo l'immagine con remote id{remoteKey}");
                            // Deletes the remote media first, then removes the row that was found,
                            // with its own path.
                            await wp.Media.Delete(Convert.ToInt32(remoteKey));
                            _logger.LogInformation($"Cancello l'association " +
                                $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                                $"local id: {idProdotto} " +
                                $"remote id: {remoteKey} " +
                                $"remoteKeyText (sku): {remoteKeyText} " +
                                $"idVariante1: {-1} " +
                                $"idVariante2: {-1} " +
                                $"idVariante3: {-1}.");
                            // The delete filters on the path stored in the row found above, so a
                            // row saved with a different path goes along with its remote media.
                            ctx.Database.ExecuteSqlRaw(@"DELETE FROM AssociationKey WHERE " +
                                "Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND " +
                                "idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                                idProdotto, remoteKey, variationSet.variation.id, -1, -1, remoteKeyText, exists.PercorsoImmagine);
                            // The delete statement above runs when called; this follows the same
                            // sequence as the product method.
                            ctx.SaveChanges();
                            _logger.LogInformation($"Salvata l'association key sul database.");
                        }
                        catch (Exception)
                        {
                            // Catches failures from either the remote delete or the database
                            // delete and retries the row delete with the found row's path.
                            _logger.LogInformation("Immagine non trovata online, la elimino dall'AssociationKey.");
                            _logger.LogInformation($"Cancello l'association " +
                                $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                                $"local id: {idProdotto} " +
                                $"remote id: {remoteKey} " +
                                $"remoteKeyText (sku): {remoteKeyText} " +
                                $"idVariante1: {-1} " +
                                $"idVariante2: {-1} " +
                                $"idVariante3: {-1}.");
                            ctx.Database.ExecuteSqlRaw(@"DELETE FROM AssociationKey WHERE " +
                                "Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND " +
                                "idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}",
                                AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                                idProdotto, remoteKey, variationSet.variation.id, -1, -1, remoteKeyText, exists.PercorsoImmagine);
                            ctx.SaveChanges();
                            _logger.LogInformation($"Salvata l'association key sul database.");

                            // Null here means the variation gets no image in this run.
                            return null;
                        }
                    }
                }
                else
                {
                    _logger.LogInformation("Immagine non esistente, la inserisco.");
                    // Uses the same name pattern as product images, with no variation id in the
                    // name, so all uploads for a product share one base name.
                    var media = await wp.Media.Add($"img-prod-{idProdotto}{Path.GetExtension(percorsoImmagine)}", percorsoImmagine);

                    try
                    {
                        _logger.LogInformation($"Inserisco l'association " +
                                    $"key {AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG} " +
                                    $"local id: {idProdotto} " +
                                    $"remote id: {media.id} " +
                                    $"remoteKeyText (sku): {media.slug} " +
                                    $"idVariante1: {-1} " +
                                    $"idVariante2: {-1} " +
                                    $"idVariante3: {-1}.");
                        // The variation set id goes into idVariante1; the other two variant
                        // columns stay -1, matching the lookup above.
                        ctx.Database.ExecuteSqlRaw(@"INSERT INTO AssociationKey " +
                            "(Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, RemoteKeyText, PercorsoImmagine) VALUES " +
                            "({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                            AssociationKey.Entities.WOOCOMMERCE_PRODUCT_IMG,
                            idProdotto, media.id, variationSet.variation.id, -1, -1, media.slug,
                            percorsoImmagine);
                        ctx.SaveChanges();
                        _logger.LogInformation($"Salvata l'association key sul database.");
                        // Built from the same response fields as ProductImage, but typed for
                        // variations.
                        return new VariationImage()
                        {
                            id = Convert.ToInt64(media.id),
                            name = media.title,
                            src = media.source_url
                        };
                    }
                    catch (Exception)
                    {
                        // The same compensation as for products: remove the fresh upload, then
                        // rethrow to the caller.
                        _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo l'immagine online.");
                        await wp.Media.Delete(Convert.ToInt32(media.id));
                        throw;
                    }
                }
            }
            else
            {
                _logger.LogInformation($"Percorso immagine {percorsoImmagine} inesistente. Passo alla successiva");
            }

            // Reached after a missing file, a row without a remote key, or a successful delete of
            // the existing image.
            return null;
        }
    }
}
