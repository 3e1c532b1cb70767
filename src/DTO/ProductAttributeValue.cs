namespace VelroVel.WooCommerce.Connector.DTO;

/// <summary>
/// One row of the view vProductAttributeValue: an extra-data value of an article.
/// </summary>
public class ProductAttributeValue
{
    public int idProdotto { get; set; }
    public int? IdDefinizioneDatoUlteriore { get; set; }
    public string? ValoreText { get; set; }
}
