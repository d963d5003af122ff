/*
 * Shape of the game server's JSON reply for JsonUtility; field names match JSON keys, and
 * data.time_diff feeds energy and daily bonus setup.
 */
using System;
using Helpers;
using Serialized;
using UnityEngine;
using UnityEngine.Networking;

namespace Serialized
{
    [Serializable]
    public class RequestResult
    {
        public bool success;
        public RequestData data;
        public string error_text;
        public int time;
    }
    [Serializable]
    public class RequestData
    {
        public int time_diff;
    }
}
