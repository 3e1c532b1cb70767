/*
 * Holds one row of a key table: an Entity name, an integer LocalKey, and a remote key as either an
 * integer or text, plus optional variant, barcode, price-list, boolean and website columns.
 */
namespace VelroVel.WooCommerce.Connector.SolleRenModels;

#nullable disable
public partial class AssociationKey
{
    public string Entity { get; set; }

    public int LocalKey { get; set; }

    public int RemoteKey { get; set; }

    public string PercorsoImmagine { get; set; }

    public string RemoteKeyText { get; set; }
    /// <summary>
    /// These are nullable, unlike LocalKey and RemoteKey, so a row can leave any of them unset.
    /// </summary>
    public int? IdVariante1 { get; set; }
    public int? IdVariante2 { get; set; }
    public int? IdVariante3 { get; set; }

    public string Barcode { get; set; }
    public int? IdListino { get; set; }
    public bool? ValoreDatoUlterioreBooleano { get; set; }
    public string Website { get; set; }
}
