/*
 * Adds DoExportAll, which Program runs once before any product export.
 */
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public interface IProductAttributeFactory : IBaseFactory
    {
        Task DoExportAll(WCObject wc, WooCommerceContext wooCommerceContext);
    }
}
