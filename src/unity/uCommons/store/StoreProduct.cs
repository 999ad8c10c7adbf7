/*
 * Holds one purchasable product's data as a mutable record behind IStoreProduct, for store
 * services and listeners. An instance is built either by copying every value of another
 * IStoreProduct or from explicit values. Data fetched from the platform is merged in later through
 * update. Only isValidatedByPlatform has a public setter; price and localized texts change only
 * through update.
 */
namespace unity.uCommons.store
{
    public class StoreProduct : IStoreProduct
    {
        /// <summary>
        /// Fields are protected, so subclasses can change values that the public properties expose
        /// read-only.
        /// </summary>
        protected string _id;
        protected ProductType _productType;
        protected ProductContentType _productContentType;
        protected float _price;
        protected int _quantity;
        protected int _offered;
        protected string _localizedPrice;
        protected string _localizedTitle;
        protected string _localizedDescription;
        protected string _currency;
        protected bool _isVirtual;
        protected string _name;
        protected bool _isValidatedByPlatform;
        protected int _stopAdsDuration;

        /// <summary>
        /// Copies all fourteen values, the validation flag included. The fields are value types and
        /// strings, so later updates to this copy do not change p.
        /// </summary>
        public StoreProduct(IStoreProduct p)
        {
            _id = p.id;
            _productType = p.productType;
            _price = p.price;
            _quantity = p.quantity;
            _offered = p.offered;
            _currency = p.currency;
            _localizedPrice = p.localizedPrice;
            _localizedTitle = p.localizedTitle;
            _localizedDescription = p.localizedDescription;
            _isVirtual = p.isVirtual;
            _name = p.name;
            _isValidatedByPlatform = p.isValidatedByPlatform;
            _stopAdsDuration = p.stopAdsDuration;
            _productContentType = p.productContentType;
        }

        /// <summary>
        /// Products built from explicit values always start unvalidated. Title, description and
        /// name default to null, stopAdsDuration to 0 and the content type to NONE.
        /// </summary>
        public StoreProduct(string id, ProductType productType, float price, int quantity, int offered, string curr, string locPrice, bool isVirtual, string locTitle = null, string locDesc = null, string name = null, int stopAdsDuration = 0, ProductContentType productContentType = ProductContentType.NONE)
        {
            _id = id;
            _productType = productType;
            _productContentType = productContentType;
            _price = price;
            _quantity = quantity;
            _offered = offered;
            _currency = curr;
            _isVirtual = isVirtual;
            _localizedPrice = locPrice;
            _localizedTitle = locTitle;
            _localizedDescription = locDesc;
            _name = name;
            _isValidatedByPlatform = false;
            _stopAdsDuration = stopAdsDuration;
        }

        public string id
        {
            get { return _id; }
        }

        public ProductType productType
        {
            get { return _productType; }
        }

        public ProductContentType productContentType
        {
            get { return _productContentType; }
        }

        public float price
        {
            get { return _price; }
        }

        public int quantity
        {
            get { return _quantity; }
        }

        public int offered
        {
            get { return _offered; }
        }

        public string localizedPrice
        {
            get { return _localizedPrice; }
        }

        public string localizedTitle
        {
            get { return _localizedTitle; }
        }

        public string localizedDescription
        {
            get { return _localizedDescription; }
        }

        public string currency
        {
            get { return _currency; }
        }

        public bool isVirtual
        {
            get { return _isVirtual; }
        }

        /// <summary>
        /// The only public setter; update also overwrites this flag on every call.
        /// </summary>
        public bool isValidatedByPlatform
        {
            get { return _isValidatedByPlatform; }
            set { _isValidatedByPlatform = value; }
        }

        public string name
        {
            get { return _name; }
        }

        public int stopAdsDuration
        {
            get { return _stopAdsDuration; }
        }

        /// <summary>
        /// Other arguments act as "keep current" markers: a negative price or a null string leaves
        /// that field unchanged, while the validation flag is always replaced. For example,
        /// update(true, -1, "0.99") marks the product validated, keeps the price, and replaces only
        /// the localized price. A price of 0 and an empty string are applied, since only negatives
        /// and null are skipped.
        /// </summary>
        public void update(bool isValidated, float price = -1, string localizedPrice = null, string localizedTitle = null, string localizedDesc = null)
        {
            _isValidatedByPlatform = isValidated;

            if (price >= 0)
                _price = price;

            if (localizedPrice != null)
                _localizedPrice = localizedPrice;

            if (localizedTitle != null)
                _localizedTitle = localizedTitle;

            if (localizedDesc != null)
                _localizedDescription = localizedDesc;
        }

        /// <summary>
        /// Builds a one-line dump of the property values for logging. Null texts appear as empty
        /// after the equals sign.
        /// </summary>
        public override string ToString()
        {
            return
                $"[StoreProduct: id={id}, productType={productType}, price={price}, quantity={quantity}, offered={offered}, localizedPrice={localizedPrice}, localizedTitle={localizedTitle}, localizedDescription={localizedDescription}, currency={currency}, isVirtual={isVirtual}, isValidatedByPlatform={isValidatedByPlatform}, name={name}, stopAdsDuration={stopAdsDuration}]";
        }
    }

   
}    
