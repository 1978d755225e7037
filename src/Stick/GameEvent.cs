using System;

namespace QuariRen.Stick
{
    /// <summary>
    /// The named game events: each nested class holds its events and the Trigger methods that
    /// raise them.
    /// </summary>
    public static class GameEvent
    {
        public static class IAP
        {
            public static event Action<string> PurchasedProduct;

            public static void TriggerPurchasedProduct(string productId) => PurchasedProduct?.Invoke(productId);
        }

        public static class UserData
        {
            public static event Action UserFailCountChangeEvent;

            public static void TriggerUserFailCountChange() => UserFailCountChangeEvent?.Invoke();
        }

        public static event Action ActionFadeScene;

        public static void TriggerActionFadeScene() => ActionFadeScene?.Invoke();
    }
}
