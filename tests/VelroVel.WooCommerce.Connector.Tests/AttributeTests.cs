/*
 * Tests ProductAttributeFactory against the in-process shop. ContestoAsync runs DoExportAll by
 * default, so the first test checks what that export left behind and then calls DoExport directly.
 * The other tests call DoExportAll again on a context built without the export. They check that
 * manufacturers become terms without duplicates, that variant levels become attributes with their
 * terms, and that existing terms are found beyond the first page.
 */
using VelroVel.WooCommerce.Connector.Framework;
using WooCommerceNET.WooCommerce.v3;
using Xunit;

namespace VelroVel.WooCommerce.Connector.Tests;

public class AttributeTests : ConnectorTest
{
    [Fact]
    public async Task DoExportAll_esporta_i_dati_ulteriori_come_attributi()
    {
        var ctx = await ContestoAsync();

        // The export inside ContestoAsync already stored this key: additional-data definition 1
        // maps to one remote attribute.
        var key = Assert.Single(Chiavi("WooCommerceProductAttribute"));
        Assert.Equal(1, key.LocalKey);
        var attributo = await Wc.Attribute.Get(key.RemoteKey);
        Assert.Equal("Materiale", attributo.name);
        Assert.Equal(FwkEnumeratori.GetAttributeCodeFromDue("1"), attributo.slug);

        // A second export with the key updates the same attribute.
        Modifica(db => db.TabDatiUlterioriDefinizioneDati.Find(1).DescrizioneCampo = "Tessuto");
        Assert.Equal(key.RemoteKey, await ProductAttributeFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.InserimentoAggiornamento, 1, Wc, ctx, null));
        Assert.Equal("Tessuto", (await Wc.Attribute.Get(key.RemoteKey)).name);
        Assert.Single(Chiavi("WooCommerceProductAttribute"));
        Assert.Null(await ProductAttributeFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.InserimentoAggiornamento, 99, Wc, ctx, null));
        // Aggiornamento on definition 1 fails with FwkException even though its key exists.
        await Assert.ThrowsAsync<FwkException>(() => ProductAttributeFactory.DoExport(FwkEnumeratori.TipoOperazioneEnum.Aggiornamento, 1, Wc, ctx, null));
    }

    [Fact]
    public async Task DoExportAll_aggiunge_i_produttori_mancanti_senza_duplicarli()
    {
        // A term with the same name in another case already stands for the manufacturer.
        var produttore = await Wc.Attribute.Add(new ProductAttribute { name = "Produttore", slug = "pa_VelroVelManufacturer" });
        await Wc.Attribute.Terms.Add(new ProductAttributeTerm { name = "ACME", slug = "acme" }, produttore.id.Value);
        Modifica(db => db.TabProduttori.Add(new() { IdProduttore = 2, Produttore = "Zeta" }));

        var ctx = await ContestoAsync();
        // The export runs twice here: once inside ContestoAsync for ctx, then on a fresh context.
        // The checks show that the second run adds nothing, while ctx's caches hold what the first
        // run found or made.
        await ProductAttributeFactory.DoExportAll(Wc, await ContestoAsync(esportaAttributi: false));

        var attributi = await Wc.Attribute.GetAll();
        // EndsWith matches both the pa_-prefixed slug created above and a slug without the prefix,
        // so a second manufacturer attribute of either form would fail Assert.Single.
        Assert.Single(attributi, x => x.slug.EndsWith("VelroVelManufacturer"));
        var termini = await Wc.Attribute.Terms.GetAll(produttore.id, new() { { "page", "1" } });
        Assert.Equal(new[] { "ACME", "Zeta" }, termini.Select(x => x.name));
        // The new manufacturer's slug ends in its IdProduttore, 2.
        Assert.Equal("VelroVelManufacturer-2", termini[1].slug);
        Assert.Equal(new[] { "ACME", "Zeta" }, ctx.ProductAttributesTermsCacheProduttori.Select(x => x.name));
        Assert.Contains(ctx.ProductAttributesCache, x => x.id == produttore.id);
    }

    [Fact]
    public async Task DoExportAll_esporta_i_livelli_di_variante_e_i_loro_termini()
    {
        var ctx = await ContestoAsync();
        await ProductAttributeFactory.DoExportAll(Wc, await ContestoAsync(esportaAttributi: false));

        var attributi = await Wc.Attribute.GetAll();
        var colore = Assert.Single(attributi, x => x.slug == ctx.ConfigWooCommerceSuffixVariante1);
        var taglia = Assert.Single(attributi, x => x.slug == ctx.ConfigWooCommerceSuffixVariante2);
        Assert.Equal("Colore", colore.name);
        Assert.Equal("Taglia", taglia.name);
        // Only two variant levels become attributes; level 3 gets neither an attribute nor cached
        // terms.
        Assert.DoesNotContain(attributi, x => x.slug == ctx.ConfigWooCommerceSuffixVariante3);

        var terminiColore = await Wc.Attribute.Terms.GetAll(colore.id, new() { { "page", "1" } });
        Assert.Equal(new[] { "Rosso", "Blu" }, terminiColore.Select(x => x.name));
        Assert.Equal(new[] { "VelroVelVar1-1", "VelroVelVar1-2" }, terminiColore.Select(x => x.slug));
        Assert.Equal(2, (await Wc.Attribute.Terms.GetAll(taglia.id, new() { { "page", "1" } })).Count);

        Assert.Equal(new[] { "Rosso", "Blu" }, ctx.ProductAttributesTermsCache1.Select(x => x.description));
        Assert.Equal(new[] { "S", "M" }, ctx.ProductAttributesTermsCache2.Select(x => x.description));
        Assert.Empty(ctx.ProductAttributesTermsCache3);
        Assert.Contains(ctx.ProductAttributesCache, x => x.id == colore.id);
    }

    [Fact]
    public async Task DoExportAll_legge_tutte_le_pagine_dei_termini()
    {
        // 12 terms already in the shop: the second page holds the one for variant 2.
        var colore = await Wc.Attribute.Add(new ProductAttribute { name = "Colore", slug = "VelroVelVar1" });
        // The loop runs i from 10 to 20 and adds 11 terms; with Blu that makes 12, so at the
        // shop's default of 10 per page, Blu sits on page 2.
        for (int i = 10; i < 21; i++)
            await Wc.Attribute.Terms.Add(new ProductAttributeTerm { name = "Altro" + i, slug = "VelroVelVar1-" + i }, colore.id.Value);
        await Wc.Attribute.Terms.Add(new ProductAttributeTerm { name = "Blu", slug = "VelroVelVar1-2", description = "Blu" }, colore.id.Value);

        var ctx = await ContestoAsync();

        // 13 is the 12 terms added here plus Rosso from the export; Blu, which sits on page 2, was
        // not added again.
        Assert.Equal(13, (await Wc.Attribute.Terms.GetAll(colore.id, new() { { "per_page", "100" } })).Count);
        Assert.Equal(2, ctx.ProductAttributesTermsCache1.Count);
    }
}
