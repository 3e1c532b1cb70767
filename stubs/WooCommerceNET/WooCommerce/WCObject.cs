// Stands in for WooCommerceNET.WooCommerce.v3.WCObject: the WooCommerce v3 endpoints the connector calls.
using WooCommerce.NET.WordPress.v2;
using WooCommerceNET.Base;

namespace WooCommerceNET.WooCommerce.v3;

public class WCObject : WPObject
{
    public WCObject(RestAPI api) : base(api)
    {
        Product = new ProductEndpoint(api);
        Attribute = new AttributeEndpoint(api);
        Category = new WCItem<ProductCategory>(api, "products/categories");
        TaxClass = new WCItem<TaxClass>(api, "taxes/classes");
        ProductImage = new ProductImageEndpoint(Product);
    }

    public ProductEndpoint Product { get; }
    public AttributeEndpoint Attribute { get; }
    public WCItem<ProductCategory> Category { get; }
    public WCItem<TaxClass> TaxClass { get; }
    public ProductImageEndpoint ProductImage { get; }
}

public class ProductEndpoint : WCItem<Product>
{
    public ProductEndpoint(RestAPI api) : base(api, "products")
    {
        Variations = new VariationEndpoint(api);
    }

    public VariationEndpoint Variations { get; }
}

public class VariationEndpoint : WCSubItem<Variation>
{
    public VariationEndpoint(RestAPI api) : base(api, "products/{0}/variations") { }

    // Sets the variation's image; answers the updated variation.
    public Task<Variation> Update(ProductImage image, int productId, int variationId) =>
        Update(variationId, new Variation { image = new VariationImage { id = image.id, src = image.src, name = image.name } }, productId);
}

public class AttributeEndpoint : WCItem<ProductAttribute>
{
    public AttributeEndpoint(RestAPI api) : base(api, "products/attributes")
    {
        Terms = new WCSubItem<ProductAttributeTerm>(api, "products/attributes/{0}/terms");
    }

    public WCSubItem<ProductAttributeTerm> Terms { get; }
}

// Product images: an image is appended to the product's image list.
public class ProductImageEndpoint
{
    private readonly ProductEndpoint _products;

    public ProductImageEndpoint(ProductEndpoint products)
    {
        _products = products;
    }

    // Appends the image to the product's images and answers it as the shop stored it.
    public async Task<ProductImage> Add(ProductImage image, int productId)
    {
        var product = await _products.Get(productId);
        var images = product.images ?? new List<ProductImage>();
        images.Add(image);
        var updated = await _products.Update(productId, new Product { images = images });
        return updated.images![^1];
    }
}
