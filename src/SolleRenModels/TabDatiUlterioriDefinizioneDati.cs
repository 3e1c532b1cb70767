/*
 * Describes one definition as nullable properties: table type, group, order, caption, field and
 * display kinds, maximum length and parent. The class carries no validation.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabDatiUlterioriDefinizioneDati
{
    public int Id { get; set; }

    public int? IdTipoTabella { get; set; }

    public int? IdGruppo { get; set; }

    public int? Ordine { get; set; }

    public string? DescrizioneCampo { get; set; }

    public int? TipoCampo { get; set; }

    public int? TipoRappresentazione { get; set; }

    /// <summary>
    /// Only stored. Nothing in the class checks any value's length against it.
    /// </summary>
    public int? LunghezzaMax { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public int? DescriptionId { get; set; }

    public int? ParentId { get; set; }

    public bool? IsFocused { get; set; }

    public long? IdCloud { get; set; }
}
