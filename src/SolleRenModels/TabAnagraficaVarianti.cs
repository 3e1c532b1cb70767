/*
 * Holds one variant value row: its Livello, a Sigla and Descrizione, group and ordering columns,
 * an image URI, and optional description and attribute-value ids.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

#nullable disable
public partial class TabAnagraficaVarianti
{
    public int Id { get; set; }

    public int? Livello { get; set; }

    public string Sigla { get; set; }

    public string Descrizione { get; set; }

    public int? IdGruppo { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public string UtenteUltimoAccesso { get; set; }

    /// <summary>
    /// Nullable, so a row may have no ordering value.
    /// </summary>
    public int? Ordinamento { get; set; }

    public string ImageUri { get; set; }

    public int? DescriptionId { get; set; }

    public int? IdAttributeValue { get; set; }

    public long? IdCloud { get; set; }
}
