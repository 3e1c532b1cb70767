/*
 * Tests category export through ProductFactory.DoExport of article 1. The parent category is
 * stored before its child, which is linked to it, and the product lists the child and then the
 * parent. A second run updates both without adding keys, and an unpublished category is left out.
 * CategoryFactory.DoExport gives null for an unknown id and throws FwkException for Aggiornamento.
 */
using VelroVel.WooCommerce.Connector.Framework;
using Xunit;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Tests;

public class CategoryTests : ConnectorTest
{
    [Fact]
    public async Task DoExport_esporta_le_categorie_padre_prima_e_vi_collega_il_prodotto()
    {
        var ctx = await ContestoAsync();
        // xUnit makes a new class instance for each test, so this change to Configuration lasts
        // for this test only.
        Configuration.Prodotto.SincronizzaProdottiCorrelati = false;
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        var chiavi = Chiavi("WooCommerceCategory").OrderBy(x => x.LocalKey).ToList();
        Assert.Equal(new[] { 1, 2 }, chiavi.Select(x => x.LocalKey));
        var padre = await Wc.Category.Get(chiavi[0].RemoteKey);
        var figlia = await Wc.Category.Get(chiavi[1].RemoteKey);
        Assert.Equal(("Abbigliamento", 0), (padre.name, padre.parent));
        Assert.Equal(("Magliette", padre.id), (figlia.name, figlia.parent));
        Assert.Equal(new[] { figlia.id, padre.id }, (await ProdottoAsync(1)).categories.Select(x => x.id));

        // A second export updates both and adds none.
        Modifica(db => db.RecursiveCategories.Find(2).Name = "T-shirt");
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        Assert.Equal(2, Chiavi("WooCommerceCategory").Count);
        // The keys read before the rename still point at the updated category.
        Assert.Equal("T-shirt", (await Wc.Category.Get(chiavi[1].RemoteKey)).name);
    }

    [Fact]
    public async Task DoExport_salta_le_categorie_non_pubblicate()
    {
        var ctx = await ContestoAsync();
        Modifica(db => db.RecursiveCategories.Find(2).PubblicaSuEcommerce = false);

        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        var chiave = Assert.Single(Chiavi("WooCommerceCategory"));
        Assert.Equal(1, chiave.LocalKey);
        // With category 2 left out, the product is linked only to the parent.
        Assert.Equal(new int?[] { chiave.RemoteKey }, (await ProdottoAsync(1)).categories.Select(x => x.id));
        Assert.Null(await CategoryFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 99, Wc, ctx, null));
        await Assert.ThrowsAsync<FwkException>(() => CategoryFactory.DoExport(TipoOperazioneEnum.Aggiornamento, 1, Wc, ctx, null));
    }
}
