/*
 * Checks that a new WooCommerceContext reads the active variant level count, the level names and
 * the current warehouse from tabimpostazioni when it is constructed.
 */
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace VelroVel.WooCommerce.Connector.Tests;

public class SettingsTests : ConnectorTest
{
    [Fact]
    public void Il_costruttore_legge_le_impostazioni_da_tabimpostazioni()
    {
        var ctx = new WooCommerceContext();

        Assert.Equal(2, ctx.Varianti_LivelliAttivi);
        Assert.Equal(("Colore", "Taglia"), (ctx.Varianti_NomeLivello1, ctx.Varianti_NomeLivello2));
        Assert.Equal(1, ctx.IdMagazzinoCorrente);
        // A missing row gives "" for text and -1 for numbers.
        Assert.Equal("", ctx.Varianti_NomeLivello3);
        using (var db = new DueDbContext())
            db.Database.ExecuteSqlRaw("DELETE FROM tabimpostazioni WHERE descrizione = {0}", "IdMagazzinoCorrente");
        // A new context is built after the delete, since the settings are read by the constructor.
        Assert.Equal(-1, new WooCommerceContext().IdMagazzinoCorrente);
    }
}
