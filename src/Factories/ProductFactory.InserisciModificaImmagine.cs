/*
 * Uploads a local image file for one product variation to the WordPress media library and keeps an
 * AssociationKey row linking the product id, its three variant ids and the remote attachment. A
 * row already stored for the same product and variant ids leads to that attachment being deleted
 * remotely and its row removed before the new file goes up. The method returns the new
 * attachment's id and title. It returns null when the path is blank or the file is missing, or
 * when removing the previous attachment fails, in which case only the row is removed and nothing
 * is uploaded. If recording the new row fails, the upload is deleted and the exception rethrown.
 */
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using WooCommerce.NET.WordPress.v2;
using WooCommerceNET;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public partial class ProductFactory : IProductFactory, IBaseFactory
    {
        public async Task<VariationImage> InserisciModificaImmagineProdottoAsync( int idProdotto, VariationSet variationSet, string? percorsoImmagine, WPObject wp ) {
            // A blank path or one with no file on disk skips both the database and WordPress and
            // goes straight to the else branch, which returns null.
            if( !string.IsNullOrWhiteSpace(  percorsoImmagine ) && File.Exists( percorsoImmagine ) ) { 
                // The context is disposed when this block ends, after both the delete and the
                // insert statements have run on it.
                using var db = new DueDbContext();

                // The lookup ignores the image path, so a different path for the same variation
                // finds the earlier row, and the earlier copy is deleted before the new upload.
                var xAttachIdAssociationKey = db.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceProductVariationImg"
                                                                            && x.LocalKey == idProdotto
                                                                            && x.IdVariante1 == variationSet.idVariante1
                                                                            && x.IdVariante2 == variationSet.idVariante2
                                                                            && x.IdVariante3 == variationSet.idVariante3 );

                // These stay null when no row matched, which skips the removal step below and goes
                // directly to the upload.
                int? attachId = null;
                string? attachKeyText = null;
                string? attachPercorso = null;

                if( xAttachIdAssociationKey != null ) {
                    this._logger.LogInformation( $"Immagine esistente, la aggiorno." );

                    attachId = xAttachIdAssociationKey.RemoteKey;
                    attachKeyText = xAttachIdAssociationKey.RemoteKeyText;
                    attachPercorso = xAttachIdAssociationKey.PercorsoImmagine;
                }

                // Se l'immagine esisteva, la cancello e la ricreo.
                if( attachId != null ) {
                    this._logger.LogInformation( $"Elimino e ricreo l'immagine con remote id{attachId}" );
                    // One try covers both the remote delete and the row delete, so a failure in
                    // either lands in the catch below.
                    try {
                        // The second argument true is WordPress's force flag, asking for permanent
                        // deletion rather than the trash.
                        await wp.Media.Delete( (int)attachId, true );

                        this._logger.LogInformation( $"Cancello l'association " +
                            $"key {"WooCommerceProductVariationImg"} " +
                            $"local id: {idProdotto} " +
                            $"remote id: {attachId} " +
                            $"remoteKeyText (sku): {attachKeyText} " +
                            $"idVariante1: {variationSet.idVariante1} " +
                            $"idVariante2: {variationSet.idVariante2} " +
                            $"idVariante3: {variationSet.idVariante3}." );

                        // The WHERE clause matches all eight columns against the values read from
                        // the row found above; ExecuteSqlRaw turns the {0} to {7} placeholders
                        // into parameters, and the statement runs immediately rather than at
                        // SaveChanges.
                        db.Database.ExecuteSqlRaw( "DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}", "WooCommerceProductVariationImg", idProdotto, attachId, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, attachKeyText, attachPercorso );
                        db.SaveChanges();

                        this._logger.LogInformation( "Salvata l'association key sul database." );

                    } catch( Exception ) {
                        // Se non trova l'immagine online, elimina l'association key.
                        this._logger.LogInformation( "Immagine non trovata online, la elimino dall'AssociationKey." );

                        this._logger.LogInformation( $"Cancello l'association " +
                            $"key {"WooCommerceProductVariationImg"} " +
                            $"local id: {idProdotto} " +
                            $"remote id: {attachId} " +
                            $"remoteKeyText (sku): {attachKeyText} " +
                            $"idVariante1: {variationSet.idVariante1} " +
                            $"idVariante2: {variationSet.idVariante2} " +
                            $"idVariante3: {variationSet.idVariante3}." );

                        // The row is removed even when the remote delete failed, so the next run
                        // finds no row and uploads the file afresh.
                        db.Database.ExecuteSqlRaw( "DELETE FROM AssociationKey WHERE Entity = {0} AND LocalKey = {1} AND RemoteKey = {2} AND idVariante1 = {3} AND idVariante2 = {4} AND idVariante3 = {5} AND RemoteKeyText = {6} AND PercorsoImmagine = {7}", "WooCommerceProductVariationImg", idProdotto, attachId, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, attachKeyText, attachPercorso );
                        db.SaveChanges();

                        this._logger.LogInformation( "Salvata l'association key sul database." );

                        // Returning here means this run uploads nothing for the variation.
                        return null;
                    }
                }

                // Carico l'immagine (nuova o da ricreare).
                this._logger.LogInformation( "Immagine non esistente, la inserisco." );
                // The remote file name combines the product id, the variation id and the local
                // extension; product 42, variation 7 and a path ending in .jpg give
                // img-prod-42-var-7.jpg.
                var att = await wp.Media.Add( $"img-prod-" + idProdotto.ToString() + "-var-" + variationSet.variation.id.ToString() + Path.GetExtension( percorsoImmagine ), percorsoImmagine );
                try {
                    this._logger.LogInformation( $"Inserisco l'association " +
                        $"key {"WooCommerceProductVariationImg"} " +
                        $"local id: {idProdotto} " +
                        $"remote id: {att.id} " +
                        $"remoteKeyText (sku): {att.slug} " +
                        $"idVariante1: {variationSet.idVariante1} " +
                        $"idVariante2: {variationSet.idVariante2} " +
                        $"idVariante3: {variationSet.idVariante3}." );

                    // In the interpolated string the doubled braces become literal {0} to {7}, so
                    // the values still reach ExecuteSqlRaw as parameters; the slug is stored as
                    // RemoteKeyText and the local path as PercorsoImmagine.
                    db.Database.ExecuteSqlRaw( $"INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey, idVariante1, idVariante2, idVariante3, RemoteKeyText, PercorsoImmagine) VALUES ({{0}}, {{1}}, {{2}}, {{3}}, {{4}}, {{5}}, {{6}}, {{7}})", "WooCommerceProductVariationImg", idProdotto, att.id, variationSet.idVariante1, variationSet.idVariante2, variationSet.idVariante3, att.slug, percorsoImmagine );
                    db.SaveChanges();

                    this._logger.LogInformation( "Salvata l'association key sul database." );

                    // Only the id and the title are filled in on the returned image.
                    return new VariationImage() {
                        id = att.id,
                        name = att.title
                    };
                }
                catch( Exception ) {
                    this._logger.LogInformation( "Ci sono stati problemi nel salvataggio dell'association key. Rimuovo l'immagine online." );

                    // Se ci sono stati problemi nel salvataggio, cerchiamo di cancellare l'immagine caricata per non aver risultati inconsistenti sui cicli successivi.
                    await wp.Media.Delete( Convert.ToInt32( att.id ), true );

                    // The bare throw rethrows the original insert exception with its stack trace
                    // once the uploaded file is gone; if the remote delete itself throws, that
                    // exception propagates instead.
                    throw;
                }
            }
            else {
                this._logger.LogInformation( $"Percorso immagine {percorsoImmagine} inesistente. Passo alla successiva" );

                // Null here, as on the failed-delete path, tells the caller no image was produced
                // for this variation.
                return null;
            }
        }
    }
}
