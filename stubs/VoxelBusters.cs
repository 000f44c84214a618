// Stand-in for the VoxelBusters native billing plug-in: a store where nothing has been paid. A products
// request answers with the products asked for, a purchase with a transaction that is not PURCHASED,
// and a restore with no transactions. It logs what it answered.
using System;
using UnityEngine;

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string value) {
            return value ?? "null";
        }
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED }

    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    public class BillingProduct
    {
        public string ProductIdentifier;
    }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
    }

    public class BillingSettings
    {
        public BillingProduct[] Products;
    }

    public static class NPSettings
    {
        public static readonly BillingSettings Billing = new BillingSettings();
    }

    public static class NPBinding
    {
        public static readonly Billing Billing = new Billing();
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>
        /// Answers at once, before returning, unlike the plug-in, whose store answers arrive later
        /// through the events.
        /// </summary>
        public void RequestForBillingProducts(BillingProduct[] products) {
            Debug.Log("Store: answered the request for " + products.Length + " products");
            if (DidFinishRequestForBillingProductsEvent != null) DidFinishRequestForBillingProductsEvent(products, null);
        }

        public void BuyProduct(BillingProduct product) {
            BillingTransaction transaction = new BillingTransaction {
                ProductIdentifier = product.ProductIdentifier,
                TransactionState = eBillingTransactionState.FAILED,
                VerificationState = eBillingTransactionVerificationState.FAILED
            };
            Debug.Log("Store: purchase of " + product.ProductIdentifier + " answered " + transaction.TransactionState);
            if (DidFinishProductPurchaseEvent != null) DidFinishProductPurchaseEvent(transaction);
        }

        public void RestorePurchases() {
            Debug.Log("Store: restore answered with no transactions");
            if (DidFinishRestoringPurchasesEvent != null) DidFinishRestoringPurchasesEvent(new BillingTransaction[0], null);
        }
    }
}
