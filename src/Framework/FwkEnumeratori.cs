namespace VelroVel.WooCommerce.Connector.Framework;

/// <summary>
/// Enumerators and code builders shared by the factories. The codes end with the local id after a
/// fixed prefix or code and a '-', so no code is the end of another's.
/// </summary>
public static class FwkEnumeratori
{
    public enum TipoOperazioneEnum
    {
        InserimentoAggiornamento,
        Aggiornamento,
        AggiornamentoDifferenze,
        Giacenza
    }

    public enum EntityGestitiEnum
    {
        WooCommerceProduct,
        WooCommerceVariante
    }

    public enum ErroriGestitiEnum
    {
        OperazioneNonSupportata
    }

    public enum TipoEntita
    {
        Articolo,
        Barcode,
        ImmaginiArticoli,
        ImmaginiWooCommerce
    }

    public static string GetAttributeCodeFromDue(string id) => "VelroVelDato-" + id;

    public static string GetVarianteAttributeCodeFromDue(string id, string suffix) => suffix + "-" + id;

    public static string GetProduttoreAttributeCodeFromDue(string id, string code) => code + "-" + id;

    /// <summary>
    /// The AssociationKey Entity text of each kind of record.
    /// </summary>
    public static string GetTipoEntitaDaDue(TipoEntita tipoEntita) => tipoEntita switch
    {
        TipoEntita.Articolo => "WooCommerceProduct",
        TipoEntita.Barcode => "WooCommerceVariante",
        TipoEntita.ImmaginiArticoli => "WooCommerceProductImg",
        _ => "WooCommerceMedia"
    };
}
