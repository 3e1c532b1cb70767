/*
 * Adds a per-product, per-variant method to IBaseFactory; Program calls only DoExport, passing
 * each barcode as extra info.
 */
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public interface IGiacenzaFactory : IBaseFactory
    {
        Task AggiornaGiacenzaProdotto(int idProdotto, int idVariante1, int idVariante2, int idVariante3, DueDbContext context, WooCommerceContext wooCommerceContext, int idVariazione, WCObject wc);
    }
}
