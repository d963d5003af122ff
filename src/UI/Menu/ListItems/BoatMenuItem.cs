/*
 * A boat entry in the owned-boats list that reports selection to its MyBoats parent and selects
 * itself when its boat is the current one.
 */
using Serialized;
using UI.ShopListItems;
using UnityEngine;
using Data = Static.Data;

namespace UI.Menu.ListItems
{
	public class BoatMenuItem : BaseListITem
	{
		private BoatSet _boardSet;

		private MyBoats _parent;

		/// <summary>
		/// Destroyed whenever disabled, so an entry lives only while its list is shown.
		/// </summary>
		private void OnDisable()
		{
			Destroy(gameObject);
		}

		public void InitBaseItem(object o, MyBoats parent)
		{
			InitBaseItem(o);
			_boardSet = (BoatSet) o;
			this._parent = parent;

			if (_boardSet == Helpers.BoatsHelper.Instance.CurrentBoat)
				OnClickItem();
		}

		public override void OnClickItem()
		{
			// Forwards to the parent only; the base click is not run.
			_parent.UpdateCurrentItem(_boardSet);
		}
	}
}
