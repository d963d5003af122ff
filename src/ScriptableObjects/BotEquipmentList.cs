/*
 * Asset listing the boats and oars that a Map refers to through its BotEquipments field.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ScriptableObjects
{
    [CreateAssetMenu(fileName = "New BotEquipmentList", menuName = "BotEquipmentList")]
    public class BotEquipmentList : ScriptableObject
    {
        public List<Boat> Boats;
        public List<Oar> Oars; 
    }
}
