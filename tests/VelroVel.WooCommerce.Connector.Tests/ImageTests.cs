/*
 * Checks how product exports upload pictures to the shop media library and record each upload as a
 * key. WooCommerceProductImg keys are stored per product and path, and
 * WooCommerceProductVariationImg keys per article and variant levels. An export compares the shop
 * with the local image rows, so a removed row deletes its shop media and its key. A path shared by
 * two variations still gets separate media for each. The last test calls
 * InserisciModificaImmagineProdottoAsync directly to show that uploading again replaces the
 * earlier media.
 */
using VelroVel.WooCommerce.Connector.Factories;
using Xunit;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Tests;

public class ImageTests : ConnectorTest
{
    [Fact]
    public async Task DoExport_carica_copertina_immagini_base_e_immagini_delle_variazioni()
    {
        var ctx = await ContestoAsync();
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);

        var immagini = (await ProdottoAsync(1)).images;
        // The cover comes first, then the base pictures; only article 2's first variation has a
        // picture, recorded with levels 1, 3 and 0.
        Assert.Equal(new[] { "cover.png", "base.png" }, immagini.Select(x => Path.GetFileName(x.src)));
        Assert.Equal(2, Chiavi("WooCommerceProductImg").Count(x => x.LocalKey == 1));

        var variazioni = await VariazioniAsync(2);
        Assert.EndsWith("variant.png", variazioni[0].image.src);
        Assert.Null(variazioni[1].image);
        var chiave = Assert.Single(Chiavi("WooCommerceProductVariationImg"));
        Assert.Equal((2, 1, 3, 0, variazioni[0].image.id), (chiave.LocalKey, chiave.IdVariante1, chiave.IdVariante2, chiave.IdVariante3, (long?)chiave.RemoteKey));
    }

    [Fact]
    public async Task DoExport_rimuove_dal_negozio_e_dalle_chiavi_le_immagini_non_piu_locali()
    {
        var ctx = await ContestoAsync();
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        var basePrecedente = Chiavi("WooCommerceProductImg").Single(x => x.PercorsoImmagine.EndsWith("base.png"));
        var variantePrecedente = Assert.Single(Chiavi("WooCommerceProductVariationImg"));

        // With every image row gone, the exports of both articles drop their pictures; cover.png
        // stays, so the cover is not read from TabImmaginiProdotti.
        Modifica(db => db.TabImmaginiProdotti.RemoveRange(db.TabImmaginiProdotti));
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx);
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);

        // Deleting the old media a second time fails, which shows the export already removed it
        // from the shop.
        await Assert.ThrowsAsync<HttpRequestException>(() => Wc.Media.Delete(basePrecedente.RemoteKey));
        await Assert.ThrowsAsync<HttpRequestException>(() => Wc.Media.Delete(variantePrecedente.RemoteKey));
        Assert.DoesNotContain(Chiavi("WooCommerceProductImg"), x => x.PercorsoImmagine.EndsWith("base.png"));
        Assert.Empty(Chiavi("WooCommerceProductVariationImg"));
        Assert.Equal(new[] { "cover.png" }, (await ProdottoAsync(1)).images.Select(x => Path.GetFileName(x.src)));
    }

    [Fact]
    public async Task DoExport_carica_per_ogni_variazione_la_propria_immagine_anche_con_lo_stesso_percorso()
    {
        var ctx = await ContestoAsync();
        // Same path as row 2 but with levels 2 and 4, which belong to the second variation;
        // ordered by IdVariante1, the two keys' media ids match the variations' images in order.
        Modifica(db => db.TabImmaginiProdotti.Add(new() { IdImmagine = 3, IdArticolo = 2, IdVariante1 = 2, IdVariante2 = 4, PercorsoImmagine = db.TabImmaginiProdotti.Find(2).PercorsoImmagine }));
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);

        var chiavi = Chiavi("WooCommerceProductVariationImg").OrderBy(x => x.IdVariante1).ToList();
        Assert.Equal(new int?[] { 1, 2 }, chiavi.Select(x => x.IdVariante1));
        Assert.Equal(chiavi.Select(x => (long?)x.RemoteKey), (await VariazioniAsync(2)).Select(x => x.image.id));

        // The first variation's picture goes: the second keeps its own media.
        Modifica(db => db.TabImmaginiProdotti.Remove(db.TabImmaginiProdotti.Find(2)));
        await ProductFactory.DoExport(TipoOperazioneEnum.InserimentoAggiornamento, 2, Wc, ctx);
        Assert.Equal(chiavi[1].RemoteKey, Assert.Single(Chiavi("WooCommerceProductVariationImg")).RemoteKey);
        // Removes the media this test left in the shop.
        await Wc.Media.Delete(chiavi[1].RemoteKey);
    }

    [Fact]
    public async Task InserisciModificaImmagineProdottoAsync_carica_e_sostituisce_l_immagine_della_variazione()
    {
        var prodotto = await Wc.Product.Add(new() { name = "Felpa" });
        var variazione = await Wc.Product.Variations.Add(new() { sku = "8000000000033" }, prodotto.id.Value);
        var variationSet = new ProductFactory.VariationSet { variation = variazione, idVariante1 = 1, idVariante2 = 3, barcode = "8000000000033" };
        string percorso = Path.Combine(AppContext.BaseDirectory, "images", "variant.png");

        // The first call uploads the file and stores a key with LocalKey 2, the VariationSet's
        // levels and the file path.
        var immagine = await ProductFactory.InserisciModificaImmagineProdottoAsync(2, variationSet, percorso, Wc);

        var chiave = Assert.Single(Chiavi("WooCommerceProductVariationImg"));
        Assert.Equal(immagine.id, chiave.RemoteKey);
        Assert.Equal((2, 1, 3, 0, percorso), (chiave.LocalKey, chiave.IdVariante1, chiave.IdVariante2, chiave.IdVariante3, chiave.PercorsoImmagine));

        var nuova = await ProductFactory.InserisciModificaImmagineProdottoAsync(2, variationSet, percorso, Wc);

        // The second call with the same path deletes the earlier media, uploads the file again and
        // keeps a single key; a file that does not exist gives null.
        await Assert.ThrowsAsync<HttpRequestException>(() => Wc.Media.Delete(chiave.RemoteKey));
        Assert.NotEqual(immagine.id, nuova.id);
        Assert.Equal(nuova.id, Assert.Single(Chiavi("WooCommerceProductVariationImg")).RemoteKey);
        Assert.Null(await ProductFactory.InserisciModificaImmagineProdottoAsync(2, variationSet, percorso + ".manca", Wc));
    }
}
