/*
 * Flat mutable record with a non-nullable int Id and nullable IdArticolo, IdArticoloCorrelato and
 * Ordinamento. No property validates or refers to another.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public class TabArticoliCorrelati
{
    public int Id { get; set; }

    public int? IdArticolo { get; set; }

    public int? IdArticoloCorrelato { get; set; }

    public int? Ordinamento { get; set; }

    public DateTime? DataAgg { get; set; }

    public string? UtenteUltimoAccesso { get; set; }
}
