/*
 * Exports a local category to WooCommerce, recursing up its IdParent chain so that each parent is
 * created or updated before its child and the child can point at the parent's shop id.
 * AssociationKey rows with Entity "WooCommerceCategory" link the local id to the shop id. When a
 * row exists, the category is fetched and updated through the API. When none exists, the category
 * is added and the new id is recorded. If recording fails, the category just added is deleted from
 * the shop and the error is rethrown, so no newly added shop category is left unlinked.
 */
using VelroVel.WooCommerce.Connector.Framework;
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using WooCommerceNET.WooCommerce.v3;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Factories
{
    /// <summary>
    /// Exports a category of RecursiveCategories, its parent first, as a shop category.
    /// </summary>
    public class CategoryFactory : ICategoryFactory
    {
        private readonly ILogger _logger;

        public CategoryFactory(ILogger<CategoryFactory> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns the shop id of the category, or null when the category is missing or not
        /// published on the e-commerce.
        /// </summary>
        public async Task<int?> DoExport(TipoOperazioneEnum tipoOperazione, int idEntity, WCObject wc, WooCommerceContext wooCommerceContext, string? additionalInfo)
        {
            _logger.LogInformation("+++ INIZIO esportazione verso WooCommerce della categoria [RecursiveCategories]. " +
                "Tipo operazione: " + tipoOperazione + ". " +
                "Id locale categoria: " + idEntity + ".");

            // Every call, including each recursive call for a parent, opens and disposes its own
            // context.
            using var context = new DueDbContext();

            RecursiveCategories? categoriaDue = context.RecursiveCategories.FirstOrDefault(x => x.Id == idEntity);

            if (categoriaDue == null || !categoriaDue.PubblicaSuEcommerce)
            {
                _logger.LogInformation($"Categoria con id locale {idEntity} non trovata o non pubblicata sull'e-commerce.");
                return null;
            }

            switch (tipoOperazione)
            {
                case TipoOperazioneEnum.InserimentoAggiornamento:
                    // The parent is exported first, so its shop id is known when the child is sent.
                    int? idParent = categoriaDue.IdParent.HasValue ? await DoExport(tipoOperazione, categoriaDue.IdParent.Value, wc, wooCommerceContext, additionalInfo) : null;

                    // The first row for this local id decides, and its RemoteKey is the shop id
                    // that is updated.
                    AssociationKey? key = context.AssociationKey.FirstOrDefault(x => x.Entity == "WooCommerceCategory" && x.LocalKey == idEntity);
                    ProductCategory categoryWooCommerce;
                    if (key != null)
                    {
                        // Fetching first means the update body carries the shop's own values for
                        // every field not overwritten below, such as slug.
                        var categoryToEdit = await wc.Category.Get(key.RemoteKey);

                        _logger.LogInformation("Aggiorno la categoria su WooCommerce.");

                        categoryToEdit.name = categoriaDue.Name;
                        categoryToEdit.description = categoriaDue.Description;
                        categoryToEdit.parent = idParent ?? 0;

                        categoryWooCommerce = await wc.Category.Update(key.RemoteKey, categoryToEdit);
                    }
                    else
                    {
                        _logger.LogInformation("Inserisco la categoria su WooCommerce.");

                        categoryWooCommerce = await wc.Category.Add(new ProductCategory
                        {
                            name = categoriaDue.Name,
                            description = categoriaDue.Description,
                            parent = idParent ?? 0
                        });

                        try
                        {
                            _logger.LogInformation($"Inserisco l'association key {"WooCommerceCategory"} local id: {categoriaDue.Id} remote id: {categoryWooCommerce.id}.");
                            // Only three columns are named here; the other AssociationKey columns
                            // are not set by this insert.
                            context.Database.ExecuteSqlRaw("INSERT INTO AssociationKey (Entity, LocalKey, RemoteKey) VALUES ({0}, {1}, {2})", "WooCommerceCategory", categoriaDue.Id, categoryWooCommerce.id);
                            context.SaveChanges();
                            _logger.LogInformation("Salvata l'association key sul database.");
                        }
                        catch (Exception)
                        {
                            _logger.LogInformation("Ci sono stati problemi nel salvataggio dell'association key. Rimuovo la categoria online. ");
                            // The rollback removes the shop category that was just added, and the
                            // rethrow hands the original failure to the caller.
                            await wc.Category.Delete(System.Convert.ToInt32(categoryWooCommerce.id), true);
                            throw;
                        }
                    }

                    _logger.LogInformation("+++ FINE esportazione verso WooCommerce della categoria [RecursiveCategories]. " +
                       "Tipo operazione: " + tipoOperazione + ". " +
                       "Id locale categoria: " + idEntity + ".");

                    // Within a recursion, this int becomes the parent id of the child that asked
                    // for it.
                    return System.Convert.ToInt32(categoryWooCommerce.id);

                // Any other operation kind is rejected with the unsupported-operation error code.
                default:
                    throw new FwkException($"Operazione non supportata. Entità: {"WooCommerceCategory"}, Tipo dato: {tipoOperazione}. Tipo operazione: {tipoOperazione}", (int)ErroriGestitiEnum.OperazioneNonSupportata);
            }
        }
    }
}
