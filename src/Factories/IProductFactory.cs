/*
 * Adds AggiornaProdotto, taking the category and stock factories and nullable shop and WordPress
 * clients; Program calls only DoExport per article.
 */
using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    public interface IProductFactory : IBaseFactory
    {
        Task<int?> AggiornaProdotto(int idEntity, FwkEnumeratori.TipoOperazioneEnum tipoOperazione, WooCommerceContext wooCommerceContext, WCObject? wc, ICategoryFactory _categoryFactory, IGiacenzaFactory _giacenzaFactory, global::WooCommerce.NET.WordPress.v2.WPObject? wp);
    }
}
