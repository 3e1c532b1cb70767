/*
 * Holds one record with name and code strings, a Locked string, and creation and update timestamps
 * split into separate date and time DateTime? values. It also carries the last user and a long?
 * IdCloud.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabProduttori
{
    public int IdProduttore { get; set; }

    public string? Produttore { get; set; }

    public string? CodiceProduttore { get; set; }

    public string? Locked { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public DateTime? OraAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public long? IdCloud { get; set; }
}
