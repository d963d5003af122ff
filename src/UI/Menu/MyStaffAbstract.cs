/*
 * Base for the owned-item screens. It holds the shared detail widgets, buttons and animators, and
 * the list of row objects spawned under content. It also offers helpers that add an empty
 * placeholder and swap the Select and Selected buttons. Subclasses supply the three click handlers
 * and the way a row item is built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu
{
    public abstract class MyStaffAbstract : MonoBehaviour
    {
        public Image itemImg;
        public Text itemName;
        public GameObject content;
        public GameObject emptyPrefab;
        public GameObject myPrefab;
        [SerializeField] protected Button SelectBtn;
        [SerializeField] protected Button SelectedBtn;
        [SerializeField] protected Button ChangeBtn;
        [SerializeField] protected Button ArrowBtn;

        public Animator animator;
        [SerializeField] protected Animator StubAnimator;

        protected List<GameObject> instantiatedList = new List<GameObject>();
        
        

        public abstract void OnClickArrow();
        public abstract void OnClickSelect();
        public abstract void OnClickChange();

        protected void AddEmpryToList()
        {
            var go = Instantiate(emptyPrefab, content.transform);
            go.transform.localScale = Vector3.one;
            instantiatedList.Add(go);
        }

        /// <summary>
        /// Exactly one of the two buttons is visible: Selected when true, Select when false.
        /// </summary>
        protected void SelectBtnActive(bool isSelected)
        {
            SelectBtn.gameObject.SetActive(!isSelected);
            SelectedBtn.gameObject.SetActive(isSelected);
        }
        protected abstract void InstantiateMyBoatItem(object o);
    }
}
