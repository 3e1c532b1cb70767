/*
 * Pairs IdArticolo with IdRecursiveCategory, with Main flagging the link. Nothing limits how many
 * links for one article are Main.
 */
namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabProductsWebCategoriesAssociation
{
    public int IdAssociation { get; set; }

    public int IdArticolo { get; set; }

    public int IdRecursiveCategory { get; set; }

    public bool Main { get; set; }
}
