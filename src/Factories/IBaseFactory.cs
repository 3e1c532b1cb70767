using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Factories
{
    /// <summary>
    /// Exports one local record of the Due database to WooCommerce.
    /// </summary>
    public interface IBaseFactory
    {
        Task<int?> DoExport(FwkEnumeratori.TipoOperazioneEnum tipoOperazione, int idEntity, WCObject wc, WooCommerceContext wooCommerceContext, string? additionalInfo);
    }
}
