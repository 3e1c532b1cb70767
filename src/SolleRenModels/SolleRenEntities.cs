/*
 * Declares three partial classes made only of auto-implemented get/set properties, so they carry
 * data and run no logic. None of them checks, converts or computes any value, and none holds a
 * reference to another, so the same-named IdPagamento properties of two classes are not tied
 * together here. Because they are partial, other declarations of the same class name in this
 * namespace can add members. The three namespace blocks name the same namespace, so all three
 * classes end up in it.
 */
namespace VelroVel.WooCommerce.Connector.SolleRenModels
{
    using System;
    
    public partial class TabTestateOrdiniCliente
    {
        /// <summary>
        /// Plain int, unlike most Id properties here, so it can never be null; a new instance reads
        /// 0 until it is set.
        /// </summary>
        public int IdOrdine { get; set; }
        /// <summary>
        /// Nullable&lt;int&gt; keeps "no value" apart from 0. HasValue is false when unset, and
        /// reading .Value then throws InvalidOperationException, so callers should use
        /// GetValueOrDefault or check HasValue first.
        /// </summary>
        public Nullable<int> IdCliente { get; set; }
        public Nullable<int> IdPagamento { get; set; }
        public Nullable<int> NumeroDocumento { get; set; }
        public Nullable<System.DateTime> Data { get; set; }
        public string Stato { get; set; }
        public string RiferimentoDocCliente { get; set; }
        public Nullable<System.DateTime> DataCreaz { get; set; }
        /// <summary>
        /// This is a full DateTime, the same type as DataCreaz, so each property holds both a date
        /// and a time. Nothing here keeps the two properties in step.
        /// </summary>
        public Nullable<System.DateTime> OraCreaz { get; set; }
        public Nullable<System.DateTime> DataArrivo { get; set; }
        public string Locked { get; set; }
        public string Referente { get; set; }
        public string Note { get; set; }
        public string Note2 { get; set; }
        public Nullable<int> IdListino { get; set; }
        public Nullable<int> IdScontoListini { get; set; }
        /// <summary>
        /// The four discount-style values are separate nullable doubles with no limits on range or
        /// sign, and nothing here combines them. Any merging, and any handling of null against 0.0,
        /// is up to the caller.
        /// </summary>
        public Nullable<double> Sconto1 { get; set; }
        public Nullable<double> Sconto2 { get; set; }
        public Nullable<double> Sconto3 { get; set; }
        public Nullable<double> Sconto4 { get; set; }
        /// <summary>
        /// Nullable&lt;bool&gt; has three states, true, false and null. A check such as `== true`
        /// treats null as false, while `!= false` treats null as true.
        /// </summary>
        public Nullable<bool> ForzaListinoTestata { get; set; }
        public string Bollettario { get; set; }
        public Nullable<System.DateTime> DataAgg { get; set; }
        public string UtenteUltimoAccesso { get; set; }
        public string NumOrdRiferimento { get; set; }
        public Nullable<System.DateTime> DataOrdRiferimento { get; set; }
        public Nullable<int> IdAgente { get; set; }
        /// <summary>
        /// These totals are independent doubles. No code here enforces that TotImporto equals
        /// TotImponibile plus TotIva, and binary floating point may not hold decimal amounts
        /// exactly.
        /// </summary>
        public Nullable<double> TotImponibile { get; set; }
        public Nullable<double> TotImporto { get; set; }
        public Nullable<double> TotIva { get; set; }
        public string Trasporto { get; set; }
        public string ValiditaOfferta { get; set; }
        /// <summary>
        /// Unlike the DateTime properties, these are strings, so any text, including an empty
        /// string, can be stored. No date parsing or validation happens in this class.
        /// </summary>
        public string DataInizioLavori { get; set; }
        public string DataConsegna { get; set; }
        public Nullable<System.DateTime> DataRichiesta { get; set; }
        public Nullable<int> Accettazione { get; set; }
        public Nullable<System.DateTime> DataAccettazione { get; set; }
        public Nullable<int> IdMagazzino { get; set; }
        public Nullable<bool> IsPagamentoConsegna { get; set; }
        public Nullable<bool> IsStampaEtichette { get; set; }
        public Nullable<int> IdDestinazione { get; set; }
        public Nullable<DateTime> DataCreazStampa { get; set; }
        public Nullable<DateTime> DataAggStampa { get; set; }
        public Nullable<DateTime> DataCreazMail { get; set; }
        public Nullable<DateTime> DataAggMail { get; set; }
        public Nullable<int> IdRifFattura { get; set; }
        public Nullable<int> IdDestinazioneCantiere { get; set; }
        public string ReferenteCantiere { get; set; }
        public string ResponsabileCantiere1 { get; set; }
        public string ResponsabileCantiere2 { get; set; }
        public string ResponsabileCantiere3 { get; set; }
        public string ResponsabileCantiere4 { get; set; }
        public string ResponsabileCantiere5 { get; set; }
        public Nullable<int> IdRifEstrattoConto { get; set; }
        public Nullable<double> Cambio { get; set; }
        public Nullable<int> IdVettore { get; set; }
        public string NoteVettore { get; set; }
        public string Porto { get; set; }
        public Nullable<double> Volume { get; set; }
        public Nullable<double> PesoNetto { get; set; }
        public Nullable<double> PesoLordo { get; set; }
        public Nullable<bool> IsAccorpaSconti { get; set; }
        public string TipoOrdine { get; set; }
        public Nullable<int> IdStatoOrdine { get; set; }
        public string SourceId { get; set; }
        public string SourceName { get; set; }
        public string SourceUri { get; set; }
        public Nullable<int> IdCliente2 { get; set; }
        public Nullable<int> IdTipoOrdine { get; set; }
        public Nullable<int> IdResponsabileOrdine { get; set; }
        public string RiferimentoDocFornitore { get; set; }
        public Nullable<int> IdIndirizzoFatturazione { get; set; }
        /// <summary>
        /// A non-nullable int, like IdOrdine and IdEsportazioneSap, so a missing value cannot be
        /// told apart from 0.
        /// </summary>
        public int IdMagazzinoDestinazione { get; set; }
        public int IdEsportazioneSap { get; set; }
        public string Cap { get; set; }
        public string BarcodeDocumento { get; set; }
        /// <summary>
        /// Nullable&lt;long&gt; rather than int, so values beyond Int32.MaxValue (2,147,483,647)
        /// fit. Copying one into an int property would need an explicit cast.
        /// </summary>
        public Nullable<long> AssociationId { get; set; }
        public string Valuta { get; set; }
        public Nullable<long> IdCloud { get; set; }
        public Nullable<int> IdUtenteCreazione { get; set; }
        public string UtenteCreazione { get; set; }
        /// <summary>
        /// These two strings have no length limit or format check here, so null, empty and
        /// arbitrary text are all accepted.
        /// </summary>
        public string ExternalOrderId { get; set; }
        public string ExternalOrderStatusMessage { get; set; }
    }
}

