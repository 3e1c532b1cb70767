/*
 * Holds one record as a flat set of get/set properties, with no logic, validation or computed
 * members in this part of the partial class. Non-nullable value properties such as IdCliente,
 * Cliente, Fornitore and Contatto always have a value: 0 or false on a new instance. Every
 * nullable property starts as null and stays null when nothing is stored. Money and discount
 * fields mix double and decimal, so code that combines them must convert explicitly, because C#
 * has no implicit conversion between the two.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabClienti
{
    /// <summary>
    /// Non-nullable, so a newly constructed instance reads 0 here until a caller assigns the key.
    /// </summary>
    public int IdCliente { get; set; }

    public int? IdPagamento { get; set; }

    public int? IdListino { get; set; }

    public int? IdConto { get; set; }

    public string? RagioneSociale1 { get; set; }

    public string? RagioneSociale2 { get; set; }

    public string? Indirizzo { get; set; }

    public string? Cap { get; set; }

    public string? Paese { get; set; }

    public string? Provincia { get; set; }

    public string? Stato { get; set; }

    public string? PartitaIva { get; set; }

    public string? CodiceFiscale { get; set; }

    public string? Riferimento { get; set; }

    public string? Telefono { get; set; }

    public string? Telefono2 { get; set; }

    public string? Fax { get; set; }

    public string? Email { get; set; }

    public string? SitoInternet { get; set; }

    /// <summary>
    /// These three flags are independent bools, each false on a new instance. The class allows any
    /// combination of them, including all three true or none.
    /// </summary>
    public bool Cliente { get; set; }

    public bool Fornitore { get; set; }

    public bool Contatto { get; set; }

    /// <summary>
    /// Creation date and creation time are two separate DateTime? values, and nothing here merges
    /// them. A caller needing one moment takes the date part of DataCreaz and the time of day of
    /// OraCreaz. DataAgg and OraAgg follow the same pattern.
    /// </summary>
    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public DateTime? OraAgg { get; set; }

    public string? NoteCliente { get; set; }

    public int? IvaCliente { get; set; }

    public bool FlagIvaCliente { get; set; }

    public string? Locked { get; set; }

    /// <summary>
    /// ScontoCliente is a plain bool stored beside Sconto1..Sconto4, and the class does not tie the
    /// flag to whether those values are set.
    /// </summary>
    public bool ScontoCliente { get; set; }

    /// <summary>
    /// Four separate nullable discounts. Nothing here chains or sums them, so any combined discount
    /// is computed by callers.
    /// </summary>
    public double? Sconto1 { get; set; }

    public double? Sconto2 { get; set; }

    public double? Sconto3 { get; set; }

    public double? Sconto4 { get; set; }

    public string? FraseCortesia { get; set; }

    public int? IdAttivita { get; set; }

    public int? StatoCliente { get; set; }

    public int? IdAgente { get; set; }

    public string? CodiceIvaCliente { get; set; }

    public int? IdDimensioneAzienda { get; set; }

    public int? ScontoListini { get; set; }

    public int? IdPorto { get; set; }

    public int? IdVettore { get; set; }

    /// <summary>
    /// These charges are double?, while ScontoExtraConvenzione and ScontoValore further down are
    /// decimal?, so adding them together needs an explicit cast.
    /// </summary>
    public double? SpeseIncasso { get; set; }

    public double? SpeseTrasporto { get; set; }

    public double? SpeseBollo { get; set; }

    public int? IdZona { get; set; }

    public bool? IsAttivaFattEstera { get; set; }

    public bool? IsChiamato { get; set; }

    public bool? IsVisitato { get; set; }

    public bool? IsOfferta { get; set; }

    public int? IdCategoriaAttivita { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public string? NotaAvviso { get; set; }

    public string? ElencoIdDocAttivi { get; set; }

    public int? IdStatoCliente { get; set; }

    public string? ElaborazioneContattiDoppi { get; set; }

    public string? CodiceFornitoreStampaEtichette { get; set; }

    public bool? RitenutaAcconto1 { get; set; }

    public bool? RitenutaAcconto2 { get; set; }

    public bool? IsGestioneVuotiAttiva { get; set; }

    public string? Sesso { get; set; }

    public DateTime? DataNascita { get; set; }

    public string? Professione { get; set; }

    public int? IdTipoVista { get; set; }

    public int? IdContoCosto { get; set; }

    public bool? BloccaInvioNewsLetter { get; set; }

    public bool? PersonaFisica { get; set; }

    /// <summary>
    /// CodiceCliente is text while CodiceClienteContabilita below is int?, so the two cannot be
    /// compared without converting one of them.
    /// </summary>
    public string? CodiceCliente { get; set; }

    public int? CodiceClienteContabilita { get; set; }

    public bool? IsBloccaExportContabilita { get; set; }

    public int? IdLingua { get; set; }

    public string? NoteVettore { get; set; }

    public bool? IsAccorpaSconti { get; set; }

    public bool? IsVisibilePcassa { get; set; }

    public string? Passaporto { get; set; }

    public string? CartaCreditoNumero { get; set; }

    /// <summary>
    /// Kept as string?, not a number, so any range or expiry check must parse it first and handle
    /// text that does not parse.
    /// </summary>
    public string? CartaCreditoAnnoScad { get; set; }

    public int? IdClienteSegnalatoDa { get; set; }

    public DateTime? DataElaborazioneSegnalatoDa { get; set; }

    public string? MailCommerciale { get; set; }

    public string? MailAmministrazione { get; set; }

    public string? Valuta { get; set; }

    public int? IdClienteRiferimento { get; set; }

    public int? IdProvenienza { get; set; }

    public int? IdCdc { get; set; }

    public string? SourceId { get; set; }

    public string? SourceName { get; set; }

    public string? SourceUri { get; set; }

    public string? NatoA { get; set; }

    public string? NatoProv { get; set; }

    public string? DocumIdentita { get; set; }

    public string? Patente { get; set; }

    public DateTime? DataEmissDocRic { get; set; }

    public int? ImageThumbnailId { get; set; }

    public int? ImageId { get; set; }

    /// <summary>
    /// Non-nullable bool here, false on a new instance, whereas TabDestinazioni declares its own
    /// WebSyncEnabled as bool?, so copying between them needs a null rule.
    /// </summary>
    public bool WebSyncEnabled { get; set; }

    public string? WebUsername { get; set; }

    public string? WebProfileUrl { get; set; }

    public string? WebContactCode { get; set; }

    public bool? ConsensoEmail { get; set; }

    public bool? ConsensoSms { get; set; }

    public string? HotelStanza { get; set; }

    public string? HotelIdOccupazione { get; set; }

    public string? HotelCodiceCliente { get; set; }

    public string? Informazione1 { get; set; }

    public string? Informazione2 { get; set; }

    public string? Informazione3 { get; set; }

    public bool? FornitoreBuoni { get; set; }

    public double? ScontoBuoni { get; set; }

    public double? ScontoScorporoIva { get; set; }

    public string? HotelCodiceTrattamento { get; set; }

    public string? CodiceUnivocoUfficio { get; set; }

    public double? ImportoMinimoOf { get; set; }

    /// <summary>
    /// These limits are split by type: counts are int? and maximum amounts are double?. Null means
    /// nothing is stored, which is distinct from 0.
    /// </summary>
    public int? FidoControlloMassimale { get; set; }

    public int? FidoNrColazioni { get; set; }

    public int? FidoNrPranzi { get; set; }

    public int? FidoNrCene { get; set; }

    public double? FidoMaxImportoColazioni { get; set; }

    public double? FidoMaxImportoPranzi { get; set; }

    public double? FidoMaxImportoCene { get; set; }

    public int? PanTipoDocVendPred { get; set; }

    public int? PanGiroPertinenza { get; set; }

    public int? PanGruppoProd { get; set; }

    public int? PanRespConsegna { get; set; }

    public string? Coordinata { get; set; }

    public bool? IsConcorreEsposizioneContoVendita { get; set; }

    public string? Civico { get; set; }

    public string? Interno { get; set; }

    public string? Piano { get; set; }

    public string? Scala { get; set; }

    /// <summary>
    /// Unlike the earlier discount and charge fields, which are double?, this one is decimal?.
    /// </summary>
    public decimal? ScontoExtraConvenzione { get; set; }

    public DateTime? DataUltimoAcquisto { get; set; }

    public int? IdDestinazioneFatturazione { get; set; }

    /// <summary>
    /// Non-nullable bool, while RaggruppaFatturazioneDdtperDdt below is bool?, so the two need
    /// different null handling.
    /// </summary>
    public bool RaggruppaFatturazioneDdtperDestinazione { get; set; }

    public bool? IsPrioritaPrezziNettoIva { get; set; }

    public int? SpedizioneFattura { get; set; }

    public bool? RaggruppaFatturazioneDdtperDdt { get; set; }

    public string? TipiDocPreferiti { get; set; }

    public decimal? PesoMinimoOrdine { get; set; }

    public bool? IsAutoConsumo { get; set; }

    /// <summary>
    /// Hasfido and Valutafido keep this casing as declared, so any mapping by property name must
    /// match it exactly.
    /// </summary>
    public bool? Hasfido { get; set; }

    public double? ValoreFido { get; set; }

    public string? Valutafido { get; set; }

    public bool? FidoIsOspite { get; set; }

    public bool? FidoIsAutoContoSeparato { get; set; }

    public bool? FidoIsUsaConvAzienda { get; set; }

    public int? FidoAutoDocAziendaTipo { get; set; }

    public int? FidoAutoDocAziendaPag { get; set; }

    public int? FidoAutoDocDipTipo { get; set; }

    public int? FidoAutoDocDipPag { get; set; }

    public string? EmailPec { get; set; }

    public string? CodiceIdentificativo { get; set; }

    public bool? IsPubblicaAmministrazione { get; set; }

    public decimal? PercRicaricoPrepagataConvenzione { get; set; }

    /// <summary>
    /// long?, wider than the int keys elsewhere in the class. Assigning it to an int needs an
    /// explicit cast that can overflow.
    /// </summary>
    public long? IdCloud { get; set; }

    public bool? ConsensoNotifiche { get; set; }

    public bool? ConsensoTrattamentoDati { get; set; }

    /// <summary>
    /// Each consent has a start and an end DateTime? stored apart from its bool?. The class neither
    /// derives the bool from the dates nor checks that start precedes end.
    /// </summary>
    public DateTime? ConsensoTrattamentoDatiDataInizio { get; set; }

    public DateTime? ConsensoNotificheDataInizio { get; set; }

    public DateTime? ConsensoSmsDataInizio { get; set; }

    public DateTime? ConsensoEmailDataInizio { get; set; }

    public DateTime? ConsensoTrattamentoDatiDataFine { get; set; }

    public DateTime? ConsensoNotificheDataFine { get; set; }

    public DateTime? ConsensoSmsDataFine { get; set; }

    public DateTime? ConsensoEmailDataFine { get; set; }

    public string? CodiceJustEat { get; set; }

    public int? TipoOrigine { get; set; }

    /// <summary>
    /// Declared as int? despite the Is prefix, so callers test numeric values, not true/false.
    /// </summary>
    public int? IsSplitPayment { get; set; }

    public decimal? ScontoValore { get; set; }

    public bool? IsFuoriZona { get; set; }

    public decimal? DistanzaKm { get; set; }

    public bool? IsPermessoCreditoCliente { get; set; }

    public string? CodiceLotteriaScontrini { get; set; }

    public int? NrGgConsegnaMerce { get; set; }

    public string? NoteIndirizzo { get; set; }

    public string? NoteDocumenti { get; set; }

    public string? Cig { get; set; }

    public string? Cup { get; set; }

    public string? EndPointId { get; set; }

    public string? RifNrDocumento { get; set; }

    /// <summary>
    /// Stored as text, not DateTime?, so any date logic must parse it and cope with strings that do
    /// not parse.
    /// </summary>
    public string? RifDataDocumento { get; set; }
}
