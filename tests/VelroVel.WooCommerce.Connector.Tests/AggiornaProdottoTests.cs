/*
 * Tests ProductFactory.AggiornaProdotto against the in-process shop. Each test edits the sample
 * Due database through Modifica, builds a context, runs the update for one article and reads the
 * outcome back through the WooCommerceNET client or the association keys. The cases are: a
 * publishable article with no key is added; a linked article is left alone by
 * InserimentoAggiornamento but rebuilt with its variation by Aggiornamento; an image file in the
 * configured folder becomes the product's only image; unpublishable, undescribed and unknown
 * articles give null.
 */
using Microsoft.EntityFrameworkCore;
using Xunit;
using static VelroVel.WooCommerce.Connector.Framework.FwkEnumeratori;

namespace VelroVel.WooCommerce.Connector.Tests;

public class AggiornaProdottoTests : ConnectorTest
{
    /// <summary>
    /// Passes null as the last argument, where only the image test passes Wc.
    /// </summary>
    private Task<int?> AggiornaProdottoAsync(int idArticolo, TipoOperazioneEnum tipoOperazione, WooCommerceContext ctx) =>
        ProductFactory.AggiornaProdotto(idArticolo, tipoOperazione, ctx, Wc, CategoryFactory, GiacenzaFactory, null);

    [Fact]
    public async Task AggiornaProdotto_aggiunge_un_articolo_pubblicabile_senza_chiave()
    {
        var ctx = await ContestoAsync();
        Modifica(db => db.TabArticoli.Find(1).PrezzoVenditaPredefinito = 99.5);

        int? id = await AggiornaProdottoAsync(1, TipoOperazioneEnum.InserimentoAggiornamento, ctx);

        var prodotto = await Wc.Product.Get(id.Value);
        // The slug matches what the shop makes from the name when none is sent: it lowercases the
        // name and turns runs of other characters into '-', so 'Maglietta basic' becomes
        // 'maglietta-basic'.
        Assert.Equal(("Maglietta basic", "MAG-001", 99.5m, "maglietta-basic"), (prodotto.name, prodotto.sku, prodotto.regular_price, prodotto.slug));
        Assert.Equal(new[] { ("Produttore", "Acme"), ("Materiale", "Cotone") }, prodotto.attributes.Select(x => (x.name, x.options.Single())));
    }

    [Fact]
    public async Task AggiornaProdotto_aggiorna_il_prodotto_collegato_e_aggiunge_le_variazioni()
    {
        var esistente = await Wc.Product.Add(new() { name = "Vecchio" });
        Modifica(db =>
        {
            var articolo = db.TabArticoli.Find(2);
            articolo.WebRiferimento = "8000000000033";
            articolo.PrezzoVenditaPredefinito = 61;
            foreach (var barcode in db.TabBarcode.Where(x => x.IdArticolo == 2 && x.IdVariante1 > 0))
                barcode.IdVariante3 = 1;
            // Gives article 2 the value Pile for additional-data definition 1, which the attribute
            // export names Materiale, so that attribute's option changes below.
            db.TabDatiUlterioriDati.Add(new() { Id = 2, IdRiferimento = 2, IdTipoTabella = 1, IdDefinizioneDatoUlteriore = 1, ValoreText = "Pile" });
            // Links article 2 to the product created above, so the update goes to that remote id.
            db.AssociationKey.Add(new() { Entity = "WooCommerceProduct", LocalKey = 2, RemoteKey = esistente.id.Value });
            db.Database.ExecuteSqlRaw("INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ({0}, {1})", "ConfigWooCommerceUpdateStock", "Prodotti");
        });
        var ctx = await ContestoAsync();

        // A linked article is rebuilt only by the update operations.
        Assert.Null(await AggiornaProdottoAsync(2, TipoOperazioneEnum.InserimentoAggiornamento, ctx));
        // The name is still the one set at creation, so nothing was written to the linked product.
        Assert.Equal("Vecchio", (await Wc.Product.Get(esistente.id.Value)).name);

        Assert.Equal(esistente.id, await AggiornaProdottoAsync(2, TipoOperazioneEnum.Aggiornamento, ctx));

        var prodotto = await Wc.Product.Get(esistente.id.Value);
        Assert.Equal(("Felpa", 61m, "8000000000033"), (prodotto.name, prodotto.regular_price, prodotto.gtin));
        Assert.Equal(new[] { ("Produttore", "Acme"), ("Materiale", "Pile") }, prodotto.attributes.Select(x => (x.name, x.options.Single())));
        var variazione = Assert.Single(await Wc.Product.Variations.GetAll(esistente.id.Value));
        Assert.Equal(("8000000000040", 61m, 3), (variazione.gtin, variazione.sale_price, variazione.stock_quantity));
        // The variation's attribute carries only an id, which is resolved to its name through the
        // context's attribute cache.
        Assert.Equal(("Colore", "Blu"), (ctx.ProductAttributesCache.Single(x => x.id == variazione.attributes.Single().id).name, variazione.attributes.Single().option));
    }

    [Fact]
    public async Task AggiornaProdotto_carica_sul_prodotto_l_immagine_che_nessuna_variazione_prende()
    {
        string cartella = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(cartella, "1"));
        // ConfigDueImgServerPath points at the temporary folder, and the file sits in its
        // subfolder 1 under the attachment name set on image row 1.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "images", "base.png"), Path.Combine(cartella, "1", "base.png"));
        Modifica(db =>
        {
            db.TabImmaginiProdotti.Find(1).AttachName = "base.png";
            db.Database.ExecuteSqlRaw("INSERT INTO tabimpostazioni (descrizione, Valore) VALUES ({0}, {1})", "ConfigDueImgServerPath", cartella);
        });
        var ctx = await ContestoAsync();

        int? id = await ProductFactory.AggiornaProdotto(1, TipoOperazioneEnum.InserimentoAggiornamento, ctx, Wc, CategoryFactory, GiacenzaFactory, Wc);

        // The id in the single image association key is the id of the product's only image, so the
        // uploaded media was attached and no second image was added.
        Assert.Equal(Assert.Single(Chiavi("WooCommerceProductImg")).RemoteKey, Assert.Single((await Wc.Product.Get(id.Value)).images).id);
    }

    [Fact]
    public async Task AggiornaProdotto_salta_gli_articoli_non_pubblicabili()
    {
        var ctx = await ContestoAsync();
        Modifica(db =>
        {
            db.TabArticoli.Find(1).Pubblicabile = false;
            var articolo = db.TabArticoli.Find(2);
            (articolo.DescrizioneWeb, articolo.ShortDescriptionWeb) = (null, null);
        });

        Assert.Null(await AggiornaProdottoAsync(1, TipoOperazioneEnum.InserimentoAggiornamento, ctx));
        Assert.Null(await AggiornaProdottoAsync(2, TipoOperazioneEnum.InserimentoAggiornamento, ctx));
        Assert.Null(await AggiornaProdottoAsync(99, TipoOperazioneEnum.InserimentoAggiornamento, ctx));

        // The shop counts products, variations and media from 1 on one counter, so a 404 on id 1,
        // which surfaces as HttpRequestException, shows that none of the three calls created any
        // of them.
        await Assert.ThrowsAsync<HttpRequestException>(() => Wc.Product.Get(1));
    }
}
