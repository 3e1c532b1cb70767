/*
 * Represents a VAT-rate row with its code, descriptions, rate, type and accounting columns; most
 * numeric columns are nullable.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

#nullable disable
public partial class TabAliquoteIva
{
    /// <summary>
    /// Codice is the VAT code carried into TaxRateObject.CodiceIvaVelroVel.
    /// </summary>
    public string Codice { get; set; }

    public string Descrizione { get; set; }

    public string NoteAliquota { get; set; }

    public DateTime? DataAgg { get; set; }

    public string UtenteUltimoAccesso { get; set; }

    public double? IvaIndeducibile { get; set; }

    public int? IdTipoAliquota { get; set; }

    public string CodiceContabilita { get; set; }

    /// <summary>
    /// The rate is a nullable double, so callers must handle a null before doing arithmetic with
    /// it.
    /// </summary>
    public double? AliquotaIva { get; set; }

    public string Natura { get; set; }

    public long? IdCloud { get; set; }
}
