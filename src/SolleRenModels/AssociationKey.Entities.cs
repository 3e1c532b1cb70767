namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class AssociationKey
{
    public static class Entities
    {
        /// <summary>
        /// Equals GetTipoEntitaDaDue(TipoEntita.ImmaginiArticoli); the two must stay the same.
        /// </summary>
        public const string WOOCOMMERCE_PRODUCT_IMG = "WooCommerceProductImg";
    }
}
