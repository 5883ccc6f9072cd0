/*
 * Runs in-app purchases through Unity IAP together with a game server and a billing server.
 * Initialize registers products and waits up to 30 seconds for OnInitialized or
 * OnInitializeFailed. BuyProduct gets a shop token from the game server, ResponseShopToken trades
 * it for a billing order id, and ResponseBillingServerOrderID records that id and starts the store
 * purchase. ProcessPurchase reads the receipt and sends it for verification, restoring the order
 * id first if none is recorded. ResponseBillingServerValidation confirms the purchase and asks for
 * delivery. _purchaseItemOrderIDDictionary links these steps by product id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Purchasing;
using JsonFx.Json;

namespace FENNODEX
{
	public class IAPManager : QUADABEX.MonoSingleton<IAPManager>, IStoreListener
	{
		#region Enums

		/// <summary>
		/// Cast to int and sent as marketType in every billing-server request; it stays kInvalid on
		/// platforms other than Android and iPhone.
		/// </summary>
		private enum MarketType
		{
			kInvalid = 0,
			kGoogle = 1,
			kApple = 2,
		}

		#endregion //Enums

		#region Variables

		/// <summary>
		/// Seconds before InitializeWaitingTimeOver reports failure if the store has not answered.
		/// </summary>
		private const float IAP_WAITING_TIME = 30.0f;
		/// <summary>
		/// Blocker id shared by the raise in BuyProduct and the lowers in OnPurchaseFailed,
		/// ResponseShopToken and ResponseBillingServerValidation, so each call targets the same
		/// loading blocker.
		/// </summary>
		private const int BUY_BLOCKER = 4949;
		private IStoreController _storeController;
		private IExtensionProvider _storeExtensionProvider;

		private TableCustomDataManager.ShopIAPProductIDData _shopIAPProductIDData = null;
		/// <summary>
		/// Maps a store-specific product id to the billing order id issued for it. An entry is
		/// added when the billing server returns an order id. It is removed after delivery or a
		/// store purchase failure, and while it exists BuyProduct refuses that product.
		/// </summary>
		private Dictionary<string, string> _purchaseItemOrderIDDictionary = new Dictionary<string, string>();

		/// <summary>
		/// Invoked once: with true by OnInitialized, or with false by OnInitializeFailed or the
		/// timeout. Each path nulls it, so only the first outcome reaches the caller.
		/// </summary>
		private System.Action<bool> _initializationFinishAction = null;
		private System.Action<int> _shopDisableItemAction = null;
		/// <summary>
		/// One-shot callback run after item delivery; when it is null, FixedUI is refreshed
		/// instead.
		/// </summary>
		private System.Action<int, List<ProductData>, List<ProductData>> _shopGetItemPackDirectionAction = null;

		private MarketType _currentMarketType = MarketType.kInvalid;
		private bool _isInitialize = false;

		#endregion //Variables

		#region Properties

		public bool isInitialize { get { return _isInitialize; }}

		#endregion //Properties

		public void SetInitializationFinishAction(System.Action<bool> initializeFinishAction)
		{
			_initializationFinishAction = initializeFinishAction;
		}

		public void SetShopDisableItemAction(System.Action<int> shopDisableItemAction)
		{
			_shopDisableItemAction = shopDisableItemAction;
		}

		public void SetShopGetItemPackDirectionAction(System.Action<int, List<ProductData>, List<ProductData>> shopGetItemPackDirectionAction)
		{
			_shopGetItemPackDirectionAction = shopGetItemPackDirectionAction;
		}

		//iap_manager 초기화를 레디 시킨다
		public void ReadyForInitialize()
		{
			// Clearing the flag lets Initialize run again; the stored controller and pending order
			// ids are left as they are.
			_isInitialize = false;
		}

		public void Initialize()
		{
			// The flag is set only in OnInitialized, so a call made while an earlier
			// initialization is still pending starts another one.
			if(_isInitialize)
				return;

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			_shopIAPProductIDData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.ShopIAPProductIDData>(TableCustomDataManager.TableCustomDataType.kShopIAPProductIDData);
			IDictionaryEnumerator dicEnumerator = _shopIAPProductIDData.GetCurrentPlatformIAPProductIDDictionaryEnumerator();
			
			string productID = string.Empty;
			// Every product id for the current platform is registered as Consumable.
			while(dicEnumerator.MoveNext())
			{
				productID = dicEnumerator.Value as string;
				builder.AddProduct(productID, ProductType.Consumable);
			}

			switch(Application.platform)
			{
			case RuntimePlatform.Android:
				_currentMarketType = MarketType.kGoogle;
				break;
			case RuntimePlatform.IPhonePlayer:
				_currentMarketType = MarketType.kApple;
				break;
			}

			UnityPurchasing.Initialize(this, builder);
			// Invoked by method name after IAP_WAITING_TIME seconds; if OnInitialized has already
			// run, the handler returns without doing anything.
			Invoke("InitializeWaitingTimeOver", IAP_WAITING_TIME);
		}

		/// <summary>
		/// shopItemPackTableNo 로 플랫폼에 맞는 ProductID를 리턴한다.
		/// ProductID는 플랫폼 주체의 아이템 ID임으로 각 플랫폼별로 다르다.
		/// </summary>
		/// <param name="shopItemPackTableNo">테이블 번호</param>
		private string GetProductID(int shopItemPackTableNo)
		{
			// Returns an empty string when it cannot resolve an id, after logging why.
			if(_isInitialize == false)
			{
				QUADABEX.Debug.LogError("[IAPManager] GetProductID, Need to initialize.");
				return string.Empty;
			}

			if(_shopIAPProductIDData == null)
			{
				QUADABEX.Debug.LogError("[IAPManager] GetProductID, _shopIAPProductIDData is null.");
				return string.Empty;
			}

			return _shopIAPProductIDData.GetCurrentPlatformProductID(shopItemPackTableNo);
		}

		/// <summary>상품의 현지화된 가격 문자열을 리턴한다</summary>
		public string GetProductLocalizedPrice(int shopItemPackTableNo)
		{
			// "-" is the placeholder price when the manager is not ready or the product is missing
			// or unavailable.
			if(_isInitialize == false)
				return "-";
			
			string productID = GetProductID(shopItemPackTableNo);
			
			var product = _storeController.products.WithStoreSpecificID(productID);
			if(product == null)
				return "-";
			
			if(product.availableToPurchase == false)
				return "-";
			
			return product.metadata.localizedPriceString;
		}

		public void BuyProduct(int shopItemPackTableNo, int quantity = 1)
		{
			// Every guard below shows an error popup and returns before the loading blocker is
			// raised.
			if(_isInitialize == false)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(10));
				QUADABEX.Debug.LogError("[IAPManager] BuyProduct, _isInitialize is false.");
				return;
			}
			
			string productID = GetProductID(shopItemPackTableNo);
			
			var product = _storeController.products.WithStoreSpecificID(productID);
			if(product == null)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(11));
				QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] BuyProduct, product is null. productID= ", productID);
				return;
			}
			
			if(product.availableToPurchase == false)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(12));
				QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] BuyProduct, product.availableToPurchase is false. productID= ", productID);
				return;
			}
			
			// A recorded order id means an earlier purchase of this product has not yet finished
			// delivery or failed.
			if(_purchaseItemOrderIDDictionary.ContainsKey(productID) == true)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(13));
				QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] BuyProduct, This productID already has orderID. productID= ", productID);
				return;
			}
			
			// The blocker stays up across the server round trips until a failure, a disabled item
			// or validation lowers it.
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);
			
			HTTPRequest request = new HTTPRequest("shop/token");
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeInt("tableNo", shopItemPackTableNo);
			request.EncodeInt("quantity", quantity);
			
			// ResponseShopToken reads these by position: [0] is the shop table number and [1] is
			// the Product.
			object[] param = new object[]{shopItemPackTableNo, product};
			QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(request, this.ResponseShopToken, param);
		}

		private void ResponseShopToken(HTTPResponse res, params object[] param)
		{
			if(param.Length == 0)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(15));
				QUADABEX.Debug.LogError("[IAPManager] ResponseShopToken, param.Length == 0");
				return;
			}
			
			// isDisabled is optional; the purchase stops here only when the field is present and
			// true.
			if(res.IsEmpty("isDisabled") == false)
			{
				bool isDisabled = res.DecodeBool("isDisabled");
				if(isDisabled == true)
				{
					QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);
					
					int shopItemPackTableNo = 0;
					// param[0] holds the boxed table number and is parsed back from its string
					// form; for example, 12 boxed gives "12" and then 12.
					if(int.TryParse(param[0].ToString(), out shopItemPackTableNo) == false)
					{
						QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] ResponseShopToken, Can't parse param[0]. param[0]= ", param[0]);
						return;
					}

					QUADABEX.Debug.LogWarning("[IAPManager] ResponseShopToken, This shop item is disabled by server. shopItemPackTableNo= " + shopItemPackTableNo);
					
					//비활성화 상품 강제 갱신
					if(_shopDisableItemAction != null)
						_shopDisableItemAction(shopItemPackTableNo);
					
					return;
				}
			}
			
			if(res.IsEmpty("token") == true)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(14));
				QUADABEX.Debug.LogError("[IAPManager] ResponseShopToken, token is Empty");
				return;
			}
			
			Product product = param[1] as Product;
			string token = res.DecodeStr("token");
			
			// The product's store-specific id is sent as the sku for the order id request.
			HTTPRequest request = GetOrderIDRequest(token, product.definition.storeSpecificId);
			// The Product is the only param, so ResponseBillingServerOrderID reads it at index 0.
			QUADABEX.NetSingleton<QUADABEX.BillingHTTPHandler_Clone>.instance.SendRequest(request, ResponseBillingServerOrderID, product);
		}

		private void InitializeWaitingTimeOver()
		{
			//이미 IAPManager 가 초기화 되어 있다면 종료
			if(_isInitialize == true)
				return;

			//인앱 서버에서 응답이 없으므로 초기화 종료 처리
			if(_initializationFinishAction != null)
				_initializationFinishAction(false);
			
			_initializationFinishAction = null;
		}

		#region IStoreListener Implement
		
		/// <summary>
		/// Keeps the controller for price lookups, purchases and confirmations, then reports
		/// success once.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			_storeController = controller;
			_storeExtensionProvider = extensions;
			_isInitialize = true;
			
			if(_initializationFinishAction != null)
				_initializationFinishAction(true);

			_initializationFinishAction = null;
		}

		/// <summary>
		/// Each known reason maps to its own UI string and any other reason to client error 27.
		/// _isInitialize stays false, so Initialize can be retried.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] OnInitializeFailed, Initialize fail reason= ", error);

			string message = string.Empty;
			switch(error)
			{
			case InitializationFailureReason.PurchasingUnavailable:
				{
					message = QUADABEX.TableUIString.GetUIString(956);
					break;
				}
			case InitializationFailureReason.NoProductsAvailable:
				{
					message = QUADABEX.TableUIString.GetUIString(957);
					break;
				}
			case InitializationFailureReason.AppNotKnown:
				{
					message = QUADABEX.TableUIString.GetUIString(958);
					break;
				}
			default:
				{
					message = QUADABEX.TableContentsClientError.GetMessage(27);
					break;
				}
			}

			GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), message);
			
			if(_initializationFinishAction != null)
				_initializationFinishAction(false);
			
			_initializationFinishAction = null;
		}

		/// <summary>
		/// Lowers the blocker and drops the product's order id, so the same product can be bought
		/// again.
		/// </summary>
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);

			QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] OnPurchaseFailed, Purchase fail reason= ", failureReason);
			string message = string.Empty;
			switch(failureReason)
			{
			case PurchaseFailureReason.PurchasingUnavailable:
				{
					message = QUADABEX.TableUIString.GetUIString(959);
					break;
				}
			case PurchaseFailureReason.ExistingPurchasePending:
				{
					message = QUADABEX.TableUIString.GetUIString(960);
					break;
				}
			case PurchaseFailureReason.ProductUnavailable:
				{
					message = QUADABEX.TableUIString.GetUIString(961);
					break;
				}
			case PurchaseFailureReason.SignatureInvalid:
				{
					message = QUADABEX.TableUIString.GetUIString(962);
					break;
				}
			case PurchaseFailureReason.UserCancelled:
				{
					message = QUADABEX.TableUIString.GetUIString(963);
					break;
				}
			case PurchaseFailureReason.PaymentDeclined:
				{
					message = QUADABEX.TableUIString.GetUIString(964);
					break;
				}
			case PurchaseFailureReason.DuplicateTransaction:
				{
					message = QUADABEX.TableUIString.GetUIString(965);
					break;
				}
			case PurchaseFailureReason.Unknown:
				{
					message = QUADABEX.TableUIString.GetUIString(966);
					break;
				}
			default:
				{
					message = string.Format(QUADABEX.TableContentsClientError.GetMessage(16), failureReason.ToString());
					break;
				}
			}

			GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), message);
			_purchaseItemOrderIDDictionary.Remove(product.definition.storeSpecificId);
		}

		/// <summary>
		/// Unity IAP's receipt is a JSON object whose Payload and TransactionID entries are read
		/// here. Every path returns Pending, so the store keeps the transaction open until
		/// ResponseBillingServerValidation calls ConfirmPendingPurchase. When either entry is
		/// missing, only a popup is shown and nothing is sent.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs parameter)
		{
			Product product = parameter.purchasedProduct;
			string productID = product.definition.storeSpecificId;
			QUADABEX.Debug.Log("[IAPManager] ProcessPurchase, productID= " + productID);
			QUADABEX.Debug.Log("[IAPManager] ProcessPurchase, receipt= " + product.receipt);
			
			Dictionary<string, string> receiptDictionary = JsonReader.Deserialize<Dictionary<string, string>>(product.receipt);
			if(receiptDictionary.ContainsKey("Payload") == false)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(17));
				string logMessage = Util.StringFormat(new string[]{"[IAPManager] ProcessPurchase, Receipt[Payload] has not data. userNo= ", GSingleton<StorageUser>.instance.userNo.ToString(), ", storeSpecificId= "});
				QUADABEX.Debug.LogErrorWithAdditionalData(logMessage, product.definition.storeSpecificId);
				return PurchaseProcessingResult.Pending;
			}
			
			string payloadData = receiptDictionary["Payload"];
			
			if(receiptDictionary.ContainsKey("TransactionID") == false)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(18));
				string logMessage = Util.StringFormat(new string[]{"[IAPManager] ProcessPurchase, Receipt[TransactionID] has not data. userNo= ", GSingleton<StorageUser>.instance.userNo.ToString(), ", storeSpecificId= "});
				QUADABEX.Debug.LogErrorWithAdditionalData(logMessage, product.definition.storeSpecificId);
				return PurchaseProcessingResult.Pending;
			}
			
			string transactionID = receiptDictionary["TransactionID"];
			
			//Receipt가 만료되었을 경우 orderID가 없다. Restore 프로토콜로 재발급 한다.
			if(_purchaseItemOrderIDDictionary.ContainsKey(productID) == false)
			{
				HTTPRequest orderIDRestoreRequest = GetBillingServerOrderIDRestore(productID);
				// The transaction id and payload travel as params [1] and [2] so the restore
				// response can build the same verify request.
				QUADABEX.NetSingleton<QUADABEX.BillingHTTPHandler_Clone>.instance.SendRequest(orderIDRestoreRequest, this.ResponseBillingServerRestoreOrderID, product, transactionID, payloadData);
				return PurchaseProcessingResult.Pending;
			}
			
			string orderID = _purchaseItemOrderIDDictionary[productID];
			HTTPRequest request = GetBillingServerVerifyRequest(orderID, transactionID, payloadData);
			QUADABEX.NetSingleton<QUADABEX.BillingHTTPHandler_Clone>.instance.SendRequest(request, ResponseBillingServerValidation, product);
			
			return PurchaseProcessingResult.Pending;
		}

		/// <summary>
		/// Base for every billing-server request: user number, session key and market type.
		/// </summary>
		private HTTPRequest GetBillingServerBaseRequest(string packetName)
		{
			HTTPRequest request = new HTTPRequest(packetName);
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeInt("marketType", (int)_currentMarketType);
			return request;
		}

		private HTTPRequest GetOrderIDRequest(string token, string sku)
		{
			HTTPRequest request = GetBillingServerBaseRequest("order/id");
			request.EncodeStr("token", token);
			request.EncodeStr("sku", sku);
			return request;
		}

		private HTTPRequest GetBillingServerVerifyRequest(string orderID, string transactionID, string payloadData)
		{
			HTTPRequest request = GetBillingServerBaseRequest("verify");
			request.EncodeStr("orderID", orderID);
			request.EncodeStr("transactionID", transactionID);
			request.EncodeStr("receipt", payloadData);
			return request;
		}

		private HTTPRequest GetBillingServerOrderIDRestore(string sku)
		{
			HTTPRequest request = GetBillingServerBaseRequest("order/id/restore");
			request.EncodeStr("sku", sku);
			return request;
		}

		private void ResponseBillingServerOrderID(HTTPResponse res, params object[] param)
		{
			if(res.IsEmpty("orderID") == true)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(19));
				QUADABEX.Debug.LogError("[IAPManager] ResponseBillingServerOrderID, orderID is Empty");
				return;
			}
			
			if(param.Length == 0)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(20));
				QUADABEX.Debug.LogError("[IAPManager] ResponseBillingServerOrderID, param.Length == 0");
				return;
			}

			Product product = param[0] as Product;
			string orderID = res.DecodeStr("orderID");
			
			// Recording the order id before InitiatePurchase lets ProcessPurchase find it when the
			// store reports the completed purchase.
			_purchaseItemOrderIDDictionary.Add(product.definition.storeSpecificId, orderID);
			_storeController.InitiatePurchase(product);
		}
		
		private void ResponseBillingServerRestoreOrderID(HTTPResponse res, params object[] param)
		{
			if(res.IsEmpty("orderID") == true)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(21));
				QUADABEX.Debug.LogError("[IAPManager] ResponseBillingServerRestoreOrderID, orderID is Empty");
				return;
			}
			
			// Expects product, transaction id and payload in that order, as sent by
			// ProcessPurchase.
			if(param.Length < 3)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(22));
				QUADABEX.Debug.LogError("[IAPManager] ResponseShopToken, param.Length < 3");
				return;
			}
			
			string orderID = res.DecodeStr("orderID");
			Product product = param[0] as Product;
			string transactionID = param[1] as string;
			string payloadData = param[2] as string;
			
			HTTPRequest request = GetBillingServerVerifyRequest(orderID, transactionID, payloadData);
			QUADABEX.NetSingleton<QUADABEX.BillingHTTPHandler_Clone>.instance.SendRequest(request, this.ResponseBillingServerValidation, product);
		}
		
		private void ResponseBillingServerValidation(HTTPResponse res, params object[] param)
		{
			// Lowered first, so the blocker comes down whichever check below fails.
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BUY_BLOCKER);
			
			if(param.Length == 0)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(23));
				QUADABEX.Debug.LogError("[IAPManager] ResponseBillingServerValidation, param.Length == 0");
				return;
			}
			
			Product product = param[0] as Product;
			string productID = product.definition.storeSpecificId;
			if(product == null)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(24));
				QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] ResponseServerValidation, product is null. productID= ", productID);
				return;
			}
			
			if(product.availableToPurchase == false)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(25));
				QUADABEX.Debug.LogErrorWithAdditionalData("[IAPManager] ResponseServerValidation, product.availableToPurchase is false. productID= ", productID);
				return;
			}
			
			if(res.IsEmpty("orderID") == true)
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableContentsClientError.GetMessage(26));
				QUADABEX.Debug.LogError("[IAPManager] ResponseBillingServerOrderID, orderID is Empty");
				return;
			}
			
			string orderID = res.DecodeStr("orderID");
			// The store transaction is confirmed before the delivery request is sent, so the store
			// will not call ProcessPurchase for it again.
			_storeController.ConfirmPendingPurchase(product);
			
			// The order id is removed only inside the delivery callback, so BuyProduct keeps
			// refusing this product until delivery succeeds.
			GSingleton<GameInfoNetManager>.instance.RequestShopProvideCashItem(orderID,
			(shopItemPackTableNo, productDataList, productDataListFromPack) =>
			{
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(469));
				if(_shopGetItemPackDirectionAction != null)
				{
					_shopGetItemPackDirectionAction(shopItemPackTableNo, productDataList, productDataListFromPack);
					// Cleared after one use, so a later purchase falls back to the FixedUI refresh
					// unless a new action is set.
					_shopGetItemPackDirectionAction = null;
				}
				else
					QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
				
				_purchaseItemOrderIDDictionary.Remove(productID);
			}
			);
		}
		#endregion //IStoreListener Implement
	}

}
