/*
 * A task cell bound in the inspector to one MapMode. LevelsManager picks the cell whose mode
 * matches a map's completion record and calls InitTaskCell, which passes the record to the cell's
 * buttons and to either its time view, for qualification, or its medal view, for race modes.
 * Pressing anywhere on the cell asks LevelsManager to open that mode.
 */
using Models;
using ScriptableObjects;
using Serialized;
using UI.Menu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.Levels
{
	public class TaskCellView : MonoBehaviour, IPointerDownHandler
	{
		[SerializeField] private MapMode _mode;
		[SerializeField] private Text _title;
		[SerializeField] private Text _description;
		[SerializeField] private Text _trackNumberTxt;
		[SerializeField] private PricePlacesView _placesView;
		[SerializeField] private TrackTimeView _timeView;
		[SerializeField] private TrackButtons _buttonsView;

		private MapModeComplete _modeCompleted;

		public MapMode Mode => _mode;

		private void Start()
		{
			// Title, description and number come from the assigned mode asset, not from the
			// completion record.
			_title.text = Mode.Name;
			_description.text = Mode.Description;
			_trackNumberTxt.text = Mode.Number.ToString();
		}

		public void InitTaskCell(MapModeComplete modeComplete)
		{
			_modeCompleted = modeComplete;
			// Attaches this cell's mode asset to the record, so later users of the record see it.
			_modeCompleted.MapMode = Mode;
			_buttonsView.InitTaskButtons(_modeCompleted);

			switch (_modeCompleted.EnumMode)
			{
				case EnumMode.Qualification:
					_timeView.Init(_modeCompleted);
					break;
				case EnumMode.LongRace:
				case EnumMode.ParallelSprint:
				case EnumMode.Rodeo:
				case EnumMode.CuttedSlalom1:
				case EnumMode.CuttedSlalom2:
					_placesView.Init(_modeCompleted);
					break;
				// Modes not listed above throw.
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// The same gate as the play buttons applies: OnLoadSingleMap opens the mode only for a
			// bought map and an opened mode.
			LevelsManager.Instance.OnLoadSingleMap(_modeCompleted);
		}
	}
}
