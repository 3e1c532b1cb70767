/*
 * Holds one record per IdMagazzino and IdArticolo pair. The six decimal quantities are
 * non-nullable and read 0m on a new instance, and Disponibile is stored rather than derived from
 * the others.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabGiacenze
{
    public int IdGiacenza { get; set; }

    public int IdMagazzino { get; set; }

    public string? Barcode { get; set; }

    public int IdArticolo { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    public decimal Giacenza { get; set; }

    public decimal Ordinato { get; set; }

    public decimal Arrivato { get; set; }

    public decimal Impegnato { get; set; }

    public decimal Disponibile { get; set; }

    public decimal ScortaMinima { get; set; }

    public decimal? Venduto1 { get; set; }

    public decimal? Venduto2 { get; set; }
}
