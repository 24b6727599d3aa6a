// Stand-in for the app store (UnityEngine.Purchasing): nothing can be bought here. The store answers
// unpaid; only a test's own call to CompletePurchase raises a purchase.
using System;

namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs
    {
        public string productId;
    }

    public static class PurchaseManager
    {
        public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;

        public static bool CheckBuyState(string productId) => false;

        public static void CompletePurchase(string productId) =>
            OnPurchaseNonConsumable?.Invoke(new PurchaseEventArgs { productId = productId });
    }
}
