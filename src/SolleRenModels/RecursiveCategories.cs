/*
 * Describes a category row whose IdParent may point to another row's Id, so rows can form a tree;
 * a null IdParent leaves a row with no parent.
 */
using System.ComponentModel.DataAnnotations;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

public partial class RecursiveCategories
{
	[Key]
	public int Id { get; set; }

	public int? IdParent { get; set; }

	/// <summary>
	/// Nullable references are enabled in this file, so string? marks the columns that may be null.
	/// </summary>
	public string? Name { get; set; }

	public string? Description { get; set; }

	public string? ImagePath { get; set; }

	public bool PubblicaSuEcommerce { get; set; }

	public int? NameLocId { get; set; }

	public int? DescriptionLocId { get; set; }

	public int Ordine { get; set; }

	public string? RiferimentoImport { get; set; }
	public DateTime? DataCreaz { get; set; }
	public DateTime? DataAgg { get; set; }
}
