/*
 * An exception with an integer code: 0 for an unsupported operation, 1 for configuration errors.
 */
namespace VelroVel.WooCommerce.Connector.Framework;

public class FwkException : Exception
{
    public int Codice { get; }

    public FwkException(string message, int codice) : base(message)
    {
        Codice = codice;
    }
}

public static class FwkError
{
    public const int ErroreConfigurazione = 1;
}
