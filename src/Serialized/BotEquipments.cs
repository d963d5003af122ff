/*
 * Serializable struct grouping the boat sets and oar sets used as bot equipment.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Serialized
{
   [System.Serializable]
   public struct BotEquipments
   {
      public List<BoatSet> Boats;

      public List<OarSet> Oars;
   }
}
