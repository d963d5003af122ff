/*
 * One selectable map tile on the level screen. LevelsManager builds it through InitMapItem, which
 * shows a lock over maps not bought and a tick over bought, completed ones, and registers the tile
 * so the next rebuild destroys it. Selecting it enlarges it, shrinks its siblings and makes its
 * map current.
 */
using Helpers;
using Serialized;
using Static;
using UI.Menu;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;
using Data = Static.Data;

namespace UI.Levels
{
	public class MapLevelItem : BaseListITem
	{
		[SerializeField] private GameObject lockGo;
		[SerializeField] private GameObject okGo;
		[SerializeField] private Button lockBtn;

		private MapSet _mapSet;
		private LevelsManager _parent;
		private int CurrentIndex { get; set; }

		private void Start()
		{
			// The lock selects this map and opens the map shop, whose back action returns to the
			// levels.
			lockBtn.onClick.AddListener(() =>
			{
				OnClickItem();
				MenuNavigator.Instance.ClickShowShopMaps(true);
			});
		}

		public void InitMapItem(object o, int index, LevelsManager parent)
		{
			_parent = parent;
			CurrentIndex = index;
			InitBaseItem(o);
			_mapSet = (MapSet) o;

			lockGo.SetActive(!_mapSet.IsBought);
			// okGo is set only for bought maps; on locked maps it keeps the prefab's state.
			if (_mapSet.IsBought)
				okGo.SetActive(_mapSet.IsCompleted);
			LevelsManager.Instance.LevelInstList.Add(gameObject);
		}

		public override void OnClickItem()
		{
			foreach (var mapLevelItem in _parent.CurrentMaps)
			{
				// Other tiles receive this tile's name, which differs from theirs, so they take
				// the small size.
				if (mapLevelItem != this)
					mapLevelItem.ResetItemSelected(new ResetItem(itemType, baseItemSet.Name));
			}

			base.OnClickItem();
			// Saving the index lets the same tile be reselected when the list is rebuilt.
			MapsHelper.Instance.UpdateLastMap(CurrentIndex);
			LevelsManager.Instance.UpdateCurrentMap(_mapSet);
		}

		protected override void ResetItemSelected(ResetItem rs)
		{
			// Resets for other item types are ignored; the matching name gets the large size, any
			// other the small one.
			if (rs.type != itemType) return;

			if (rs.name == baseItemSet.Name)
			{
				layoutElement.minWidth = 160f;
				layoutElement.minHeight = 107.5f;
			}
			else
			{
				layoutElement.minWidth = 133f;
				layoutElement.minHeight = 93.5f;
			}
		}
	}
}
