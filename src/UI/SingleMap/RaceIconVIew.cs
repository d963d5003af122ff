/*
 * Shows the medal icon that matches a race place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.SingleMap
{
    public class RaceIconView : MonoBehaviour
    {
        [SerializeField] private Image _goldIcon;
        [SerializeField] private Image _silverIcon;
        [SerializeField] private Image _bronzeIcon;

        public void Init(Enums.RacePlace place)
        {
            // Gold, Silver and Bronze each switch only their own icon on and leave the other two
            // as they are. Only None switches all three off, and any other value throws
            // ArgumentOutOfRangeException.
            switch (place)
            {
                case Enums.RacePlace.Gold:
                    _goldIcon.gameObject.SetActive(true);
                    break;
                case Enums.RacePlace.Silver:
                    _silverIcon.gameObject.SetActive(true);
                    break;
                case Enums.RacePlace.Bronze:
                    _bronzeIcon.gameObject.SetActive(true);
                    break;
                case Enums.RacePlace.None:
                    _bronzeIcon.gameObject.SetActive(false);
                    _silverIcon.gameObject.SetActive(false);
                    _goldIcon.gameObject.SetActive(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("place", place, null);
            }
        }
    }
}
