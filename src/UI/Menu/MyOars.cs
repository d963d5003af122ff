/*
 * Does for oars what the boat screen does for boats. Each time the screen is enabled, it rebuilds
 * a row of bought oars from OarsHelper between two empty placeholders. It shows one oar's image,
 * name and speed bar, and marks the shown oar as current through OarsHelper when it is selected.
 * Row items are set up with OarMenuItem.InitOarItem and are given this screen.
 */
using Helpers;
using Serialized;
using UI.Menu.ListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu
{
    public class MyOars : MyStaffAbstract
    {
        [SerializeField] private OarSet _oarSet = new OarSet();
        
        public Image oarSpeed;

        #region Base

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
        

        public void UpdateCurrentItem(OarSet o)
        {
            _oarSet = o;
            itemImg.sprite = _oarSet.InventorySprite;
            itemName.text = _oarSet.Name;
            // Oars show only speed, at 0.1 per point, so a Speed of 5 fills half the bar.
            oarSpeed.fillAmount = _oarSet.Speed * 0.1f;

            SelectBtnActive(_oarSet.IsSelected);
        }

        #endregion
        #region Init
        private void InitBoughtItems()
        {
            instantiatedList.Clear();
            AddEmpryToList();
            OarsHelper.Instance.OarList.ForEach(x =>
            {
                // Oars not yet bought are skipped, so the row holds only owned oars between the
                // placeholders.
                if (x.IsBought)
                {
                    InstantiateMyBoatItem(x);  
                }
            });
            AddEmpryToList();
        }

        protected override void InstantiateMyBoatItem(object o)
        {
            var go = Instantiate(myPrefab, content.transform);
            go.transform.localScale = Vector3.one;
            instantiatedList.Add(go);
            
            go.GetComponent<OarMenuItem>().InitOarItem(o, this);
        }
        #endregion

        #region Interface impementation

        public override void OnClickArrow()
        {
            // Sets state 0 on both animators, where the boat screen sets 1.
            animator.SetInteger("state", 0);
            StubAnimator.SetInteger("state", 0);
        }

        public override void OnClickSelect()
        {
            // The flag is set on the stored set before OarsHelper.UpdateCurrentOar gets its Id,
            // and the buttons then follow that flag.
            _oarSet.IsSelected = true;
            OarsHelper.Instance.UpdateCurrentOar(_oarSet.Id);
            SelectBtnActive(_oarSet.IsSelected);
        }

        public override void OnClickChange()
        {
            MenuNavigator.Instance.ClickShowShopOars(true);
        }
        #endregion
    }
}
