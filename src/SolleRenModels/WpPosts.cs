namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class WpPosts
{
    public int Id { get; set; }

    /// <summary>
    /// May be null, so readers must allow for a row without a type.
    /// </summary>
    public string? PostType { get; set; }
}
