// Stand-in for the Android Native Plugin (Stan's Assets): Google Play billing (AndroidInAppPurchaseManager,
// AndroidInventory, BillingResult, GooglePurchaseTemplate, GoogleProductTemplate, GooglePurchaseState).
// No store is reached. Connect succeeds, product details get fixed local prices in the order the products
// were added, and Purchase answers NOT paid (user cancelled) unless a test has set TestAnswerPaid; each answer is
// kept in PurchaseAnswers (on a device the store's purchase sheet shows it to the player).
// Callbacks are raised at once, inside the call.
using System;
using System.Collections.Generic;
using System.Globalization;

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    public const int RESPONSE_OK = 0;
    public const int RESPONSE_USER_CANCELED = 1;
    public const int RESPONSE_ITEM_ALREADY_OWNED = 7;
    public const int RESPONSE_ITEM_NOT_OWNED = 8;
    public const int RESPONSE_NOT_CONNECTED = -1;

    // Only a test's own call may set this to true (and should set it back, or call Reset).
    // While false every Purchase answers "not paid".
    public static bool TestAnswerPaid = false;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    // Each Purchase call's answer, in order; read by tests and the host.
    public readonly List<BillingResult> PurchaseAnswers = new List<BillingResult>();

    private readonly List<string> _productIds = new List<string>();
    private readonly AndroidInventory _inventory = new AndroidInventory();
    private bool _isConnected;
    private int _orderCounter;

    public static AndroidInAppPurchaseManager Client
    {
        get { return Instance; }
    }

    public AndroidInventory Inventory
    {
        get { return _inventory; }
    }

    // For tests and the host: forgets products, purchases, the connection and every subscriber, and
    // sets TestAnswerPaid back to false.
    public static void Reset()
    {
        TestAnswerPaid = false;
        ActionBillingSetupFinished = null;
        ActionRetrieveProducsFinished = null;
        ActionProductPurchased = null;
        ActionProductConsumed = null;
        Instance._productIds.Clear();
        Instance._inventory.Clear();
        Instance.PurchaseAnswers.Clear();
        Instance._isConnected = false;
        Instance._orderCounter = 0;
    }

    public void AddProduct(string productId)
    {
        if (!_productIds.Contains(productId))
            _productIds.Add(productId);
    }

    public void Connect(string base64LicenseKey)
    {
        // The license key is ignored and setup always succeeds here. The plug-in binds to the Play
        // billing service, which can report failure.
        _isConnected = true;
        Raise(ActionBillingSetupFinished, new BillingResult(RESPONSE_OK, "Setup successful.", null));
    }

    public void RetrieveProducDetails()
    {
        if (!_isConnected)
        {
            Raise(ActionRetrieveProducsFinished, new BillingResult(RESPONSE_NOT_CONNECTED, "Billing service is not connected.", null));
            return;
        }
        for (int i = 0; i < _productIds.Count; i++)
        {
            // On a device prices come from the store. Here the product added i-th (from 0) costs
            // 0.99 + i, so the third one shows "$2.99".
            float price = 0.99f + i;
            _inventory.SetProduct(new GoogleProductTemplate(
                _productIds[i],
                price,
                "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                "USD"));
        }
        Raise(ActionRetrieveProducsFinished, new BillingResult(RESPONSE_OK, "Inventory refresh done.", null));
    }

    public void Purchase(string productId)
    {
        BillingResult result = Answer(productId);
        PurchaseAnswers.Add(result);
        Raise(ActionProductPurchased, result);
    }

    private BillingResult Answer(string productId)
    {
        if (!_isConnected)
            return new BillingResult(RESPONSE_NOT_CONNECTED, "Billing service is not connected.", new GooglePurchaseTemplate(productId));
        if (!TestAnswerPaid)
            return new BillingResult(RESPONSE_USER_CANCELED, "User canceled, not paid: " + productId, new GooglePurchaseTemplate(productId));
        if (_inventory.FindPurchase(productId) != null)
            return new BillingResult(RESPONSE_ITEM_ALREADY_OWNED, "Item already owned: " + productId, new GooglePurchaseTemplate(productId));
        _orderCounter++;
        var purchase = new GooglePurchaseTemplate(productId);
        purchase.OrderId = "local-order-" + _orderCounter;
        purchase.Token = "local-token-" + _orderCounter;
        purchase.PackageName = "local.package";
        purchase.Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        purchase.State = GooglePurchaseState.Purchased;
        _inventory.AddPurchase(purchase);
        return new BillingResult(RESPONSE_OK, "Purchase successful.", purchase);
    }

    public void Consume(string productId)
    {
        GooglePurchaseTemplate purchase = _inventory.FindPurchase(productId);
        if (purchase == null)
        {
            Raise(ActionProductConsumed, new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Item not owned.", new GooglePurchaseTemplate(productId)));
            return;
        }
        _inventory.RemovePurchase(purchase);
        Raise(ActionProductConsumed, new BillingResult(RESPONSE_OK, "Consume successful.", purchase));
    }

    private static void Raise(Action<BillingResult> handler, BillingResult result)
    {
        if (handler != null)
            handler(result);
    }
}

public class AndroidInventory
{
    private readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();
    private readonly List<GooglePurchaseTemplate> _purchases = new List<GooglePurchaseTemplate>();

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return _purchases; }
    }

    public List<GoogleProductTemplate> Products
    {
        get { return _products; }
    }

    public GoogleProductTemplate GetProductDetails(string sku)
    {
        return _products.Find(p => p.SKU == sku);
    }

    internal GooglePurchaseTemplate FindPurchase(string sku)
    {
        return _purchases.Find(p => p.SKU == sku);
    }

    internal void SetProduct(GoogleProductTemplate product)
    {
        _products.RemoveAll(p => p.SKU == product.SKU);
        _products.Add(product);
    }

    internal void AddPurchase(GooglePurchaseTemplate purchase)
    {
        _purchases.Add(purchase);
    }

    internal void RemovePurchase(GooglePurchaseTemplate purchase)
    {
        _purchases.Remove(purchase);
    }

    internal void Clear()
    {
        _products.Clear();
        _purchases.Clear();
    }
}

