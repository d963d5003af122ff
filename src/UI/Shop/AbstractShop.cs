/*
 * Base for shop screens. It holds the row of list items and the index of the current item, and
 * leaves arrow and select handling to subclasses as empty virtual methods. FindIndex steps the
 * index within the bounds it is given.
 */
using System.Collections.Generic;
using UI.ShopListItems;
using UnityEngine;

namespace UI.Shop
{
    public class AbstractShop : MonoBehaviour
    {
        public int CurrentIndex;
        public List<BaseListITem> botListItems;

        #region VIRTUAL Methods
        public virtual void OnClickRightArrow()
        {
        }
        
        public virtual void OnClickLeftArrow()
        {
        }
        #endregion
        /// <summary>
        /// two first class menu item algoritm find last item index
        /// </summary>
        /// <param name="j"></param>
        /// <param name="count"></param>
        protected void FindIndex(int j, int count)
        {
            // A step is taken only if the index stays within 0..count-1, with no wrap: with count
            // 3 at index 2, +1 keeps 2, and at index 0, -1 keeps 0.
            if (j > 0 && CurrentIndex+j < count)
            {
                CurrentIndex += j;
            }

            if (j >= 0) return;
            if (CurrentIndex + j >= 0)
            {
                CurrentIndex += j;
            }
        }
        
        public virtual void OnClickSelect()
        {
            
        }
    }
}