namespace VelroVel.WooCommerce.Connector.SolleRenModels
{
    using System;
    
    public partial class TabTipoPagamenti
    {
        /// <summary>
        /// IdPagamento is the only non-nullable property of this class; every other field is either
        /// a reference type or Nullable&lt;T&gt;.
        /// </summary>
        public int IdPagamento { get; set; }
        public string CodicePagamento { get; set; }
        public Nullable<int> IdTipologiaPagamento { get; set; }
        public string DescrizionePagamento { get; set; }
        public Nullable<bool> SaldaScadenza { get; set; }
        public string UtenteUltimoAccesso { get; set; }
        public Nullable<int> GgSpostamento { get; set; }
        public Nullable<int> GiornoPagamento { get; set; }
        public Nullable<double> SpeseIncasso { get; set; }
        public Nullable<double> SpeseBollo { get; set; }
        public string MesiEsclusi { get; set; }
        public string ModPagFm { get; set; }
        /// <summary>
        /// The ModPag fields form six numbered groups, 1 to 6, each with an int and two doubles.
        /// The class treats them as unrelated properties, so nothing keeps a group filled or empty
        /// as a unit.
        /// </summary>
        public Nullable<int> ModPagDsc1 { get; set; }
        public Nullable<double> ModPagPsc1 { get; set; }
        public Nullable<int> ModPagDsc2 { get; set; }
        public Nullable<double> ModPagPsc2 { get; set; }
        public Nullable<int> ModPagDsc3 { get; set; }
        public Nullable<double> ModPagPsc3 { get; set; }
        public Nullable<int> ModPagDsc4 { get; set; }
        public Nullable<double> ModPagPsc4 { get; set; }
        public Nullable<int> ModPagDsc5 { get; set; }
        public Nullable<double> ModPagPsc5 { get; set; }
        public Nullable<int> ModPagDsc6 { get; set; }
        public Nullable<double> ModPagPsc6 { get; set; }
        public string ModPagTipo { get; set; }
        public Nullable<double> ModPagIva1 { get; set; }
        public Nullable<double> ModPagIva2 { get; set; }
        public Nullable<double> ModPagIva3 { get; set; }
        public Nullable<double> ModPagIva4 { get; set; }
        public Nullable<double> ModPagIva5 { get; set; }
        public Nullable<double> ModPagIva6 { get; set; }
        public Nullable<System.DateTime> DataAgg { get; set; }
        public string CodiceContabilita { get; set; }
        /// <summary>
        /// Six more numbered nullable ints follow the single IdTipologiaPagamento. Nothing here
        /// relates them to it or to each other.
        /// </summary>
        public Nullable<int> IdTipologiaPagamento1 { get; set; }
        public Nullable<int> IdTipologiaPagamento2 { get; set; }
        public Nullable<int> IdTipologiaPagamento3 { get; set; }
        public Nullable<int> IdTipologiaPagamento4 { get; set; }
        public Nullable<int> IdTipologiaPagamento5 { get; set; }
        public Nullable<int> IdTipologiaPagamento6 { get; set; }
        public Nullable<int> IdTipoPagamentoBackoffice { get; set; }
        public Nullable<bool> IsConcorreAfido { get; set; }
        public Nullable<long> IdCloud { get; set; }
    }
}

