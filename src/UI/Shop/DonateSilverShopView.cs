/*
 * Shows the five silver in-app purchase offers the same way the gold view does. On Start, the coin
 * amounts come from Structs.NonConsumableProduct entries and the displayed prices come from
 * serialized PriceStrings. Completed purchases enter through ProcessPurchase and are forwarded to
 * InAppPurchases.Instance, so this view stores nothing between calls.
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
    ///     * Donate silver shop view
    /// </summary>
    public class DonateSilverShopView : MonoBehaviour
    {
        /// <summary>
        /// Buy buttons for the five silver offers, assigned in the Inspector. This class attaches
        /// no listeners to them.
        /// </summary>
        [Space]
        [Header("Buy buttons")]
        [SerializeField]
        private Button _buyPocketSilverBtn;

        [SerializeField]
        private Button _buySilverForExpensesBtn;

        [SerializeField]
        private Button _buyBoxOfSilverBtn;

        [SerializeField]
        private Button _buySilverSafeBtn;

        [SerializeField]
        private Button _buySilverVaultBtn;

        [Space]
        [Header("Coin texts")]
        [SerializeField]
        private Text _coisTextPocketSilver;

        [SerializeField]
        private Text _coisTextSilverForExpenses;

        [SerializeField]
        private Text _coisTextBoxOfSilver;

        [SerializeField]
        private Text _coisTextSilverSafe;

        [SerializeField]
        private Text _coisTextSilverVault;

        [Space]
        [Header("Price texts")]
        [SerializeField]
        private Text _priceTextPocketSilver;

        [SerializeField]
        private Text _priceTextSilverForExpenses;

        [SerializeField]
        private Text _priceTextBoxOfSilver;

        [SerializeField]
        private Text _priceTextSilverSafe;

        [SerializeField]
        private Text _priceTextSilverVault;

        /// <summary>
        /// Per-offer price text configured in the Inspector. Only the AndroidPrice field is used,
        /// whatever the platform.
        /// </summary>
        [Space]
        [Header("Price strings")]
        [SerializeField]
        private PriceStrings _priceStringsPocketSilver;
        
        [SerializeField]
        private PriceStrings _priceStringsSilverForExpenses;
        
        [SerializeField]
        private PriceStrings _priceStringsBoxOfSilver;
        
        [SerializeField]
        private PriceStrings _priceStringsSilverSafe;
        
        [SerializeField]
        private PriceStrings _priceStringsSilverVault;
        
        /// <summary>
        /// Runs once, when the view first becomes active, so later changes to amounts or price
        /// strings are not shown by this class.
        /// </summary>
        private void Start()
        {
            // Each coin label shows the product's numeric Price converted with ToString.
            _coisTextPocketSilver.text = Structs.NonConsumableProduct.PocketSilver.Price.ToString();
            _coisTextSilverForExpenses.text = Structs.NonConsumableProduct.SilverForExpenses.Price.ToString();
            _coisTextBoxOfSilver.text = Structs.NonConsumableProduct.BoxOfSilver.Price.ToString();
            _coisTextSilverSafe.text = Structs.NonConsumableProduct.SilverSafe.Price.ToString();
            _coisTextSilverVault.text = Structs.NonConsumableProduct.SilverVault.Price.ToString();
            
            _priceTextPocketSilver.text = _priceStringsPocketSilver.AndroidPrice;
            _priceTextSilverForExpenses.text = _priceStringsSilverForExpenses.AndroidPrice;
            _priceTextBoxOfSilver.text = _priceStringsBoxOfSilver.AndroidPrice;
            _priceTextSilverSafe.text = _priceStringsSilverSafe.AndroidPrice;
            _priceTextSilverVault.text = _priceStringsSilverVault.AndroidPrice;
        }

        /// <summary>
        /// Hands the purchased Product straight to the shared InAppPurchases instance, which does
        /// the processing.
        /// </summary>
        public void ProcessPurchase(Product product)
        {
            InAppPurchases.Instance.ProcessPurchase(product);
        }
    }
}
