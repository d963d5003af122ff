/*
 * Fills one stats panel on the sales screen from a boat, oar or map and its sale entry. It sets
 * the name, the base gold and silver prices saved in the SaleItem, and either stat bars or a
 * description. Boats fill all three bars, oars fill only speed, and maps fill only the
 * description. Fields an overload does not touch keep their last values.
 */
using Serialized;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Sales
{
    public class SalesStats : MonoBehaviour
    {
        public Text objName;
        public Text objDescription;
        [SerializeField] private Text _baseGoldPrice;
        [SerializeField] private Text _baseSilverPrice;
        public Image objSpeed;
        public Image objManuev;
        public Image objResilence;

        #region Public Methods
        public void Init(BoatSet o, SaleItem item)
        {
            objName.text = o.Name;
            _baseGoldPrice.text = item.BaseGoldPrice.ToString();
            _baseSilverPrice.text = item.BaseSilverPrice.ToString();

            // Each stat point is a tenth of the bar, so a value of 10 fills it.
            objSpeed.fillAmount = o.Speed * 0.1f;
            objManuev.fillAmount = o.Maneuver*0.1f;
            objResilence.fillAmount = o.Resilience*0.1f;
        }
        public void Init(OarSet o, SaleItem item)
        {
            objName.text = o.Name;
            _baseGoldPrice.text = item.BaseGoldPrice.ToString();
            _baseSilverPrice.text = item.BaseSilverPrice.ToString();

            objSpeed.fillAmount = o.Speed * 0.1f;
        }

        public void Init(MapSet o, SaleItem item)
        {
            objName.text = o.Name;
            _baseGoldPrice.text = item.BaseGoldPrice.ToString();
            _baseSilverPrice.text = item.BaseSilverPrice.ToString();
            objDescription.text = o.Info;
        }
        #endregion
    }
}