namespace VelroVel.WooCommerce.Connector.SolleRenModels
{
    using System;
    
    public partial class TabWebAggiornamenti
    {

        /// <summary>
        /// Id is the only non-nullable value in this class. The other value-type properties are
        /// Nullable&lt;T&gt; and start as null.
        /// </summary>
        public int Id { get; set; }
        public Nullable<int> IdTipoDato { get; set; }
        public string Codice1 { get; set; }
        public string Codice2 { get; set; }
        public string DescrizioneBreve { get; set; }
        /// <summary>
        /// Like the other bool? flags here, unset means null, not false. Code that filters with
        /// `Processato == false` will skip rows whose value is null.
        /// </summary>
        public Nullable<bool> Processato { get; set; }
        public Nullable<System.DateTime> DataAgg { get; set; }
        public string UtenteUltimoAccesso { get; set; }
        public Nullable<bool> ChangedPdf { get; set; }
        public Nullable<bool> ChangedImg { get; set; }
        public Nullable<bool> IsAttivo { get; set; }
        public Nullable<int> IdTipoOperazione { get; set; }
        public Nullable<int> IdBatchAggiornamenti { get; set; }
        public Nullable<bool> Errore { get; set; }
        public string DescrizioneErrore { get; set; }
        /// <summary>
        /// The two DateTime? values are independent. Nothing here requires the second to come after
        /// the first or to be set only when the first is.
        /// </summary>
        public Nullable<System.DateTime> DataInizioElaborazione { get; set; }
        public Nullable<System.DateTime> DataFineElaborazione { get; set; }
        public Nullable<bool> AlreadyResynchronized { get; set; }
        public Nullable<bool> EntityDeleted { get; set; }
        /// <summary>
        /// A free-form string with no structure imposed by this class. It is separate from the
        /// EntityDeleted flag, and nothing here keeps the two consistent.
        /// </summary>
        public string DeletedEntityInfo { get; set; }
        public string Percorso { get; set; }
        public string Website { get; set; }
    }
}
