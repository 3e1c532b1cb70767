/*
 * Checks ProductFactory.DoExport with the InserimentoAggiornamento operation. The export reads an
 * article with its barcodes, prices, discounts, extra data and variants. It creates the shop
 * product, or updates the one recorded in a WooCommerceProduct key. For variant articles it adds
 * one variation per distinct barcode, tracked by WooCommerceVariante keys. The key's Barcode is
 * the base barcode, chosen by WebRiferimento or else taken as the first barcode. Articles without
 * a base barcode, unknown articles and other operations are refused, and a related article is
 * exported first and linked on a later export.
 */
using VelroVel.WooCommerce.Connector.Framework;
using Xunit;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Tests;

public class ProductExportTests : ConnectorTest
{
    [Fact]
    public async Task DoExport_aggiunge_il_prodotto_e_poi_lo_aggiorna()
    {
        var ctx = await ContestoAsync();
        // Extra data of another table (IdTipoTabella 2) has no shop attribute: it gives no line.
        Modifica(db =>
        {
            db.TabDatiUlterioriDefinizioneDati.Add(new() { Id = 2, IdTipoTabella = 2, DescrizioneCampo = "Zona" });
            db.TabDatiUlterioriDati.Add(new() { Id = 2, IdRiferimento = 1, IdTipoTabella = 2, IdDefinizioneDatoUlteriore = 2, ValoreText = "Nord" });
        });
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        // One key per article, whose RemoteKey is the shop product id; the second export below
        // finds it and updates instead of adding.
        var key = Assert.Single(Chiavi("WooCommerceProduct"), x => x.LocalKey == 1);
        Assert.Equal("8000000000019", key.Barcode);
        var prodotto = await Wc.Product.Get(key.RemoteKey);
        Assert.Equal("Maglietta basic", prodotto.name);
        Assert.Equal("<p>Maglietta in cotone.</p><p>Lavabile a 30 gradi.</p>", prodotto.description);
        Assert.Equal("Maglietta in cotone", prodotto.short_description);
        Assert.Equal("MAG-001", prodotto.sku);
        // VAT-inclusive price 122 with discounts 10% and 5% compounded: 122 x 0.90 x 0.95.
        Assert.Equal(122m, prodotto.regular_price);
        Assert.Equal(104.31m, Math.Round(prodotto.sale_price.Value, 2));
        // The price row's VAT code (10) wins over the article's (22).
        Assert.Equal("Reduced rate", prodotto.tax_class);
        Assert.Equal("publish", prodotto.status);
        Assert.Equal(0.2m, prodotto.weight);
        // A simple article leaves the product type unset.
        Assert.Null(prodotto.type);
        Assert.Equal(new[] { ("Materiale", "Cotone"), ("Produttore", "Acme") }, prodotto.attributes.Select(x => (x.name, x.options.Single())));

        // The second export updates the same product: taxable price, private status.
        Configuration.Prodotto.CaricaPrezzoIvato = false;
        // IsOnline false turns into the private status.
        Modifica(db => db.TabArticoli.Find(1).IsOnline = false);
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        Assert.Single(Chiavi("WooCommerceProduct"), x => x.LocalKey == 1);
        prodotto = await Wc.Product.Get(key.RemoteKey);
        Assert.Equal(100m, prodotto.regular_price);
        // Taxable price 100 with the same discounts: 100 x 0.90 x 0.95 = 85.5.
        Assert.Equal(85.5m, Math.Round(prodotto.sale_price.Value, 2));
        Assert.Equal("private", prodotto.status);
    }

    [Fact]
    public async Task DoExport_rifiuta_operazioni_e_articoli_che_non_puo_esportare()
    {
        var ctx = await ContestoAsync();

        // Only InserimentoAggiornamento is accepted; an unknown article returns null.
        await Assert.ThrowsAsync<FwkException>(() => ProductFactory.DoExport(TipoOperazioneEnum.Aggiornamento, 1, Wc, ctx));
        Assert.Null(await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 99, Wc, ctx));

