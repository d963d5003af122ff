/*
 * Singleton that, for the current map mode, builds waypoint lists from the children of configured
 * parent transforms, chooses a set of spawn points, and instantiates BotsCount bots. Each bot gets
 * a route plus boat and oar indices taken from BotsHelper equipment. InitBots has to run before
 * SpawnBotToGame so that the route and spawn lists exist.
 */
using System;
using System.Collections.Generic;
using Helpers;
using Serialized;
using Services;
using TestScene;
using UI.Levels;
using UnityEngine;

namespace Bots
{
    public class BotManager : MonoBehaviour
    {
        public static BotManager Instance;

        public Transform[] spawnBotListFirstCut;
        public Transform[] spawnBotListSecondCut;

        public List<Transform> movePointParrent_ForSlalom;
        public List<Transform> movePointParrent_ForCuttedSlalom1;
        public List<Transform> movePointParrent_ForCuttedSlalom2;
        public List<Transform> movePointParrent_ForRodeo;

        public GameObject botPrefab;

        private List<Transform> movepointList_1;
        private List<Transform> movepointList_2;
        private List<Transform> spawnBotList;

        private bool isFirstPlaseSpawn;

        /// <summary>
        /// Whichever instance runs Awake last becomes Instance.
        /// </summary>
        private void Awake() => Instance = this;

        public void InitBots()
        {
            isFirstPlaseSpawn = true;

            // Rodeo, ParallelSprint and Qualification fill only the first route; LongRace and the
            // two cut slalom modes fill both.
            switch(Helpers.MapsHelper.Instance.CurrentMode.EnumMode)
            {
                case EnumMode.Rodeo:
                    InitLists(movePointParrent_ForRodeo[0], ref movepointList_1);
                    break;
                case EnumMode.ParallelSprint:
                    InitLists(movePointParrent_ForCuttedSlalom2[0], ref movepointList_1);
                    // ParallelSprint and CuttedSlalom2 spawn at the second-cut points; every other
                    // mode uses the first-cut points.
                    isFirstPlaseSpawn = false;
                    break;
                case EnumMode.Qualification:
                    InitLists(movePointParrent_ForCuttedSlalom1[0], ref movepointList_1);
                    break;
                case EnumMode.LongRace:
                    InitLists(movePointParrent_ForSlalom[0], ref movepointList_1);
                    InitLists(movePointParrent_ForSlalom[1], ref movepointList_2);
                    break;
                case EnumMode.CuttedSlalom1:
                    InitLists(movePointParrent_ForCuttedSlalom1[0], ref movepointList_1);
                    InitLists(movePointParrent_ForCuttedSlalom1[1], ref movepointList_2);
                    break;
                case EnumMode.CuttedSlalom2:
                    InitLists(movePointParrent_ForCuttedSlalom2[0], ref movepointList_1);
                    InitLists(movePointParrent_ForCuttedSlalom2[1], ref movepointList_2);
                    isFirstPlaseSpawn = false;
                    break;
                default:
                    // Any mode not listed throws, so no bots are spawned.
                    throw new ArgumentOutOfRangeException();
            }

            spawnBotList = isFirstPlaseSpawn ? new List<Transform>(spawnBotListFirstCut) : new List<Transform>(spawnBotListSecondCut);

            SpawnBotToGame();
        }

        /// <summary>
        /// Takes the list by ref because it replaces it with a new list of the parent's direct
        /// children in hierarchy order, which is the order bots follow.
        /// </summary>
        private void InitLists(Transform parrent, ref List<Transform> list)
        {
            list = new List<Transform>();
            for (var childId = 0; childId < parrent.childCount; childId++)
            {
                list.Add(parrent.GetChild(childId));
            }
        }

        public void SpawnBotToGame()
        {
            // Needs at least BotsCount entries in both spawnBotList and BotsEquipment.
            for (var index = 0; index < BotsHelper.Instance.BotsCount; index++)
            {
                SetUpBot(index);
            }
        }

        private void SetUpBot(int index)
        {
            var bot = Instantiate(botPrefab, spawnBotList[index].position, spawnBotList[index].rotation);
            
            var botInfo = BotsHelper.Instance.BotsEquipment[index];
            var botController = bot.GetComponent<BotController>();

            // Bot 0 follows the first route and every other bot follows the second.
            botController.MovepointList = index == 0 ? movepointList_1 : movepointList_2;

            // The equipment's x is the boat index and y the oar index; BotController reads them in
            // its Start, which runs after these assignments.
            botController.CurrentBoatIndex = botInfo.x;
            botController.CurrentOarIndex = botInfo.y;
        }
    }
}
