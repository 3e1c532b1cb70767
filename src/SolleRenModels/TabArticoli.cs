/*
 * Holds one record's values as a flat, mutable data class. Every member is an auto-implemented
 * public get/set property with no validation, computation or side effect, so whatever a caller
 * assigns is stored as is and read back unchanged. Nullable types (int?, double?, bool?,
 * DateTime?, string?) allow a value to be absent. The non-nullable ones, such as IdArticolo,
 * Attivo, GiorniScadenza and QuantitaRiservataPerNegoziFisici, always hold a value and default to
 * 0 or false until set. No property reads or updates another, so they can be assigned in any
 * order.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

/// <summary>
/// Only the implicit parameterless constructor exists, so instances are built by setting properties
/// one by one. Nothing here checks that any Id... value matches another object.
/// </summary>
public class TabArticoli
{
    /// <summary>
    /// A freshly constructed instance holds 0 here, which cannot be told apart from an explicitly
    /// assigned 0.
    /// </summary>
    public int IdArticolo { get; set; }

    public int? IdTipoArticolo { get; set; }

    public int? IdFamiglia { get; set; }

    public int? IdSottoFamiglia { get; set; }

    public int? IdCategoria { get; set; }

    public int? IdSottoCategoria { get; set; }

    public int? IdUbicazione { get; set; }

    public string? CodiceFornitore { get; set; }

    public int? IdProduttore { get; set; }

    public string? Descrizione { get; set; }

    public string? Um { get; set; }

    public string? Immagine { get; set; }

    public int? IdImmagineBase { get; set; }

    public string? SchedaTecnica { get; set; }

    /// <summary>
    /// Quantita is a double, so fractional quantities are kept but binary rounding applies: 0.1 +
    /// 0.2 yields 0.30000000000000004, not 0.3.
    /// </summary>
    public double? Quantita { get; set; }

    public bool QuantitaManuale { get; set; }

    /// <summary>
    /// DataCreaz and OraCreaz are two separate nullable DateTime values. Nothing here merges them,
    /// so each keeps its own full date and time parts, and either can be null while the other is
    /// set.
    /// </summary>
    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    /// <summary>
    /// DataAgg and OraAgg follow the same split as the creation pair above and are equally
    /// independent.
    /// </summary>
    public DateTime? DataAgg { get; set; }

    public DateTime? OraAgg { get; set; }

    public double? ScortaMinima { get; set; }

    public double? ScortaRange { get; set; }

    public string? Locked { get; set; }

    public bool AggiornaGiacenze { get; set; }

    public bool Attivo { get; set; }

    public bool Acquisto { get; set; }

    public bool Vendita { get; set; }

    public bool Movimentato { get; set; }

    public string? CodiceArticolo { get; set; }

    public bool Visibile { get; set; }

    public string? CodiceArticoloStampa { get; set; }

    public string? Variante { get; set; }

    public string? CodiceIva { get; set; }

    public string? ReiCodCertificato { get; set; }

    public DateTime? ReiDataEmissione { get; set; }

    public string? ReiNote { get; set; }

    public DateTime? SsicurDataEmissione { get; set; }

    public string? SsicurNote { get; set; }

    public DateTime? StecnicaDataEmissione { get; set; }

    public string? StecnicaNote { get; set; }

    public int? IdClienteContoTerzi { get; set; }

    public double? NumConfezioni { get; set; }

    public string? UmConfezioni { get; set; }

    public string? Um2 { get; set; }

    public double? CoeffConversione { get; set; }

    public int? IdAlternativo { get; set; }

    public double? LottoRiordino { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    /// <summary>
    /// From here on many flags are bool? rather than bool and have three states. Null is neither
    /// true nor false, so NonStampare == true treats null like false, while NonStampare != false
    /// treats it like true.
    /// </summary>
    public bool? NonStampare { get; set; }

    public double? ImponibileUltimoAcquisto { get; set; }

    public DateTime? DataUltimoAcquisto { get; set; }

    public DateTime? DataUltimoMovimento { get; set; }

    public double? ImportoUltimoAcquisto { get; set; }

    public bool? IsVuoto { get; set; }

    public int? IdArticoloVuoto { get; set; }

    public int? IdTipoVuoto { get; set; }

    public double? ImportoCauzioneCliente { get; set; }

    public double? ImportoCauzioneFornitore { get; set; }

    public string? NoteVuoto { get; set; }

    public double? CapacitaContenitore { get; set; }

    public int? TipoUmAcq { get; set; }

    public int? TipoUmVen { get; set; }

    public int? TipoUmMag { get; set; }

    public bool? StampaCauzioneRiepilogoDdt { get; set; }

    public double? CoefficienteLitriVino { get; set; }

    public int? IdConto { get; set; }

    public bool? Iscontratto { get; set; }

    public int? MesiContratto { get; set; }

    public bool? IsAcconto { get; set; }

    public bool? ScontriniNonStampare { get; set; }

    public bool? HasDistinta { get; set; }

    public int? VariantiAttive { get; set; }

    public double? ScortaMassima { get; set; }

    public int? IdOrdineStampa { get; set; }

    public bool? UsaCodiceSeriale { get; set; }

    public bool? IsOnline { get; set; }

    public bool? Pubblicabile { get; set; }

    public int? Ordinamento { get; set; }

    public string? DescrizioneWeb { get; set; }

    public string? PathPdf { get; set; }

    public double? Peso { get; set; }

    public double? Volume { get; set; }

    public bool? IsNovita { get; set; }

    public bool? IsOfferta { get; set; }

    /// <summary>
    /// Immagine through Immagine5 are five independent string slots rather than a collection. Code
    /// that walks them must name each one, and a further slot means a new property.
    /// </summary>
    public string? Immagine2 { get; set; }

    public string? Immagine3 { get; set; }

    public string? Immagine4 { get; set; }

    public string? Immagine5 { get; set; }

    public int? IdCategoriaWeb { get; set; }

    public int? IdSottoCategoriaWeb { get; set; }

    public bool? IsGestioneLotti { get; set; }

    public string? DescrizioneCassa { get; set; }

    /// <summary>
    /// Giacenza and Disponibile are stored values. Nothing here derives them from Quantita or any
    /// other property, so they can disagree with each other.
    /// </summary>
    public double? Giacenza { get; set; }

    public double? Disponibile { get; set; }

    /// <summary>
    /// Prices are double? like the quantities, so the same binary rounding applies when they are
    /// summed or multiplied, for example by AliquotaIva.
    /// </summary>
    public double? PrezzoVenditaPredefinito { get; set; }

    public double? PrezzoAcquistoPredefinito { get; set; }

    /// <summary>
    /// Htmlcode1 to Htmlcode20 are twenty separate nullable strings with no indexer or list over
    /// them.
    /// </summary>
    public string? Htmlcode1 { get; set; }

    public string? Htmlcode2 { get; set; }

    public string? Htmlcode3 { get; set; }

    public string? Htmlcode4 { get; set; }

    public string? Htmlcode5 { get; set; }

    public string? Htmlcode6 { get; set; }

    public string? Htmlcode7 { get; set; }

    public string? Htmlcode8 { get; set; }

    public string? Htmlcode9 { get; set; }

    public string? Htmlcode10 { get; set; }

    public string? Htmlcode11 { get; set; }

    public string? Htmlcode12 { get; set; }

    public string? Htmlcode13 { get; set; }

    public string? Htmlcode14 { get; set; }

    public string? Htmlcode15 { get; set; }

    public string? Htmlcode16 { get; set; }

    public string? Htmlcode17 { get; set; }

    public string? Htmlcode18 { get; set; }

    public string? Htmlcode19 { get; set; }

    public string? Htmlcode20 { get; set; }

    public int? ColoreSfondo { get; set; }

    public int? ColoreTesto { get; set; }

    public string? StagioneAnno { get; set; }

    public string? StagionePeriodicita { get; set; }

    public bool? WebSempreDisponibile { get; set; }

    public int? IdArticoloRaee { get; set; }

    public bool? CodiceBilancia { get; set; }

    public string? CodicePluBilancia { get; set; }

    public double? AliquotaIva { get; set; }

    public int? NumeroEtichette { get; set; }

    public string? FormatoEtichetta { get; set; }

    public string? NomeEtichetta { get; set; }

    public bool? StampaAutomaticaEtichetta { get; set; }

    public string? TipoPrezzoVendita { get; set; }

    public int? IdMaterialeProduzione { get; set; }

    public int? IdManifattura { get; set; }

    public double? PesoMaterialeProduzione { get; set; }

    public double? CostoMaterialeProduzioneApeso { get; set; }

    public double? CostoConfezionamento { get; set; }

    public double? CostoManifatturaApeso { get; set; }

    public double? CostoUnitarioManifattura { get; set; }

    public bool? BloccaConGiacenzaAzero { get; set; }

    public double? RicaricoGestioneMetallo { get; set; }

    public double? CostoMaterialeProduzioneApesoPrecedente { get; set; }

    public double? ImponibileAcquistoNettoScontiApesoPrecedente { get; set; }

    public bool? EscludiDaFidelity { get; set; }

    public double? RicaricoMinimo { get; set; }

    public string? SesStatoEtichetta { get; set; }

    public int? SesAttivaFlagPromo { get; set; }

    public bool? SesAttivaFlagFidelity { get; set; }

    public int? SesIsPrezzoFidelity { get; set; }

    public string? SesNumeroPuntiFidelity { get; set; }

    public double? SesPrezzoBase { get; set; }

    public string? SesFlagTipoOfferta { get; set; }

    public string? SesFlagSegnalazioneDifferenziata { get; set; }

    public DateTime? SesDataFinePromo { get; set; }

    public string? SesStringaXperY { get; set; }

    public double? SesPrezzoUnita { get; set; }

    public string? SesTipologiaOfferta { get; set; }

    public bool? SesAttivaSes { get; set; }

    public string? SesSegnalazioneDifferenziata { get; set; }

    public int? DescriptionId { get; set; }

    public int? ShortDescriptionId { get; set; }

    public int? WebDescriptionId { get; set; }

    public int? WebLongDescriptionId { get; set; }

    public int? WebMetaTagsKeywordsId { get; set; }

    public int? WebMetaTagsDescriptionId { get; set; }

    public string? WebSourceUri { get; set; }

    public string? WebPubblicationUri { get; set; }

    public double? Ricarico { get; set; }

    public double? Margine { get; set; }

    public int? RepartoBilancia { get; set; }

    public double? Tara { get; set; }

    /// <summary>
    /// Tracciabilita and GiorniScadenza are non-nullable, so they read false and 0 when never set.
    /// GiorniScadenza accepts negative values too, since nothing limits its range.
    /// </summary>
    public bool Tracciabilita { get; set; }

    public int GiorniScadenza { get; set; }

    public int? LunghezzaSerialNumber { get; set; }

    public string? ShortDescriptionWeb { get; set; }

    public string? DescrizioneAggiuntiva { get; set; }

    public int? IdRecursiveCategories { get; set; }

    public bool Mutuabile { get; set; }

    public string? WebRiferimento { get; set; }

    public int? WebShortDescriptionId { get; set; }

    /// <summary>
    /// This is a plain double, unlike most quantities here, so it reads 0.0 when unset instead of
    /// null.
    /// </summary>
    public double QuantitaRiservataPerNegoziFisici { get; set; }

    public double? Altezza { get; set; }

    public double? Larghezza { get; set; }

    public double? Profondita { get; set; }

    public double? WebQuantitaMinimaAcquistabile { get; set; }

    public int? WebUrlRewritingLocalizationId { get; set; }

    public string? WebMetaTitle { get; set; }

    public int? WebMetaTitleDescriptionId { get; set; }

    public int? OrdinamentoRepartoPuntoCassa { get; set; }

    /// <summary>
    /// GestioneLotti (bool) and IsGestioneLotti (bool?, declared earlier) are distinct properties.
    /// Setting one leaves the other unchanged, so they can disagree.
    /// </summary>
    public bool GestioneLotti { get; set; }

    public int? GruppoLotto { get; set; }

    public int? ContoVendita { get; set; }

    /// <summary>
    /// DurataServizio and AttesaServizio are decimal, which stores 0.1 exactly. C# has no implicit
    /// conversion between decimal and double, so combining them with the double properties needs an
    /// explicit cast.
    /// </summary>
    public decimal? DurataServizio { get; set; }

    public decimal? AttesaServizio { get; set; }

    public string? DescrizioneApp { get; set; }

    public bool FlagExport { get; set; }

    public bool? IsAllergene { get; set; }

    public bool? IsGestioneScontoTotale { get; set; }

    public int? IdStatoArticolo { get; set; }

    public bool? BilanciaEtichAttivaStampaPersonalizzata { get; set; }

    public string? BilanciaEtichAllineam { get; set; }

    public string? BilanciaEtichI { get; set; }

    public string? BilanciaEtichNumFormato { get; set; }

    public string? BilanciaEtichNumTestoDataConf { get; set; }

    public string? BilanciaEtichNumTestoDataScad { get; set; }

    public string? BilanciaEtichR1 { get; set; }

    public string? BilanciaEtichR2 { get; set; }

    public string? BilanciaEtichR3 { get; set; }

    public string? BilanciaEtichR4 { get; set; }

    public bool? BilanciaEtichStampaConf { get; set; }

    public bool? BilanciaEtichStampaScad { get; set; }

    public bool? BilanciaEtichStampaVend { get; set; }

    public bool? BilanciaAbilitaModificaPrezzo { get; set; }

    public string? BilanciaEtichNumTestoCliente { get; set; }

    public string? BilanciaEtichNumTestoPubblicitario { get; set; }

    public string? BilanciaEtichNumTestoDataVend { get; set; }

    public bool? NonOrdinabileAfornitore { get; set; }

    public double? PanificatoriVariazioni { get; set; }

    public bool? IsImpasto { get; set; }

    public bool? IsArticoloCivetta { get; set; }

    public bool? IsIngredienteGenerico { get; set; }

    public DateTime? DataControllo { get; set; }

    /// <summary>
    /// IdCloud is a long, so it can hold values above int.MaxValue (2,147,483,647), which the int
    /// Id properties cannot.
    /// </summary>
    public long? IdCloud { get; set; }

    public bool? IsSemilavorato { get; set; }

    public bool? IsArrotondamento { get; set; }

    public string? CodicePluSingleTicket { get; set; }

    public int? IdTabDatiUlterioriGruppi { get; set; }

    public int? IdDirittoSpeciale { get; set; }

    public DateTime? DataUltimaVendita { get; set; }

    public DateTime? DisponibileDal { get; set; }

    /// <summary>
    /// The Tipo2 to Tipo4 groups each repeat the same four properties (copies, name, format,
    /// no-print flag). Only the no-print flag exists for Tipo1, and the groups are independent of
    /// NumeroEtichette, NomeEtichetta and FormatoEtichetta.
    /// </summary>
    public bool? NoStampaEtichettaTipo1 { get; set; }

    public int? NumCopieEtichettaTipo2 { get; set; }

    public string? NomeEtichettaTipo2 { get; set; }

    public string? FormatoEtichettaTipo2 { get; set; }

    public bool? NoStampaEtichettaTipo2 { get; set; }

    public int? NumCopieEtichettaTipo3 { get; set; }

    public string? NomeEtichettaTipo3 { get; set; }

    public string? FormatoEtichettaTipo3 { get; set; }

    public bool? NoStampaEtichettaTipo3 { get; set; }

    public int? NumCopieEtichettaTipo4 { get; set; }

    public string? NomeEtichettaTipo4 { get; set; }

    public string? FormatoEtichettaTipo4 { get; set; }

    public bool? NoStampaEtichettaTipo4 { get; set; }

    public string? Raggruppamento { get; set; }

    public bool? IsBloccaRegoleRicarico { get; set; }

    public bool? IsNonScontabile { get; set; }
}
