/*
 * Checks the stock export that runs after a product export. GiacenzaFactory.DoExport takes an
 * article and one barcode. It writes that barcode's quantity onto the matching shop variation and
 * the article's total onto the parent product, and sets the stock status from the total. Each test
 * first exports article 1 through EsportaAsync, then changes the Configuration.Giacenza flags or
 * the TabGiacenze rows before the stock export reads them.
 */
using Xunit;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Tests;

public class GiacenzaTests : ConnectorTest
{
    /// <summary>
    /// Exporting article 1 also exports its related article 2, so both products and article 2's
    /// variations are in the shop before any stock is written; every stock export reuses the
    /// returned context.
    /// </summary>
    private async Task<WooCommerceContext> EsportaAsync()
    {
        var ctx = await ContestoAsync();
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        return ctx;
    }

    [Fact]
    public async Task DoExport_scrive_il_totale_sul_prodotto_e_la_quota_sulla_variazione()
    {
        var ctx = await EsportaAsync();

        // One stock export per barcode of article 2. The product total 9 is the sum of the
        // variation quantities 6 and 3, and a barcode that matches nothing returns null.
        foreach (var barcode in new[] { "8000000000026", "8000000000033", "8000000000040" })
            await GiacenzaFactory.DoExport(TipoOperazioneEnum.Giacenza, 2, Wc, ctx, barcode);

        var prodotto = await ProdottoAsync(2);
        Assert.Equal((9, "instock"), (prodotto.stock_quantity, prodotto.stock_status));
        Assert.Equal(new int?[] { 6, 3 }, (await VariazioniAsync(2)).Select(x => x.stock_quantity));
        Assert.Null(await GiacenzaFactory.DoExport(TipoOperazioneEnum.Giacenza, 2, Wc, ctx, "0000"));
    }

    [Theory]
    [InlineData(false, false, false, false, "1,2", 13)]
    [InlineData(true, false, false, false, "1,2", 9)]
    [InlineData(false, true, false, false, "1,2", 12)]
    [InlineData(false, false, true, false, "1,2", 14)]
    [InlineData(false, false, false, true, "1,2", 11)]
    [InlineData(false, false, false, false, "", 113)]
    public async Task GetGiacenza_applica_la_formula_e_il_filtro_dei_magazzini(bool disponibileMenoOrdinato, bool giacenzaMenoOrdinato, bool giacenzaMenoImpegnato, bool disponibileMenoImpegnato, string magazzini, int attesa)
    {
        var ctx = await EsportaAsync();
        Configuration.Giacenza.IsDisponibileMenoOrdinato = disponibileMenoOrdinato;
        Configuration.Giacenza.IsGiacenzaMenoOrdinato = giacenzaMenoOrdinato;
        Configuration.Giacenza.IsGiacenzaMenoImpegnato = giacenzaMenoImpegnato;
        Configuration.Giacenza.IsDisponibileMenoImpegnato = disponibileMenoImpegnato;
        Configuration.Giacenza.IdMagazziniSeparatiDaVirgola = magazzini;
        // The added row is in warehouse 3, outside the list "1,2", so only the last case with an
        // empty list counts it: 13 plus its 100 gives 113.
        Modifica(db => db.TabGiacenze.Add(new() { IdGiacenza = 8, IdMagazzino = 3, Barcode = "8000000000019", IdArticolo = 1, Disponibile = 100, Giacenza = 100 }));

        await GiacenzaFactory.DoExport(TipoOperazioneEnum.Giacenza, 1, Wc, ctx, "8000000000019");

        Assert.Equal(attesa, (await ProdottoAsync(1)).stock_quantity);
    }

    [Fact]
    public async Task DoExport_tronca_le_quantita_e_segna_esaurito_fino_a_zero()
    {
        var ctx = await EsportaAsync();
        // 0.7 is truncated rather than rounded up, so with the other row at 0 the total is 0 and
        // the product is marked outofstock.
        Modifica(db => db.TabGiacenze.Find(1).Disponibile = 0.7m);
        Modifica(db => db.TabGiacenze.Find(2).Disponibile = 0);

        await GiacenzaFactory.DoExport(TipoOperazioneEnum.Giacenza, 1, Wc, ctx, "8000000000019");

        var prodotto = await ProdottoAsync(1);
        Assert.Equal((0, "outofstock"), (prodotto.stock_quantity, prodotto.stock_status));
    }
}
