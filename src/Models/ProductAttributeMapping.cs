using VelroVel.WooCommerce.Connector.DTO;
using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET.WooCommerce.v3;

namespace VelroVel.WooCommerce.Connector.Models;

/// <summary>
/// Turns the extra-data values of an article (rows of vProductAttributeValue) into attribute lines
/// of the shop product, on the cached shop attributes exported from their definitions.
/// </summary>
public class ProductAttributeMapping
{
    public int? ProductId { get; set; }
    public WooCommerceContext wooCommerce { get; set; }
    public List<ProductAttributeValue> attributes { get; set; } = new List<ProductAttributeValue>();

    /// <summary>
    /// One line per value with a text; a value whose definition has no cached shop attribute gives
    /// no line.
    /// </summary>
    public Task<List<ProductAttributeLine>> AggiungiAttributiAProdotto(DueDbContext context)
    {
        List<ProductAttributeLine> attributi = new List<ProductAttributeLine>();
        foreach (var valore in attributes.Where(x => !string.IsNullOrWhiteSpace(x.ValoreText)))
        {
            string attributeCode = FwkEnumeratori.GetAttributeCodeFromDue(valore.IdDefinizioneDatoUlteriore.ToString());
            ProductAttribute? attribute = wooCommerce.ProductAttributesCache.FirstOrDefault(x => x.slug.ToLower().EndsWith(attributeCode.ToLower()));
            if (attribute == null)
                continue;

            attributi.Add(new ProductAttributeLine()
            {
                id = attribute.id,
                name = attribute.name,
                visible = wooCommerce.wooCommerceConfiguration.Prodotto.RendiVisibiliDatiUlteriori,
                options = new List<string>() { valore.ValoreText }
            });
        }

        return Task.FromResult(attributi);
    }
}
