namespace Enums
{
   /// <summary>
   /// The menu screens. Unity stores these by ordinal, so append new states rather than reorder.
   /// </summary>
   public enum MenuState
   {
      LoadGame,
      Menu,
      Merch,
      Shop,
      ShopBoats,
      ShopMaps,
      ShopOars,
      ShopPackage,
      Levels,
      SingleMapView,
      AddEnergyView,
      Results,
      Gold,
      Silver,
      Setings,
      Push_1,
      Sales,
      LoadMap,
      EveryDayBonus,
      Accelerometer,
      EarningsView,
      DialogView
   }
}
