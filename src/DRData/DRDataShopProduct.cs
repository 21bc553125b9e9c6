/*
 * Shop product records: a product with its cost, the item it gives and an optional bonus that
 * applies during its own period.
 */
using System;

namespace DRData
{
	public class DRDataShopProduct
	{
		public long ID { get; set; }
		public string ProductID { get; set; } = string.Empty;
		public string Name { get; set; } = string.Empty;
		public int Cost { get; set; }
		public DRDataShopItem Item { get; set; } = new DRDataShopItem();
		/// <summary>
		/// Unlike Item, Bonus has no default, so a product without a bonus holds null here.
		/// </summary>
		public DRDataShopBonus Bonus { get; set; }
	}

	public class DRDataShopItem
	{
		public long ID { get; set; }
		public int Amount { get; set; }
		public string Name { get; set; } = string.Empty;

		/// <summary>The item's texture asset.</summary>
		public string TexturePath { get { return "texture/item/tex_item_" + ID.ToString("D4") + ".bin"; } }
	}

	public class DRDataShopBonus
	{
		public DateTime DateStart { get; set; } = DateTime.MinValue;
		public DateTime DateEnd { get; set; } = DateTime.MaxValue;
		public int PurchaseCount { get; set; }
		public int AddAmount { get; set; }
		public string ImagePath { get; set; } = string.Empty;
		public string BonusText { get; set; } = string.Empty;

		/// <summary>Its start ≤ time &lt; DateEnd.</summary>
		public bool IsActive(DateTime time) { return DateStart <= time && time < DateEnd; }
	}
}
