// Stand-in of the Unity engine (UnityEngine.Purchasing): plain, only what the game's scripts call. The store pays only when the host says so.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id) => this.id = id;
        public string id { get; }
    }

    public class Product
    {
        internal Product(string id) => definition = new ProductDefinition(id);
        public ProductDefinition definition { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        void Awake()
        {
            var button = GetComponent<Button>();
            if (button == null) return;
            button.onClick.RemoveListener(Purchase);
            button.onClick.AddListener(Purchase);
        }

        void Purchase()
        {
            if (EngineHost.StorePays) onPurchaseComplete.Invoke(new Product(productId));
        }
    }
}
