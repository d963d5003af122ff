/*
 * Shows the five gold in-app purchase offers. On Start, each offer gets its coin amount from
 * Structs.NonConsumableProduct and its price label from a serialized PriceStrings entry. A
 * purchase arrives through ProcessPurchase as a Unity IAP Product and is handed straight to the
 * shared InAppPurchases instance, so this view keeps no purchase state.
 */
using Helpers;
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;
using Structs = Helpers.Structs;

namespace UI.Shop
{
    /// <summary>
    /// Descriptions:
    ///     * Donate gold shop view
    /// </summary>
    public class DonateGoldShopView : MonoBehaviour
    {
        /// <summary>
        /// Buy buttons for the five gold offers, assigned in the Inspector. This class adds no
        /// listeners to them.
        /// </summary>
        [Space]
        [Header("Buy buttons")]
        [SerializeField]
        private Button _buyGoldForExpensesBtn;

        [SerializeField]
        private Button _buySalaryInGoldBtn;

        [SerializeField]
        private Button _buyGoldSafeBtn;

        [SerializeField]
        private Button _buyFreightGoldBtn;

        [SerializeField]
        private Button _buyGoldRushBtn;

        [Space]
        [Header("Coin texts")]
        [SerializeField]
        private Text _coisTextGoldForExpenses;

        [SerializeField]
        private Text _coisTextSalaryInGold;

        [SerializeField]
        private Text _coisTextGoldSafe;

        [SerializeField]
        private Text _coisTextFreightGold;

        [SerializeField]
        private Text _coisTextGoldRush;

        [Space]
        [Header("Price texts")]
        [SerializeField]
        private Text _priceTextGoldForExpenses;

        [SerializeField]
        private Text _priceTextSalaryInGold;

        [SerializeField]
        private Text _priceTextGoldSafe;

        [SerializeField]
        private Text _priceTextFreightGold;

        [SerializeField]
        private Text _priceTextGoldRush;

        /// <summary>
        /// Price text per offer, set in the Inspector. Only the AndroidPrice string is read, on
        /// every platform.
        /// </summary>
        [Space]
        [Header("Price strings")]
        [SerializeField]
        private PriceStrings _priceStringsGoldForExpenses;
        
        [SerializeField]
        private PriceStrings _priceStringsSalaryInGold;
        
        [SerializeField]
        private PriceStrings _priceStringsGoldSafe;
        
        [SerializeField]
        private PriceStrings _priceStringsFreightGold;
        
        [SerializeField]
        private PriceStrings _priceStringsGoldRush;

        /// <summary>
        /// Labels are filled once, here, and this class does not update them later.
        /// </summary>
        private void Start()
        {
            // Coin texts show each product's numeric Price through ToString. The price texts below
            // take ready-made strings instead.
            _coisTextGoldForExpenses.text = Structs.NonConsumableProduct.GoldForExpenses.Price.ToString();
            _coisTextSalaryInGold.text = Structs.NonConsumableProduct.SalaryInGold.Price.ToString();
            _coisTextGoldSafe.text = Structs.NonConsumableProduct.GoldSafe.Price.ToString();
            _coisTextFreightGold.text = Structs.NonConsumableProduct.FreightGold.Price.ToString();
            _coisTextGoldRush.text = Structs.NonConsumableProduct.GoldRush.Price.ToString();
            
            _priceTextGoldForExpenses.text = _priceStringsGoldForExpenses.AndroidPrice;
            _priceTextSalaryInGold.text = _priceStringsSalaryInGold.AndroidPrice;
            _priceTextGoldSafe.text = _priceStringsGoldSafe.AndroidPrice;
            _priceTextFreightGold.text = _priceStringsFreightGold.AndroidPrice;
            _priceTextGoldRush.text = _priceStringsGoldRush.AndroidPrice;
        }

        /// <summary>
        /// Passes the Product unchanged to InAppPurchases.Instance, which handles the purchase.
        /// </summary>
        public void ProcessPurchase(Product product)
        {
            InAppPurchases.Instance.ProcessPurchase(product);
        }
    }
}
