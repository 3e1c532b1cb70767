/*
 * Holds one stored value with one nullable slot per kind: text, memo, boolean, date, integer and
 * floating point. No logic chooses among the slots or stops several from being filled at once.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabDatiUlterioriDati
{
    public int Id { get; set; }

    public int? IdRiferimento { get; set; }

    public int? IdTipoTabella { get; set; }

    public int? IdDefinizioneDatoUlteriore { get; set; }

    public string? ValoreText { get; set; }

    public string? ValoreMemo { get; set; }

    public bool? ValoreBoolean { get; set; }

    public DateTime? ValoreDate { get; set; }

    /// <summary>
    /// ValoreLong is int?, not long, so values outside the int range cannot be held here.
    /// </summary>
    public int? ValoreLong { get; set; }

    public double? ValoreFloat { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public int? DescriptionId { get; set; }

    public int? Description2Id { get; set; }

    public string? ImageUri { get; set; }

    public long? IdCloud { get; set; }
}
