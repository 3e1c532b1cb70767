/*
 * Holds one record as a flat, mutable data class of auto-properties with no logic. Four strings
 * are declared non-nullable, the bool flags without ? default to false, and the rest are nullable.
 * Nothing here checks consistency between flags or between IdMagazzinoPartenza and
 * IdMagazzinoDestinazione, so any combination can be stored.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public class TabCausali
{
    public int IdCausale { get; set; }

    /// <summary>
    /// Causale, CausaleMovimentoSecondario, TipoCausale and TipoMovimento are initialised with
    /// null!. A new instance therefore holds null in all four despite their non-nullable type,
    /// until each is assigned.
    /// </summary>
    public string Causale { get; set; } = null!;

    public string CausaleMovimentoSecondario { get; set; } = null!;

    public string TipoCausale { get; set; } = null!;

    public string TipoMovimento { get; set; } = null!;

    public string? Memo { get; set; }

    public bool Gestionale { get; set; }

    public bool Ddt { get; set; }

    public bool Fatture { get; set; }

    public bool RiferimentoDdt { get; set; }

    public bool Magazzino { get; set; }

    public bool Cliente { get; set; }

    public bool FlagVendita { get; set; }

    public bool CausaleDiSistema { get; set; }

    /// <summary>
    /// The Stat... values are short?, so they range from -32,768 to 32,767, and assigning an int
    /// needs an explicit cast.
    /// </summary>
    public short? StatFatturato { get; set; }

    public short? StatVendutoCassa { get; set; }

    public short? StatAcquistato { get; set; }

    public bool? MovimentaDistinta { get; set; }

    public bool? IsMagDestinazionePrincipale { get; set; }

    public bool? AggiornaCosti { get; set; }

    public int? IdMagazzinoPartenza { get; set; }

    public int? IdMagazzinoDestinazione { get; set; }

    public DateTime? DataAgg { get; set; }

    public bool? Preventivo { get; set; }

    public bool? CausalePrincipale { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public bool? IsPredefinita { get; set; }

    public string? GestioneVuoti { get; set; }

    public bool? AggiornaPrezziAcquisto { get; set; }

    public bool? Nascosta { get; set; }

    public string? CausaleEsterna { get; set; }

    public string? CausaleEsternaTrasporto { get; set; }

    public bool? IsMovimentaCodiceSn { get; set; }

    public bool? Oc { get; set; }

    public string? TipoDocumentoPa { get; set; }

    public bool? ConcorrePma { get; set; }

    public bool CausaleDiContoVendita { get; set; }

    public int? DescriptionId { get; set; }

    public bool? IsCausaleDaValidare { get; set; }

    public string? ReportPredefinito { get; set; }

    public int? TipoTrasformazione { get; set; }

    public bool? IsConcorreAfido { get; set; }

    /// <summary>
    /// IdCloud is a long, so values above 2,147,483,647 fit, unlike the int identifiers above.
    /// </summary>
    public long? IdCloud { get; set; }

    public int? TipoArticoliMovimentatiPerCassa { get; set; }

    public string? CausaleRettificaValidazione { get; set; }

    public bool? IsOrdineFornitore { get; set; }

    public bool? CausaleDiContoDeposito { get; set; }

    public bool? FatturaAcquisto { get; set; }

    public string? GruppiUtentiAbilitatiBo { get; set; }

    public bool? IsVisibileDueRedistrPickDoc { get; set; }

    public bool? IsVisibileAppEvasOc { get; set; }

    public bool? IsVisibileAppEvasOf { get; set; }

    public bool? IsVisibileAppCreaDoc { get; set; }
}
