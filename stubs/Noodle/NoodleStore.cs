// Stand-in for the Noodle store (in-app billing): nothing is paid here, so no purchase succeeds unless a test calls SucceedNextPurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Noodle
{
    public class NoodleStore : NoodleSingleton<NoodleStore>
    {
        /// <summary>
        /// A product as the store lists it: its id, its price text and the quantity it gives.
        /// </summary>
        [Serializable]
        public class Product
        {
            public string productId;
            public string price;
            public int quantity;
        }

        public static event Action<string> OnPurchaseSucceeded;

        public List<Product> products = new List<Product>();

        static bool succeedNextPurchase;

        /// <summary>
        /// For tests: the next BuyProduct counts as paid.
        /// </summary>
        public static void SucceedNextPurchase()
        {
            succeedNextPurchase = true;
        }

        public void InitializeNoodleStore()
        {
            Debug.Log("[NoodleStore] Initialized.");
        }

        public string GetPriceString(string productId)
        {
            Product product = FindProduct(productId);
            return product != null ? product.price : string.Empty;
        }

        public int GetProductQuantity(string productId)
        {
            Product product = FindProduct(productId);
            return product != null ? product.quantity : 0;
        }

        public void BuyProduct(string productId)
        {
            if (!succeedNextPurchase)
            {
                Debug.Log("[NoodleStore] Purchase of " + productId + " not paid.");
                return;
            }

            succeedNextPurchase = false;
            Debug.Log("[NoodleStore] Purchase of " + productId + " succeeded.");
            if (OnPurchaseSucceeded != null)
            {
                OnPurchaseSucceeded(productId);
            }
        }

        Product FindProduct(string productId)
        {
            foreach (Product product in products)
            {
                if (product.productId == productId)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
