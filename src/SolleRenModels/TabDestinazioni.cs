/*
 * Holds one record as settable properties. Its IdCliente has the same name and int type as the key
 * in TabClienti, and it also carries address parts, contact fields and flags, with no logic in
 * this part of the partial class.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabDestinazioni
{
    public int IdDestinazione { get; set; }

    public int? IdCliente { get; set; }

    public string? RagioneSociale { get; set; }

    public string? Indirizzo { get; set; }

    public string? Cap { get; set; }

    public string? Citta { get; set; }

    public string? Provincia { get; set; }

    public string? Stato { get; set; }

    /// <summary>
    /// Non-nullable and false on a new instance. The class does not limit how many records sharing
    /// one IdCliente are marked true.
    /// </summary>
    public bool Predefinita { get; set; }

    public string? Locked { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public bool? IsFatturazione { get; set; }

    public int? ColoreDestinazione { get; set; }

    public int? IdZona { get; set; }

    public string? CodiceDestinazione { get; set; }

    public string? PartitaIva { get; set; }

    public string? Telefono { get; set; }

    public bool? WebSyncEnabled { get; set; }

    public string? WebUsername { get; set; }

    public string? Coordinata { get; set; }

    public string? Telefono2 { get; set; }

    public string? Civico { get; set; }

    public string? Interno { get; set; }

    public string? Piano { get; set; }

    public string? Scala { get; set; }

    public long? IdCloud { get; set; }

    public decimal? DistanzaKm { get; set; }

    public string? Note { get; set; }

    /// <summary>
    /// Both of these extra identifiers are long? like IdCloud, and they are only stored.
    /// </summary>
    public long? IdCloudSoggettoRagioneSociale { get; set; }

    public long? IdCloudSoggettoIndirizzoRagioneSociale { get; set; }
}
