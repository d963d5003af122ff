/*
 * Looks up the bought product's definition id among five gold packs, then among five silver packs.
 * The first pack whose Id matches has its Price added to the wallet in Data, which saves the
 * balance and refreshes the money panel.
 */
using Helpers.Structs;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Helpers
{
    /// <summary>
    /// Credits a bought gold or silver pack.
    /// </summary>
    public class InAppPurchases : MonoBehaviour
    {
        public static InAppPurchases Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// An id of no known pack credits nothing.
        /// </summary>
        public void ProcessPurchase(Product product)
        {
            var id = product.definition.id;
            // Gold packs are searched first and return on a hit, so an id that is also in the
            // silver list credits gold only.
            foreach (var item in new[] { NonConsumableProduct.GoldForExpenses, NonConsumableProduct.SalaryInGold,
                         NonConsumableProduct.GoldSafe, NonConsumableProduct.FreightGold, NonConsumableProduct.GoldRush })
            {
                if (item.Id == id)
                {
                    // The pack's Price is added to the balance as coins, so here it is the size of
                    // the pack, not what the player paid.
                    Static.Data.Instance.AddGoldMoney(item.Price);
                    return;
                }
            }

            foreach (var item in new[] { NonConsumableProduct.PocketSilver, NonConsumableProduct.SilverForExpenses,
                         NonConsumableProduct.BoxOfSilver, NonConsumableProduct.SilverSafe, NonConsumableProduct.SilverVault })
            {
                if (item.Id == id)
                {
                    Static.Data.Instance.AddSilverMoney(item.Price);
                    return;
                }
            }
        }
    }
}
