/*
 * Holds one row keyed by the non-nullable IdListino, IdArticolo and IdVariante1..IdVariante3, with
 * current price fields and four discounts as double?. Four history groups follow, each repeating
 * the same eleven fields with suffix 1 to 4. The class never shifts values between groups, so any
 * move of current values into history is done by callers.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class TabPrezziVendita
{
    public int IdListino { get; set; }

    public int IdArticolo { get; set; }

    public int IdVariante1 { get; set; }

    public int IdVariante2 { get; set; }

    public int IdVariante3 { get; set; }

    public double? Imponibile { get; set; }

    public double? PrezzoVendita { get; set; }

    public double? Sconto1 { get; set; }

    public double? Sconto2 { get; set; }

    public double? Sconto3 { get; set; }

    public double? Sconto4 { get; set; }

    /// <summary>
    /// An independent double? beside Imponibile and PrezzoVendita. The class does not derive any
    /// one of these from the others.
    /// </summary>
    public double? PrezzoImposto { get; set; }

    public DateTime? DataCreaz { get; set; }

    public DateTime? OraCreaz { get; set; }

    public DateTime? DataAgg { get; set; }

    public DateTime? OraAgg { get; set; }

    /// <summary>
    /// Has no suffix and is separate from IdListinoAcq1..IdListinoAcq4 in the history groups.
    /// </summary>
    public int? IdListinoAcq { get; set; }

    /// <summary>
    /// Start of history group 1: list and article ids, Imponibile and PrezzoVendita, four
    /// discounts, PrezzoImposto, IdListinoAcq1 and DataStorico1. Groups 2 to 4 repeat the same
    /// order.
    /// </summary>
    public int? IdListinoStorico1 { get; set; }

    public int? IdArticoloStorico1 { get; set; }

    public double? ImponibileStorico1 { get; set; }

    public double? PrezzoVenditaStorico1 { get; set; }

    public double? Sconto1Storico1 { get; set; }

    public double? Sconto2Storico1 { get; set; }

    public double? Sconto3Storico1 { get; set; }

    public double? Sconto4Storico1 { get; set; }

    public double? PrezzoImpostoStorico1 { get; set; }

    public int? IdListinoAcq1 { get; set; }

    public DateTime? DataStorico1 { get; set; }

    public int? IdListinoStorico2 { get; set; }

    public int? IdArticoloStorico2 { get; set; }

    public double? ImponibileStorico2 { get; set; }

    public double? PrezzoVenditaStorico2 { get; set; }

    public double? Sconto1Storico2 { get; set; }

    public double? Sconto2Storico2 { get; set; }

    public double? Sconto3Storico2 { get; set; }

    public double? Sconto4Storico2 { get; set; }

    public double? PrezzoImpostoStorico2 { get; set; }

    public int? IdListinoAcq2 { get; set; }

    public DateTime? DataStorico2 { get; set; }

    public int? IdListinoStorico3 { get; set; }

    public int? IdArticoloStorico3 { get; set; }

    public double? ImponibileStorico3 { get; set; }

    public double? PrezzoVenditaStorico3 { get; set; }

    public double? Sconto1Storico3 { get; set; }

    public double? Sconto2Storico3 { get; set; }

    public double? Sconto3Storico3 { get; set; }

    public double? Sconto4Storico3 { get; set; }

    public double? PrezzoImpostoStorico3 { get; set; }

    public int? IdListinoAcq3 { get; set; }

    public DateTime? DataStorico3 { get; set; }

    public int? IdListinoStorico4 { get; set; }

    public int? IdArticoloStorico4 { get; set; }

    public double? ImponibileStorico4 { get; set; }

    public double? PrezzoVenditaStorico4 { get; set; }

    public double? Sconto1Storico4 { get; set; }

    public double? Sconto2Storico4 { get; set; }

    public double? Sconto3Storico4 { get; set; }

    public double? Sconto4Storico4 { get; set; }

    public double? PrezzoImpostoStorico4 { get; set; }

    public int? IdListinoAcq4 { get; set; }

    public DateTime? DataStorico4 { get; set; }

    public string? Locked { get; set; }

    public string? UtenteUltimoAccesso { get; set; }

    /// <summary>
    /// bool?, so null and false are distinct. The class itself does not block writes to the price
    /// fields when this is true.
    /// </summary>
    public bool? PrezzoBloccato { get; set; }

    public string? CodiceIva { get; set; }

    public long? IdCloud { get; set; }
}
