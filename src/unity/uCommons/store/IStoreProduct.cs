/*
 * Describes a store product: whether it is consumable, what content it grants and in what
 * quantity, and its price and localized texts; update refreshes the validation flag and those
 * texts.
 */
namespace unity.uCommons.store 
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum ProductContentType 
	{
		NONE,
		JOKERS,
		COINS
	};

	public interface IStoreProduct 
	{
		string id { get; }
		ProductType productType { get; }
		ProductContentType productContentType { get; }
		float price { get; }
		int quantity { get; }
		int offered { get; }
		string currency { get; }
		string localizedPrice { get; }
		string localizedTitle { get; }
		string localizedDescription { get; }
		bool isVirtual { get; }

		string name { get; }
		bool isValidatedByPlatform { get; set; }
		int stopAdsDuration { get; }

		/// <summary>
		/// Only isValidated is required; price defaults to -1 and the localized strings default to
		/// null.
		/// </summary>
		void update(bool isValidated, float price = -1, string localizedPrice = null, string localizedTitle = null, string localizedDesc = null);
	}
}
