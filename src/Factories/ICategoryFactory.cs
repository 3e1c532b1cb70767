/*
 * Category exporter contract; adds no member beyond IBaseFactory's DoExport.
 */
namespace VelroVel.WooCommerce.Connector.Factories
{
    public interface ICategoryFactory : IBaseFactory
    {
    }
}
