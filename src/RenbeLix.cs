/*
 * Runs in-app purchases through Unity IAP for three consumable items. Awake registers them under
 * short product IDs, each mapped to an App Store ID, and starts initialization. OnInitialized
 * keeps the controller and extensions, fills in ShopUI's titles and prices, and hooks deferred
 * purchases. buy only starts a purchase; the result arrives later in ProcessPurchase, which checks
 * the receipt, adds the items through ProductManager and refreshes ProductUI, or in
 * OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class RenbeLix : MonoBehaviour, IStoreListener
{
		/// <summary>
		/// Both stay null until OnInitialized sets them, which is what isInitialized checks.
		/// </summary>
		private IStoreController storeController;
		private IExtensionProvider extensions;
		public ProductUI pui;
		public ShopUI sui;

		private static string kProductIDApple_Hammer20 = "com.examplegames.airforce.hammer20";
		private static string kProductIDApple_Boom5= "com.examplegames.airforce.boom5";
		private static string kProductIDApple_Revive5= "com.examplegames.airforce.revive5";
	
		/// <summary>
		/// These short IDs are the ones used in code and compared in ProcessPurchase; the
		/// store-specific IDs above are mapped only for the App Store.
		/// </summary>
		private  static  string kProductIDHammer20 = "hammer";
		private  static  string kProductIDBoom5 = "boom";
		private	 static  string kProductIDRevive5 = "revive";

		void Awake ()
		{
			// Having no connection only triggers a notification; initialization still starts and
			// reports back through OnInitialized or OnInitializeFailed.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				MessageCenter.mc.notify(8001);
			}
			//Initialize.
			StandardPurchasingModule module = StandardPurchasingModule.Instance ();
			ConfigurationBuilder builder = ConfigurationBuilder.Instance (module);
			builder.AddProduct (kProductIDHammer20, ProductType.Consumable, 
				new IDs (){ { kProductIDApple_Hammer20, AppleAppStore.Name} });
			builder.AddProduct (kProductIDBoom5,ProductType.Consumable, 
				new IDs (){ { kProductIDApple_Boom5, AppleAppStore.Name } });
			builder.AddProduct (kProductIDRevive5, ProductType.Consumable, 
				new IDs (){ { kProductIDApple_Revive5, AppleAppStore.Name } });
			// Initialize is asynchronous, so a purchase attempted before OnInitialized runs falls
			// into the not-initialized branch of buy.
			UnityPurchasing.Initialize (this, builder);
		}

		private bool isInitialized()
		{
			return storeController != null && extensions != null;
		}

		public void buyBoom()
		{
			buy (kProductIDBoom5);
		}

		public void buyHammer()
		{
			buy (kProductIDHammer20);
		}

		public void buyLife()
		{
			buy (kProductIDRevive5);
		}

		private void buy(string productID)
		{
			if (isInitialized()) {
				Product product = storeController.products.WithID (productID);

				// WithID gives null for an unknown ID, and a product the store cannot sell is not
				// availableToPurchase.
				if (product != null && product.availableToPurchase) {
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					storeController.InitiatePurchase (product);
				} else {
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					MessageCenter.mc.notify(8006);
				}
			} else {
				Debug.Log ("BuyProductID FAIL. Not initialized.");
				MessageCenter.mc.notify(8005);
			}
		}

		//交易恢复
		public void RestorePurchases ()
		{
			if (!isInitialized ()) {
				Debug.Log ("RestorePurchases FAIL. Not initialized.");
				return;
			}
			
			// Only iOS gets a restore. Restored transactions come back through ProcessPurchase,
			// and the callback only logs whether the request succeeded.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Debug.Log ("RestorePurchases started ...");
				
				IAppleExtensions apple = extensions.GetExtension<IAppleExtensions> ();
				apple.RestoreTransactions ((bool result) => {
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			} else {
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		public void OnInitializeFailed (InitializationFailureReason error)
		{
			MessageCenter.mc.notify(8002);
			Debug.Log ("IAP初始化失败！" + error.ToString ());
		}

		private bool validate (PurchaseEventArgs e)
		{
			bool validPurchase = false;

			// Checks the receipt against AppleTangle.Data for Apple receipts, with null passed in
			// place of a Google Play key.
			var validator = new CrossPlatformValidator (null, AppleTangle.Data (), Application.identifier);
			try {
				var result = validator.Validate (e.purchasedProduct.receipt);
				Debug.Log ("Receipt is valid. Contents:");
				// Each purchase in the receipt is logged, with extra fields logged for Google Play
				// and Apple receipt types.
				foreach (IPurchaseReceipt productReceipt in result) {
					Debug.Log (productReceipt.productID);
					Debug.Log (productReceipt.purchaseDate);
					Debug.Log (productReceipt.transactionID);

					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google) {
						Debug.Log (google.transactionID);
						Debug.Log (google.purchaseState);
					}
					
					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple) {
						Debug.Log (apple.originalTransactionIdentifier);
						Debug.Log (apple.subscriptionExpirationDate);
						Debug.Log (apple.cancellationDate);
						Debug.Log (apple.quantity);
					}
				}
				validPurchase = true;
			} catch (IAPSecurityException) {
				Debug.Log ("Invalid receipt, not unlocking content");
				validPurchase = false;
			}
			return validPurchase;
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
		{
			Debug.Log("Buy seccess. " + e.purchasedProduct.metadata.localizedTitle);

			if(validate(e))
			{  
				SoundPlayer.sound.buySuccess();
				string productID = e.purchasedProduct.definition.id;
				// Rewards are hammer +20, boom +5 and life +5; for example, 3 hammers become 23,
				// and the ProductManager setter saves the new total.
				if (productID == kProductIDHammer20) {
					EffectSpawner.effect.showHammerAddEffect(new Vector3(-1.4f,-1));
					ProductManager.pm.HammerCount += 20;
				}
				else if (productID == kProductIDBoom5) {
					EffectSpawner.effect.showBoomAddEffect(new Vector3(0f,-1));
					ProductManager.pm.BoomCount += 5;
				}
				else if (productID == kProductIDRevive5) {
					EffectSpawner.effect.showLifeAddEffect(new Vector3(1.4f,-1));
					ProductManager.pm.LifeCount += 5;
				}
				pui.refreshText();
			}
			else
			{	
				MessageCenter.mc.notify(8004);
			}
			// Complete is returned on both branches, which tells Unity IAP the transaction is
			// finished and need not be delivered again.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed (Product i, PurchaseFailureReason p)
		{
			Debug.Log ("购买失败，产品是" + i.definition.id + "失败原因：" + p.ToString ());
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			this.extensions = extensions;
			// Assumes all three products exist in the controller; otherwise WithID gives null and
			// the metadata read throws.
			Product product = storeController.products.WithID (kProductIDBoom5);
			sui.setBoomString (product.metadata.localizedTitle,product.metadata.localizedPriceString);
			product = storeController.products.WithID (kProductIDHammer20);
			sui.setHammerString (product.metadata.localizedTitle,product.metadata.localizedPriceString);
			product = storeController.products.WithID (kProductIDRevive5);
			sui.setLifeString (product.metadata.localizedTitle,product.metadata.localizedPriceString);
			// Register for deferred purchases of this product.
			IAppleExtensions apple = extensions.GetExtension<IAppleExtensions> ();
			apple.RegisterPurchaseDeferredListener(onDeferred);
		}

		private void onDeferred(Product p){
			Debug.Log ("网速太慢！");
		}
}