public class BillingResult
{
    private readonly int _response;
    private readonly string _message;
    private readonly GooglePurchaseTemplate _purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        _response = response;
        _message = message;
        _purchase = purchase;
    }

    public bool IsSuccess { get { return _response == AndroidInAppPurchaseManager.RESPONSE_OK; } }
    public bool isSuccess { get { return IsSuccess; } }
    public int Response { get { return _response; } }
    public int response { get { return _response; } }
    public string Message { get { return _message; } }
    public string message { get { return _message; } }
    public GooglePurchaseTemplate Purchase { get { return _purchase; } }
    public GooglePurchaseTemplate purchase { get { return _purchase; } }
}

public enum GooglePurchaseState
{
    Purchased = 0,
    Canceled = 1
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OrderId = string.Empty;
    public string PackageName = string.Empty;
    public string Token = string.Empty;
    public string Signature = string.Empty;
    public long Time;
    public GooglePurchaseState State = GooglePurchaseState.Canceled;

    public GooglePurchaseTemplate(string sku)
    {
        SKU = sku;
    }

    public override string ToString()
    {
        return "GooglePurchaseTemplate " + SKU + " " + OrderId + " " + State;
    }
}

public class GoogleProductTemplate
{
    public readonly string SKU;
    public readonly float Price;
    public readonly string LocalizedPrice;
    public readonly string PriceCurrencyCode;

    public GoogleProductTemplate(string sku, float price, string localizedPrice, string currencyCode)
    {
        SKU = sku;
        Price = price;
        LocalizedPrice = localizedPrice;
        PriceCurrencyCode = currencyCode;
    }
}
