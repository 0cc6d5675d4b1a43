/*
 * Data holders: an Impression groups Product entries, each with named fields plus open-ended
 * string dimensions and decimal metrics; ProductAction holds one action string.
 */
using System.Collections.Generic;

namespace MideNex.Shared.Models.TeeTimes.EnhancedEcommerce
{
	public class Impression
	{
		public Impression()
		{
			// Starts empty rather than null, so callers can add products at once.
			Products = new List<Product>();
		}

		public List<Product> Products { get; set; }
	}

	public class Product
	{
		public Product()
		{
			Dimensions = new Dictionary<string, string>();
			Metrics = new Dictionary<string, decimal>();
		}

		public Dictionary<string, string> Dimensions { get; set; }
		public Dictionary<string, decimal> Metrics { get; set; }
		public string name { get; set; }
		public string id { get; set; }
		public string category { get; set; }
		public string brand { get; set; }
		public string variant { get; set; }
		/// <summary>
		/// Price and position are nullable and may stay unset, while quantity defaults to zero.
		/// </summary>
		public decimal? price { get; set; }
		public int? position { get; set; }
		public string coupon { get; set; }
		public int quantity { get; set; }
	}

	public class ProductAction
	{
		public string action { get; set; }
	}

	public enum Variant
	{
		exclusive,
		non_exclusive,
	}
}
