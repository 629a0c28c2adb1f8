/*
 * Sells a single non-consumable product through Unity IAP on Google Play. Init registers each item
 * and starts UnityPurchasing with this object as listener; OnInitialized stores the controller,
 * grants VIP when the product shows a receipt or transaction, and lists the enabled items.
 * ProcessPurchase grants VIP, and the Purchasing flag blocks a second purchase while one is
 * running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Brasanix
{
    class IAP : Singleton<IAP>, IStoreListener
    {
        /// <summary>
        /// enabled is fixed in the items table; available is set only when the store reports the
        /// product.
        /// </summary>
        class Item
        {
            public Item(string id, ProductType type, bool enabled = true)
            {
                this.id = id;
                this.type = type;
                this.enabled = enabled;
            }

            public string id;
            public ProductType type;

            public bool enabled;
            public bool available;
        }

        const string NO_ADS_ID = "com.brasanix.stackhit.noads";

        Item[] items = new Item[] 
        {
            new Item(NO_ADS_ID, ProductType.NonConsumable)
        };

        /// <summary>
        /// Keyed by product id for the lookups in OnInitialized; a duplicate id in items would make
        /// Dictionary.Add throw in Init.
        /// </summary>
        Dictionary<string, Item> itemMap = new Dictionary<string, Item>(2);        
        List<Item> availableItems = new List<Item>(2);

        IStoreController storeController;
        IExtensionProvider storeExtensionProvider;

        /// <summary>
        /// True once OnInitialized has stored the controller.
        /// </summary>
        public bool Initialized { get { return storeController != null; } }
        public bool Purchasing { get; private set; }

        public void Init()
        {
            var module = StandardPurchasingModule.Instance();

            var builder = ConfigurationBuilder.Instance(module);
            
            var storeId = "GooglePlay";
            foreach(var item in items)
            {
                itemMap.Add(item.id, item);
                
                builder.AddProduct(item.id, item.type, new IDs { {item.id, storeId} } );
            }
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Buys the first available item; with one item in the table, that is the no-ads product.
        /// </summary>
        public void PurchaseVip()
        {
            if (availableItems.Count > 0)
                Purchase(availableItems[0].id);
        }

        public void Purchase(string productId)
        {
            if (!Initialized || Purchasing)
                return;

            // Set before the product lookup; OnPurchaseFailed clears it.
            Purchasing = true;

            Product product = storeController.products.WithID(productId);

            if (product != null)
                storeController.InitiatePurchase(product);            
        }
        

        #region IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            storeExtensionProvider = extensions;

            foreach (Product product in controller.products.all)
            {                
                if (itemMap.TryGetValue(product.definition.id, out Item item))
                {
                    // For a non-consumable, any of a receipt flag, receipt text or transaction id
                    // counts as ownership.
                    if ((product.hasReceipt || !string.IsNullOrEmpty(product.receipt) || !string.IsNullOrEmpty(product.transactionID)) && product.definition.type == ProductType.NonConsumable)
                    {
                        Profile.Instance.VIP = true;                        
                    }

                    if(item.enabled)
                    {
                        item.available = true;
                        availableItems.Add(item);
                    }
                }
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.LogError("IAP error: " + error.ToString());
        }

        /// <summary>
        /// Every processed purchase grants VIP whatever its product id; Complete tells the store
        /// the purchase needs no further handling.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Profile.Instance.VIP = true;
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Purchasing = false;
        }

        public void RestorePurchases(bool autoRestore = false)
        {
            // If Purchasing has not yet been set up ...
            if (!Initialized)
                return;
            
            // Does nothing before initialization; the restore result is ignored.
            storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
            {
            });
        }
        #endregion
    }
}
