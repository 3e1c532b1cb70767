/*
 * Plain mutable data class of auto-properties with no behaviour. IdArticolo and the three
 * IdVariante values are non-nullable ints that default to 0, and every other property except
 * BarCode may be null.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public class TabBarcode
{
    /// <summary>
    /// BarCode is declared non-nullable but initialised with null!, so a new instance still holds
    /// null here until a value is assigned.
    /// </summary>
    public string BarCode { get; set; } = null!;

    public int? BarCodeId { get; set; }

    public int IdArticolo { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public DateTime? OraAgg { get; set; }

    public string? Locked { get; set; }

    public string? FlagStato { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public int IdVariante1 { get; set; }

    public int IdVariante2 { get; set; }

    public int IdVariante3 { get; set; }

    public bool? IsBarcodeScatola { get; set; }

    public string? BarcodeConversione { get; set; }

    public double? QtaConversione { get; set; }

    public bool? NonVisibile { get; set; }

    public DateTime? DataScadenza { get; set; }

    public bool? Annullato { get; set; }

    public bool? IsNumSeriale { get; set; }

    public int? IdLotto { get; set; }

    public string? CodiceLotto { get; set; }

    public double? Giacenza { get; set; }

    public double? Disponibile { get; set; }

    public int? IdAppoggioCalcoloBc { get; set; }

    /// <summary>
    /// A long, like IdCloud in TabArticoli, so it accepts values beyond the int range.
    /// </summary>
    public long? IdCloud { get; set; }

    public string? Umconversione { get; set; }
}