        // A simple article whose WebRiferimento matches none of its barcodes has no base barcode.
        Modifica(db => db.TabArticoli.Find(1).WebRiferimento = "0000");
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        // With no barcode at all the article is skipped too.
        Modifica(db => db.TabBarcode.RemoveRange(db.TabBarcode.Where(x => x.IdArticolo == 2)));
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);

        // No key at all also shows that skipping article 1 did not export its related article 2,
        // which still had its barcodes at that point.
        Assert.Empty(Chiavi("WooCommerceProduct"));
    }

    [Fact]
    public async Task DoExport_senza_WebRiferimento_prende_il_primo_barcode_come_base()
    {
        var ctx = await ContestoAsync();
        Modifica(db => db.TabArticoli.Find(1).WebRiferimento = null);

        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        // With WebRiferimento null, the first barcode becomes the base; here it is the same one
        // WebRiferimento selects in the first test.
        Assert.Equal("8000000000019", Assert.Single(Chiavi("WooCommerceProduct"), x => x.LocalKey == 1).Barcode);
    }

    [Fact]
    public async Task DoExport_di_un_articolo_a_varianti_crea_una_variazione_per_barcode()
    {
        var ctx = await ContestoAsync();
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);

        var key = Assert.Single(Chiavi("WooCommerceProduct"), x => x.LocalKey == 2);
        // The base key carries the base barcode with no variant levels, and the variations take
        // the other barcodes.
        Assert.Equal((0, 0, 0, "8000000000026"), (key.IdVariante1, key.IdVariante2, key.IdVariante3, key.Barcode));
        var prodotto = await ProdottoAsync(2);
        Assert.Equal("variable", prodotto.type);
        Assert.Equal("Standard", prodotto.tax_class);
        var linee = prodotto.attributes.Where(x => x.variation == true).ToList();
        Assert.Equal(new[] { "Colore", "Taglia" }, linee.Select(x => x.name));
        Assert.Equal(new[] { "Rosso", "Blu" }, linee[0].options);
        Assert.Equal(new[] { "S", "M" }, linee[1].options);

        var variazioni = await VariazioniAsync(2);
        Assert.Equal(new[] { "8000000000033", "8000000000040" }, variazioni.Select(x => x.sku));
        Assert.Equal(new[] { ("Colore", "Rosso"), ("Taglia", "S") }, variazioni[0].attributes.Select(x => (x.name, x.option)));
        Assert.Equal(new[] { ("Colore", "Blu"), ("Taglia", "M") }, variazioni[1].attributes.Select(x => (x.name, x.option)));
        // With no discount, the sale price equals the regular price.
        Assert.Equal(new decimal?[] { 61m, 73.2m }, variazioni.Select(x => x.regular_price));
        Assert.Equal(new decimal?[] { 61m, 73.2m }, variazioni.Select(x => x.sale_price));

        // A second export updates the variations and adds none.
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);
        Assert.Equal(2, Chiavi("WooCommerceVariante").Count);
    }

    [Fact]
    public async Task DoExport_di_un_articolo_a_varianti_deduplica_i_barcode_e_senza_base_ne_crea_una_in_memoria()
    {
        var ctx = await ContestoAsync();
        Modifica(db =>
        {
            // Removes the base barcode and adds one with the same levels 1 and 3 as 8000000000033,
            // so only two distinct combinations remain.
            db.TabBarcode.Remove(db.TabBarcode.Find("8000000000026"));
            db.TabBarcode.Add(new() { BarCode = "8000000000057", IdArticolo = 2, IdVariante1 = 1, IdVariante2 = 3 });
        });

        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);

        var key = Assert.Single(Chiavi("WooCommerceProduct"), x => x.LocalKey == 2);
        // No barcode without variant levels is left, so the base exists only in memory and its key
        // stores an empty barcode.
        Assert.Equal((0, 0, 0, ""), (key.IdVariante1, key.IdVariante2, key.IdVariante3, key.Barcode));
        Assert.Equal(2, (await VariazioniAsync(2)).Count);
    }

    [Fact]
    public async Task DoExport_esporta_prima_il_prodotto_correlato_e_poi_lo_collega()
    {
        var ctx = await ContestoAsync();
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        // Article 2 was not in the shop: it is exported, and linked on the next export.
        Assert.Null((await ProdottoAsync(1)).related_ids);
        // Article 2 already has a shop id here, from the first export.
        int idCorrelato = RemoteKeyProdotto(2);
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        Assert.Equal(new[] { idCorrelato }, (await ProdottoAsync(1)).related_ids);
    }
}
