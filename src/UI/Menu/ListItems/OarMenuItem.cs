/*
 * An oar entry in the owned-oars list: it selects itself when it holds the current oar, forwards
 * clicks to its MyOars parent and destroys itself when disabled.
 */
using Serialized;
using UI.ShopListItems;
using UnityEngine;
using Data = Static.Data;

namespace UI.Menu.ListItems
{
	public class OarMenuItem : BaseListITem
	{
		private OarSet _oarSet;
        
		private MyOars _parent;

		private void OnDisable()
		{
			Destroy(gameObject);
		}

		public void InitOarItem(object o, MyOars parent)
		{
			InitBaseItem(o);
			_parent = parent;
			_oarSet = (OarSet) o;

			if (_oarSet == Helpers.OarsHelper.Instance.CurrentOar)
				OnClickItem();
		}

		public override void OnClickItem()
		{
			_parent.UpdateCurrentItem(_oarSet);
		}
	}
}
