/*
 * Holds one record identified by IdArticolo plus three non-nullable variant ids that default to 0.
 * It also carries path and file name strings and an optional int? Priorita.
 */
namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabImmaginiProdotti
{
    public int IdImmagine { get; set; }

    public int IdArticolo { get; set; }

    public int IdVariante1 { get; set; }

    public int IdVariante2 { get; set; }

    public int IdVariante3 { get; set; }

    public string? PercorsoImmagine { get; set; }

    public string? NomeFileAnteprima { get; set; }

    public string? AttachName { get; set; }

    public int? Priorita { get; set; }

    public long? IdCloud { get; set; }
}
