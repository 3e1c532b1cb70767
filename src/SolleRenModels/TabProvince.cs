/*
 * Holds one record: an int Id, code and description strings, update info and a long? IdCloud.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabProvince
{
    public int Id { get; set; }

    public string? Codice { get; set; }

    public string? Descrizione { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    /// <summary>
    /// double?, not int, so equality checks against integer codes need a conversion.
    /// </summary>
    public double? CodiceStato { get; set; }

    public long? IdCloud { get; set; }
}
