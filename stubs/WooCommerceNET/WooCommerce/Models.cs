// Stands in for the WooCommerceNET v3 shop models the connector reads and writes (JSON names as the members).
namespace WooCommerceNET.WooCommerce.v3;

/// <summary>
/// This stub's Product holds only these members, whereas the WooCommerceNET Product also carries
/// many more shop fields, such as permalink and price; answers from the shop are read into these
/// classes, which drop any field that is not listed.
/// </summary>
public class Product
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? slug { get; set; }
    public string? sku { get; set; }
    public string? description { get; set; }
    public string? short_description { get; set; }
    public string? status { get; set; }
    public string? type { get; set; }
    public string? tax_class { get; set; }
    public string? stock_status { get; set; }
    public string? gtin { get; set; }
    public decimal? regular_price { get; set; }
    public decimal? sale_price { get; set; }
    public decimal? weight { get; set; }
    public bool? manage_stock { get; set; }
    public int? stock_quantity { get; set; }
    public ProductDimension? dimensions { get; set; }
    public List<ProductCategoryLine>? categories { get; set; }
    public List<ProductAttributeLine>? attributes { get; set; }
    public List<ProductImage>? images { get; set; }
    public List<int>? related_ids { get; set; }
}

public class ProductDimension
{
    public string? length { get; set; }
    public string? width { get; set; }
    public string? height { get; set; }
}

public class Variation
{
    public int? id { get; set; }
    public string? description { get; set; }
    public string? sku { get; set; }
    public string? tax_class { get; set; }
    public string? stock_status { get; set; }
    public string? gtin { get; set; }
    public decimal? regular_price { get; set; }
    public decimal? sale_price { get; set; }
    public decimal? weight { get; set; }
    public bool? manage_stock { get; set; }
    public int? stock_quantity { get; set; }
    public VariationImage? image { get; set; }
    public List<VariationAttribute>? attributes { get; set; }
}

public class ProductAttribute
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? slug { get; set; }
}

public class ProductAttributeTerm
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? slug { get; set; }
    public string? description { get; set; }
}

public class ProductAttributeLine
{
    public int? id { get; set; }
    public string? name { get; set; }
    public bool? visible { get; set; }
    public bool? variation { get; set; }
    public List<string>? options { get; set; }
}

public class VariationAttribute
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? option { get; set; }
}

public class ProductCategoryLine
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? slug { get; set; }
}

public class ProductCategory
{
    public int? id { get; set; }
    public string? name { get; set; }
    public string? slug { get; set; }
    public string? description { get; set; }
    public int? parent { get; set; }
}

public class ProductImage
{
    public long? id { get; set; }
    public string? src { get; set; }
    public string? name { get; set; }
    public int? position { get; set; }
}

public class VariationImage
{
    public long? id { get; set; }
    public string? src { get; set; }
    public string? name { get; set; }
}

public class TaxClass
{
    public string? slug { get; set; }
    public string? name { get; set; }
}
