using System.Text.RegularExpressions;

namespace VelroVel.WooCommerce.Connector.Framework;

public static class MTUtility
{
    /// <summary>
    /// Lower case, with every run of characters other than letters and digits turned into one '-'.
    /// </summary>
    public static string SlugGenerator(string testo, WooCommerceContext wooCommerceContext)
    {
        return Regex.Replace(testo.ToLower(), @"[^\p{L}\p{Nd}]+", "-");
    }
}
