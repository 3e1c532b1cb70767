namespace VelroVel.WooCommerce.Connector.Helpers;

public static class ProductUtility
{
    /// <summary>
    /// Tells whether the image file can be read; the path is left as it is, since the callers
    /// upload from the same path.
    /// </summary>
    public static bool CheckImageExistsAndRename(string percorsoImmagine)
    {
        try
        {
            using var stream = File.OpenRead(percorsoImmagine);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
