/*
 * Holds one value using the same typed nullable slots as TabDatiUlterioriDati, plus IsPredefinito
 * and ParentId. No behaviour is attached.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabDatiUlterioriDatiPredefiniti
{
    public int Id { get; set; }

    public int? IdDefinizioneDatoUlteriore { get; set; }

    public string? ValoreText { get; set; }

    public string? ValoreMemo { get; set; }

    public bool? ValoreBoolean { get; set; }

    public DateTime? ValoreDate { get; set; }

    public int? ValoreLong { get; set; }

    public double? ValoreFloat { get; set; }

    /// <summary>
    /// bool?, so null is a third state distinct from false, and nothing here keeps only one record
    /// marked true.
    /// </summary>
    public bool? IsPredefinito { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public int? DescriptionId { get; set; }

    public int? ParentId { get; set; }

    public long? IdCloud { get; set; }
}
