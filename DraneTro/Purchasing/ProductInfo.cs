/*
 * Product record whose alias, store id, localized price as a decimal and ISO currency code are set
 * only by its constructor.
 */
namespace DraneTro.Purchasing
{
	public class ProductInfo
	{
		public string alias { get; private set; }
		public string id { get; private set; }
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductInfo(string alias, string id, decimal localizedPrice, string isoCurrencyCode)
		{
			this.alias = alias;
			this.id = id;
			this.localizedPrice = localizedPrice;
			this.isoCurrencyCode = isoCurrencyCode;
		}
	}
}
