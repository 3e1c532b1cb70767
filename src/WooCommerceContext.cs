/*
 * Holds shared state for a WooCommerce sync. Its constructor reads settings from the
 * tabimpostazioni table and sets fixed attribute codes. It also keeps lists that hold product
 * attributes, attribute terms and tax classes once callers fill them. Each settings read opens its
 * own DueDbContext and raw connection and runs one parameterized query. Settings have private
 * setters, so they are fixed once the object is built, while BatchId, the configuration and the
 * caches are public and start null or empty.
 */
using VelroVel.WooCommerce.Connector.SolleRenModels;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Data.Common;
using WooCommerceNET.WooCommerce.v3;
using VelroVel.WooCommerce.Connector.Configurations.Object;

namespace VelroVel.WooCommerce.Connector;
public class WooCommerceContext
{
	/// <summary>
	/// Stays null until a caller assigns it; nothing in this class sets it.
	/// </summary>
	public int? BatchId { get; set; } = null;
	public WooCommerceConfiguration wooCommerceConfiguration { get; set; } = null;
	/// <summary>
	/// All caches start empty and nothing here fills them; whoever holds this context fills and
	/// reads them.
	/// </summary>
	public List<ProductAttribute> ProductAttributesCache { get; set; } = new List<ProductAttribute>();
	public List<ProductAttributeTerm> ProductAttributesTermsCache1 { get; set; } = new List<ProductAttributeTerm>();
	public List<ProductAttributeTerm> ProductAttributesTermsCache2 { get; set; } = new List<ProductAttributeTerm>();
	public List<ProductAttributeTerm> ProductAttributesTermsCache3 { get; set; } = new List<ProductAttributeTerm>();
	public List<ProductAttributeTerm> ProductAttributesTermsCacheProduttori { get; set; } = new List<ProductAttributeTerm>();
	/// <summary>
	/// Each entry pairs a WooCommerce tax class with a local VAT code.
	/// </summary>
	public List<TaxRateObject> TaxClasses { get; set; } = new List<TaxRateObject>();




	/// <summary>
	/// These codes are fixed strings set in the constructor, not read from the database.
	/// </summary>
	public string ConfigWooCommerceSuffixVariante1 { get; private set; }
	public string ConfigWooCommerceSuffixVariante2 { get; private set; }
	public string ConfigWooCommerceSuffixVariante3 { get; private set; }
	public string ConfigWooCommerceManufacturerAttributeCode { get; private set; }
	public string ConfigWooCommerceVarianceUndefinedAttributeCode { get; private set; }
	public string ConfigDueImgServerPath { get; private set; }
	/// <summary>
	/// These flags are kept as raw strings; a missing or NULL setting becomes "" rather than null.
	/// </summary>
	public string ConfigWooCommerceUpdateStock { get; private set; }
	public string ConfigWooCommerceSaveManagedManufacturerAttribute { get; private set; }
	public string ConfigWooCommerceSaveImages { get; private set; }

	/// <summary>
	/// A missing or NULL setting becomes -1, so -1 here or in IdMagazzinoCorrente means no value
	/// was found.
	/// </summary>
	public int Varianti_LivelliAttivi { get; private set; }
	public string Varianti_NomeLivello1 { get; private set; }

	public string Varianti_NomeLivello2 { get; private set; }

	public string Varianti_NomeLivello3 { get; private set; }
	public int IdMagazzinoCorrente { get; private set; }

