/*
 * A static set of delegate fields that player code invokes and other code subscribes to with +=;
 * each stays null until something subscribes.
 */
using System;

namespace EventOwn
{
    public class PlayerEventManager
    {
        public static PlayerEventManager Instance = new PlayerEventManager();

        public Action CollectCoin;

        public Action MissCheckPoint;

        public Action OnCatchGoldfish;

        public Action<bool> SetPlayerCoup;

        public Action<bool> ChangeWaterFog;

        public Action<ChangeCameraInfo> SetOnPlayerCamera;
    }
}
