/*
 * Shows the player's bought boats as a row and the details of one chosen boat. Each time the
 * screen is enabled, InitBoughtItems rebuilds the row from BoatsHelper and puts the bought boats
 * between two empty placeholders. Each row item is given its boat and this screen.
 * UpdateCurrentItem stores a boat and fills the image, name and stat bars from it. OnClickSelect
 * then marks that stored boat as current through BoatsHelper.
 */
using Helpers;
using Serialized;
using Static;
using UI.Menu.ListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu
{
    public class MyBoats : MyStaffAbstract
    {
        [SerializeField] private BoatSet _boardSet = new BoatSet();
        
        public Image boatSpeed;
        public Image boatManuev;
        public Image boatResilence;

        #region Base

        /// <summary>
        /// Both the Select and the Selected button run OnClickSelect, so pressing an already chosen
        /// boat selects it again.
        /// </summary>
        private void Start()
        {
            ChangeBtn.onClick.AddListener(OnClickChange);
            SelectBtn.onClick.AddListener(OnClickSelect);
            SelectedBtn.onClick.AddListener(OnClickSelect);
            ArrowBtn.onClick.AddListener(OnClickArrow);
        }

        private void OnEnable()
        {
            InitBoughtItems();
        }

        public void UpdateCurrentItem(BoatSet boatSet)
        {
            _boardSet = boatSet;
            itemImg.sprite = _boardSet.InventorySprite;
            itemName.text = _boardSet.Name;
            // Stats become a 0..1 fill through a factor of 0.1, so a Speed of 7 fills 0.7 of the
            // bar and a Speed of 10 fills it.
            boatSpeed.fillAmount = _boardSet.Speed*0.1f;
            boatManuev.fillAmount = _boardSet.Maneuver*0.1f;
            boatResilence.fillAmount = _boardSet.Resilience*0.1f;
            
            // Shows either Select or Selected, depending on the stored boat's flag.
            SelectBtnActive(_boardSet.IsSelected);
        }

        #endregion
        #region Init
        private void InitBoughtItems()
        {
            instantiatedList.Clear();
            AddEmpryToList();
            BoatsHelper.Instance.BoatList.ForEach(x =>
            {
                if (x.IsBought)
                {
                    InstantiateMyBoatItem(x);  
                }
            });
            AddEmpryToList();
        }

        protected override void InstantiateMyBoatItem(object b)
        {
            var go = Instantiate(myPrefab, content.transform);
            go.transform.localScale = Vector3.one;
            instantiatedList.Add(go);
            
            go.GetComponent<BoatMenuItem>().InitBaseItem(b, this);
        }
        #endregion


        #region Interface impementation

        public override void OnClickArrow()
        {
            animator.SetInteger("state", 1);
            StubAnimator.SetInteger("state", 1);
        }

        public override void OnClickSelect()
        {
            // Acts on whatever set UpdateCurrentItem last stored; before any such call, that is
            // the set serialized on the component.
            _boardSet.IsSelected = true;
            BoatsHelper.Instance.UpdateCurrentBoat(_boardSet.Id);
            SelectBtnActive(_boardSet.IsSelected);
        }
        public override void OnClickChange()
        {
            MenuNavigator.Instance.ClickShowShopBoats(true);
        }
        
        #endregion
    }
}