	public WooCommerceContext()
	{
		// Each setting read below opens its own context and SQL connection, so constructing this
		// class makes nine round trips to the database before any sync work starts.
		this.Varianti_LivelliAttivi = readIntTabImpostazioniOption("Varianti_LivelliAttivi");
		// Construction throws if the database cannot be reached or if an integer setting holds
		// text that is not a number.
		this.Varianti_NomeLivello1 = readStringTabImpostazioniOption("Varianti_NomeLivello1");
		this.Varianti_NomeLivello2 = readStringTabImpostazioniOption("Varianti_NomeLivello2");
		this.Varianti_NomeLivello3 = readStringTabImpostazioniOption("Varianti_NomeLivello3");
		this.IdMagazzinoCorrente = readIntTabImpostazioniOption("IdMagazzinoCorrente");
		this.ConfigDueImgServerPath = readStringTabImpostazioniOption("ConfigDueImgServerPath");
		this.ConfigWooCommerceUpdateStock = readStringTabImpostazioniOption("ConfigWooCommerceUpdateStock");
		this.ConfigWooCommerceSaveManagedManufacturerAttribute = readStringTabImpostazioniOption("ConfigWooCommerceSaveManagedManufacturerAttribute");
		this.ConfigWooCommerceSaveImages = readStringTabImpostazioniOption("ConfigWooCommerceSaveImages");

		this.ConfigWooCommerceSuffixVariante1 = "VelroVelVar1";
		this.ConfigWooCommerceSuffixVariante2 = "VelroVelVar2";
		this.ConfigWooCommerceSuffixVariante3 = "VelroVelVar3";
		this.ConfigWooCommerceManufacturerAttributeCode = "VelroVelManufacturer";
		this.ConfigWooCommerceVarianceUndefinedAttributeCode = "VelroVelVarUndefined";
	}

	/// <summary>
	/// Returns Valore as a string for the given descrizione. If several rows match, only the first
	/// row read counts. With no row or a NULL value it returns "", so a missing
	/// ConfigWooCommerceSaveImages reads as "".
	/// </summary>
	private string readStringTabImpostazioniOption(string descrizione)
	{

		using (var due = new DueDbContext())
		{
            using (DbConnection conn = due.Database.GetDbConnection())
            {
                // The connection is opened by hand because the query runs through ADO.NET and not
                // through a DbSet.
                conn.Open();

                // Create a DbCommand object and set its properties
                using (DbCommand cmd = conn.CreateCommand())
                {
                    // The lookup key is passed as a parameter rather than pasted into the SQL
                    // text.
                    cmd.CommandText = "SELECT Valore FROM tabimpostazioni WHERE descrizione = @descrizione";
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@descrizione";
                    parameter.Value = descrizione;
                    cmd.Parameters.Add(parameter);
                    cmd.CommandType = CommandType.Text;
                    
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return "";
                        }

                        // A NULL column comes back as DBNull.Value, not null, so it is checked
                        // explicitly.
                        if (DBNull.Value.Equals(reader["Valore"]))
                        {
                            return "";
                        }

                        // A non-string value is converted with Convert.ToString, so a stored
                        // number 5 comes back as "5".
                        return Convert.ToString(reader["Valore"]) ?? "";
                    }
                }
            }
        }


    }

    /// <summary>
    /// Runs the same query as the string reader but converts Valore to int, returning -1 when there
    /// is no row or the value is NULL. A stored value of -1 therefore looks the same as a missing
    /// one.
    /// </summary>
    private int readIntTabImpostazioniOption(string descrizione)
    {

        using (var due = new DueDbContext())
        {
            using (DbConnection conn = due.Database.GetDbConnection())
            {
                conn.Open();

                // Create a DbCommand object and set its properties
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT Valore FROM tabimpostazioni WHERE descrizione = @descrizione";
                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "@descrizione";
                    parameter.Value = descrizione;
                    cmd.Parameters.Add(parameter);
                    cmd.CommandType = CommandType.Text;


                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.Read())
                        {
                            return (-1);
                        }

                        if (DBNull.Value.Equals(reader["Valore"]))
                        {
                            return (-1);
                        }

                        // A stored "3" gives 3. Text such as "abc" throws FormatException, and a
                        // number above int.MaxValue throws OverflowException.
                        return Convert.ToInt32(reader["Valore"]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entry type of TaxClasses, linking a WooCommerce TaxClass to a local VAT code.
    /// </summary>
    public class TaxRateObject
    {
        public TaxClass taxClass { get; set; }
        public string CodiceIvaVelroVel { get; set; }
    }
}
