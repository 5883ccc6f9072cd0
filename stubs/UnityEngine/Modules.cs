// Stands in for the Unity engine's service modules: Analytics (records nothing), Advertisements (never ready
// unless a test sets Advertisement.testReady), Purchasing (a billing stand-in: every purchase is declined
// unless a test sets UnityPurchasing.testPurchaseSucceeds), SocialPlatforms (not signed in unless a test sets
// Social.testAuthenticated), AndroidJavaObject (the device's side of the Java classes: PermissionChecker on a
// device where the storage permission was granted; any other class does nothing), and the namespaces imported
// but unused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly PermissionChecker _permissionChecker;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className == PermissionChecker.ClassName) _permissionChecker = new PermissionChecker();
        }

        public void Call(string methodName, params object[] args) => _permissionChecker?.Call(methodName, args);
        public T Call<T>(string methodName, params object[] args) => _permissionChecker?.Call(methodName, args) is T result ? result : default;
        public void Dispose() { }
    }

    // com.beldevik.permission.PermissionChecker on a device where the storage permission was granted: Initialize
    // names the GameObject its answers go to, HasPermission tells whether a permission is granted, and
    // RequestPermission answers on the next frame through UnitySendMessage: OnAllow when granted, else OnDeny.
    sealed class PermissionChecker
    {
        internal const string ClassName = "com.beldevik.permission.PermissionChecker";
        static readonly HashSet<string> s_granted = new HashSet<string> { "android.permission.WRITE_EXTERNAL_STORAGE" };
        string _objectName;

        internal object Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "Initialize": _objectName = (string)args[0]; return null;
                case "HasPermission": return s_granted.Contains((string)args[0]);
                case "RequestPermission":
                    string answer = s_granted.Contains((string)args[0]) ? "OnAllow" : "OnDeny";
                    PlayerLoop.Post(() => UnitySendMessage(_objectName, answer));
                    return null;
                default: return null;
            }
        }

        // As the Java side's UnitySendMessage: every component of the named active object gets the message.
        static void UnitySendMessage(string objectName, string methodName)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null) return;
            foreach (Component c in target.components.ToArray()) Messages.Send(c, methodName, "");
        }
    }

    public static class Social
    {
        // Test hook (not Unity API): whether Authenticate succeeds.
        public static bool testAuthenticated;

        // The platform a sign-in SDK installs (Google Play Games' Activate); the stand-in's own one until then.
        public static ISocialPlatform Active { get; set; } = new LocalPlatform();

        public static ILocalUser localUser => Active.localUser;

        internal static void ResetAll()
        {
            testAuthenticated = false;
            Active = new LocalPlatform();
        }

        sealed class LocalPlatform : ISocialPlatform
        {
            public ILocalUser localUser { get; } = new LocalUser();
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                bool result = testAuthenticated;
                PlayerLoop.Post(() => { authenticated = result; callback?.Invoke(result); });
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => AnalyticsResult.Ok;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Test hook (not Unity API): ads are ready only when a test sets this.
        public static bool testReady;

        public static void Initialize(string gameId, bool testMode) { }

        public static bool IsReady(string placementId) => testReady;

        // A ready ad "plays" and reports Finished on the next frame; otherwise Failed.
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = testReady ? ShowResult.Finished : ShowResult.Failed;
            PlayerLoop.Post(() => options?.resultCallback?.Invoke(result));
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    // The stand-in store has no prices to show.
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "0";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> _products;
        internal ProductCollection(IEnumerable<Product> products) { _products = products.ToList(); }
        public Product WithStoreSpecificID(string id) => _products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        public Product[] all => _products.ToArray();
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        // Test hook (not Unity API): a purchase succeeds only when a test sets this; otherwise it is declined.
        public static bool testPurchaseSucceeds;

        // Answers OnInitialized on the next frame with a store holding the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.products.Select(d => new Product(d)));
            PlayerLoop.Post(() => listener.OnInitialized(controller, controller));
        }

        sealed class StoreController : IStoreController, IExtensionProvider
        {
            readonly IStoreListener _listener;
            public StoreController(IStoreListener listener, IEnumerable<Product> products) { _listener = listener; this.products = new ProductCollection(products); }
            public ProductCollection products { get; }

            // A succeeding purchase hands ProcessPurchase a Unity IAP style receipt
            // {"Store","TransactionID","Payload"}; the Payload is {"productId","transactionId"} as JSON text.
            public void InitiatePurchase(Product product)
            {
                if (!testPurchaseSucceeds)
                {
                    PlayerLoop.Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                    return;
                }
                string transactionId = Guid.NewGuid().ToString("N");
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["productId"] = product.definition.storeSpecificId, ["transactionId"] = transactionId });
                product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "StandIn", ["TransactionID"] = transactionId, ["Payload"] = payload });
                PlayerLoop.Post(() => _listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }

            public void ConfirmPendingPurchase(Product product) { }
        }
    }
}

namespace UnityEngine.UI { internal static class Namespace { } }
namespace UnityEngine.EventSystems { internal static class Namespace { } }
namespace UnityEngine.Audio { internal static class Namespace { } }
namespace UnityEngine.Playables { internal static class Namespace { } }
namespace UnityEngine.Events { internal static class Namespace { } }
namespace UnityEngine.Serialization { internal static class Namespace { } }
namespace UnityEngine.Assertions { internal static class Namespace { } }
