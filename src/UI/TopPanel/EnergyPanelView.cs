/*
 * Shows energy as a row of cells and toggles the add-energy dialog, and exposes itself through
 * Instance, which is set in Awake.
 */
using System;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace UI.TopPanel
{
    public class EnergyPanelView : MonoBehaviour
    {
        private int _energy;

        public static EnergyPanelView Instance { get; private set; }

        [SerializeField] private GameObject[] _energyCells;
        [SerializeField] private Button _addEnergyBtn;

        /// <summary>
        /// Other code can call Instance.OnUpdateEnergy(value) to redraw; UpdateEnergy is attached
        /// only in Start, so before that the delegate is null.
        /// </summary>
        public Action<int> OnUpdateEnergy { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            _addEnergyBtn.onClick.AddListener(() =>
            {
                // The same button closes the dialog when it is showing and opens it otherwise.
                if (AddMoreEnergyView.Instance.HasShow)
                {
                    AddMoreEnergyView.Instance.HideDialog();
                    return;
                }
                AddMoreEnergyView.Instance.ShowDialog();
            });

            OnUpdateEnergy += UpdateEnergy;
            if (OnUpdateEnergy != null)
            {
                OnUpdateEnergy(Helpers.EnergyHelper.GetCurrentEnergy());
            }
        }

        private void UpdateEnergy(int energy)
        {
            _energy = energy;
            foreach (var cell in _energyCells)
            {
                cell.SetActive(false);
            }
            // One cell lights per full 10 energy by integer division, so 35 lights 3 cells; energy
            // / 10 must not exceed the number of cells.
            for (int i = 0; i < _energy / 10; i++)
            {
                _energyCells[i].SetActive(true);
            }
            // The add button hides only when energy is exactly MaxEnergy.
            _addEnergyBtn.gameObject.SetActive(_energy != Helpers.EnergyHelper.MaxEnergy);
        }
    }
}
