/*
 * Runs the whole alignment twice through Program.Allinea and checks that the second run updates
 * instead of duplicating. It expects two product keys and two variation keys. Product 1 ends with
 * the same price, tax class, stock, related link and images that the single exports produce.
 */
using Xunit;

namespace VelroVel.WooCommerce.Connector.Tests;

public class StartTests : ConnectorTest
{
    [Fact]
    public async Task Allinea_allinea_il_negozio_e_una_seconda_esecuzione_aggiorna()
    {
        await Program.Allinea(Services, Configuration);
        await Program.Allinea(Services, Configuration);

        Assert.Equal(new[] { 1, 2 }, Chiavi("WooCommerceProduct").Select(x => x.LocalKey).Order());
        Assert.Equal(2, Chiavi("WooCommerceVariante").Count);
        var prodotto = await ProdottoAsync(1);
        Assert.Equal((122m, "Reduced rate", 13), (prodotto.regular_price, prodotto.tax_class, prodotto.stock_quantity));
        Assert.Equal(new[] { RemoteKeyProdotto(2) }, prodotto.related_ids);
        Assert.Equal(2, prodotto.images.Count);
        Assert.Equal(new int?[] { 6, 3 }, (await VariazioniAsync(2)).Select(x => x.stock_quantity));
        Assert.Equal(4, (await Wc.Attribute.GetAll()).Count);
    }
}
