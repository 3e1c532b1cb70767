/*
 * Holds one line keyed by IdOrdine and IdRiga, both non-nullable ints that read 0 until assigned.
 * Price, discount and tax fields are double?, while cost, margin and quantity fields are decimal?.
 * Nothing here computes totals, so stored totals such as Imponibile or CostoTotaleImporto change
 * only when a caller sets them.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabDettaglioOrdiniCliente
{
    public int IdOrdine { get; set; }

    public int IdRiga { get; set; }

    public string? Barcode { get; set; }

    public int? IdArticolo { get; set; }

    public string? DescrizioneArticolo { get; set; }

    public string? Um { get; set; }

    public double? PrezzoNettoIva { get; set; }

    public double? Prezzo { get; set; }

    public double? AliquotaIva { get; set; }

    public double? Sconto1 { get; set; }

    public double? Sconto2 { get; set; }

    public double? Sconto3 { get; set; }

    public double? Sconto4 { get; set; }

    public double? PrezzoUnitario { get; set; }

    public string? DettaglioNota { get; set; }

    public string? Evasa { get; set; }

    public double? Consegnato { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    public DateTime? DataArrivo { get; set; }

    /// <summary>
    /// Riga is an int? separate from the non-nullable IdRiga, and the class does not keep them
    /// equal.
    /// </summary>
    public int? Riga { get; set; }

    public string? CodiceIva { get; set; }

    public string? Um2 { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public string? Annotazioni { get; set; }

    public int? IdMultiRow { get; set; }

    /// <summary>
    /// These totals are stored values. If PrezzoUnitario or Quantita change, the totals are not
    /// recalculated here.
    /// </summary>
    public double? TotaleNettoSconto { get; set; }

    public double? Imponibile { get; set; }

    public double? Iva { get; set; }

    public double? Volume { get; set; }

    public double? Peso { get; set; }

    public decimal? CostoImponibile { get; set; }

    public decimal? CostoImporto { get; set; }

    public string? CostoCodiceIva { get; set; }

    public decimal? CostoSconto1 { get; set; }

    public decimal? CostoSconto2 { get; set; }

    public decimal? CostoSconto3 { get; set; }

    public decimal? CostoSconto4 { get; set; }

    public decimal? CostoTotaleImponibile { get; set; }

    public decimal? CostoTotaleIva { get; set; }

    public decimal? CostoTotaleImporto { get; set; }

    public decimal? MarginalitaEuro { get; set; }

    public decimal? MarginalitaPercen { get; set; }

    public bool IsRigaDescrittiva { get; set; }

    public bool IsRigaDaApp { get; set; }

    /// <summary>
    /// A nullable int pointing at another line's id. Null is allowed, and no check ensures that the
    /// referenced line exists.
    /// </summary>
    public int? IdRigaPadre { get; set; }

    public long? AssociationId { get; set; }

    public long? IdCloud { get; set; }

    /// <summary>
    /// decimal?, whereas Consegnato above is double?, so comparing the two needs an explicit
    /// conversion.
    /// </summary>
    public decimal? Quantita { get; set; }

    public decimal? Quantita2 { get; set; }
}
