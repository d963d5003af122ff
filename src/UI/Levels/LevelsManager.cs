/*
 * Drives the level selection screen, where each level groups a slice of
 * MapsHelper.Instance.MapList and one level is shown at a time. Init fills every level's map list,
 * sets the arrow buttons and builds one MapLevelItem per map of the current level; the arrows step
 * the level index and rebuild the same way. Selecting a map item calls back UpdateCurrentMap,
 * which makes that map current in MapsHelper and fills the task cells for its modes. The level and
 * map indices are read from and saved back to MapsHelper, so the screen reopens where it was left.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers;
using Serialized;
using Static;
using UI.Menu;
using UI.ShopListItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Levels
{
	public class LevelsManager : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake; map items and task cells reach this screen through it.
		/// </summary>
		public static LevelsManager Instance { get; private set; }

		[SerializeField] private Button _leftArrowBtn;
		[SerializeField] private Button _rightArrowBtn;
		[SerializeField] private Text _levelNumberTxt;
		[SerializeField] private GameObject _levelContent;
		[SerializeField] private GameObject _mapLevelPrefab;
		[SerializeField] private TaskCellView[] _taskCells;
		/// <summary>
		/// Every map item adds its own GameObject here in InitMapItem, and InstantiateMaps destroys
		/// the listed objects before building a new set.
		/// </summary>
		[HideInInspector] public List<GameObject> LevelInstList = new List<GameObject>();
		public List<MapLevelItem> CurrentMaps { get; } = new List<MapLevelItem>();

		/// <summary>
		/// Indexed by _currentLevelI in OnEnable, the arrow handlers and InstantiateMaps, so it
		/// needs at least one entry.
		/// </summary>
		public List<Level> levels = new List<Level>();

		private int _currentLevelI = 0;

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			_leftArrowBtn.onClick.AddListener(OnClickLeftArrow);
			_rightArrowBtn.onClick.AddListener(OnClickRightArrow);
		}

		private void OnEnable()
		{
			// Restores the saved level index, which must be a valid index into levels or the next
			// line throws.
			_currentLevelI = MapsHelper.Instance.LastLevelIndex;
			_levelNumberTxt.text = levels[_currentLevelI].levelName;
		}

		public void Init()
		{
			InitTopArrows();
			InitLevels();

			InstantiateMaps(_levelContent.transform, _mapLevelPrefab);
		}

		private void InitTopArrows()
		{
			// The left arrow is hidden on the first level and the right one on the last; with a
			// single level both are hidden.
			_leftArrowBtn.gameObject.SetActive(_currentLevelI != 0);
			_rightArrowBtn.gameObject.SetActive(_currentLevelI != levels.Count - 1);
		}

		private void InitLevels()
		{
			foreach (var level in levels)
			{
				// Levels whose list is already filled are skipped, so calling Init again adds no
				// duplicate maps.
				if(level.MapList.Count>0)
					continue;
				
				// fromId is inclusive and toId exclusive: fromId 3 and toId 6 take maps 3, 4 and
				// 5.
				for (var i = level.fromId; i < level.toId; i++)
				{
					level.MapList.Add(MapsHelper.Instance.MapList[i]);
				}
			}
		}

		private void InstantiateMaps(Transform parent, GameObject prefab)
		{
			CurrentMaps.Clear();
			RemoveList(LevelInstList);

			for (var i = 0; i < levels[_currentLevelI].MapList.Count; i++)
			{
				var map = Instantiate(prefab, parent);
				map.transform.localScale = new Vector3(1f, 1f, 1f);
				var mapItem = map.GetComponent<MapLevelItem>();
				mapItem.InitMapItem(levels[_currentLevelI].MapList[i], i, this);

				// The tile at the saved map index is selected while the list is built; its
				// OnClickItem sees in CurrentMaps only the tiles created before it, since it is
				// added below afterwards.
				if (i == MapsHelper.Instance.LastMapIndex)
				{
					map.GetComponent<BaseListITem>().OnClickItem();
				}

				CurrentMaps.Add(map.GetComponent<MapLevelItem>());
			}
		}

		private void InstantiateModes(IEnumerable<MapModeComplete> list)
		{
			foreach (var modeComplete in list)
			{
				// Each mode goes to the task cell whose MapMode has the same EnumMode; modes
				// without a matching cell are skipped.
				var taskView = _taskCells.FirstOrDefault(cellView => cellView.Mode.EnumMode == modeComplete.EnumMode);
				if (taskView == null || modeComplete == null) continue;
				taskView.InitTaskCell(modeComplete);
			}
		}

		private static void RemoveList(IEnumerable<GameObject> list)
		{
			foreach (var item in list)
			{
				Destroy(item);
			}
		}

		public void UpdateCurrentMap(MapSet mapSet)
		{
			MapsHelper.Instance.SetCurrentMap(mapSet);

			InstantiateModes(mapSet.MapModeComplete);
		}

		/// <summary>
		/// Moves the level index by j only when the result stays within 0 to levels.Count - 1,
		/// saving it to MapsHelper; otherwise nothing changes and false is returned, also for j of
		/// 0. From index 0, j of -1 would give -1, so it returns false.
		/// </summary>
		private bool FindIndex(int j)
		{
			if (j > 0 && _currentLevelI + j < levels.Count)
			{
				_currentLevelI += j;
				MapsHelper.Instance.UpdateLastLevel(_currentLevelI);
				return true;
			}

			if (!(j < 0) || !(_currentLevelI + j >= 0))
				return false;

			_currentLevelI += j;
			MapsHelper.Instance.UpdateLastLevel(_currentLevelI);
			return true;
		}

		public void OnClickRightArrow()
		{
			// Nothing is rebuilt when already on the last level.
			if (!FindIndex(1)) return;

			RemoveList(LevelInstList);
			InitTopArrows();
			InstantiateMaps(_levelContent.transform, _mapLevelPrefab);
			_levelNumberTxt.text = levels[_currentLevelI].levelName;
		}

		public void OnClickLeftArrow()
		{
			if (!FindIndex(-1)) return;

			RemoveList(LevelInstList);
			InitTopArrows();
			InstantiateMaps(_levelContent.transform, _mapLevelPrefab);
			_levelNumberTxt.text = levels[_currentLevelI].levelName;
		}

		public void OnLoadSingleMap(MapModeComplete mapModeComplete)
		{
			// Opens the single map view only when the current map is bought and the mode is
			// opened; otherwise the request does nothing.
			if(!MapsHelper.Instance.CurrentMap.IsBought || !mapModeComplete.IsOpened) 
				return;
			MapsHelper.Instance.SetCurrentMode(mapModeComplete);
			MenuNavigator.Instance.ShowSingleMapView();
		}
	}

	/// <summary>
	/// A named group of maps: fromId and toId bound the slice of MapsHelper's map list it takes,
	/// and MapList holds that slice once InitLevels has run.
	/// </summary>
	[System.Serializable]
	public class Level
	{
		public string levelName;
		public int fromId;
		public int toId;

		public List<MapSet> MapList { get; } = new List<MapSet>();
	}
}
