/*
 * A string-keyed publish/subscribe hub shared through the static Instance. Components wrap a
 * callback in an EventWrapper and register it with Listen under a type string. FireEvent then
 * builds a MyEvent and calls every wrapper registered for that type, in registration order.
 * Listeners are matched by wrapper reference, so the same EventWrapper object must be passed to
 * DestroyListener to unsubscribe.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EventOwn
{
    public class EventManager
    {
        /// <summary>
        /// Wrapping the delegate gives each subscription its own object identity; List.Remove
        /// compares these by reference, since EventWrapper does not override Equals.
        /// </summary>
        public class EventWrapper
        {
            public delegate void OnEvent(MyEvent myEvent);
            public readonly OnEvent OnEventValue;
            
            public EventWrapper(OnEvent onEventValue)
            {
                this.OnEventValue = onEventValue;
            }
        }
        
        public const string BotFinished = "BOT_FINISHED";
        public const string StartCountdown = "START_COUNTDOWN";
        public const string StartRace = "START_RACE";
        public const string ChangeWeather = "CHANGE_WEATHER";
        
        private readonly Dictionary<string, List<EventWrapper>> _listeners = new Dictionary<string, List<EventWrapper>>();

        public static readonly EventManager Instance = new EventManager();

        private void Dispatch(MyEvent customEvent)
        {
            // Dispatch works on a copy, so a handler can call Listen or DestroyListener while the
            // event is being delivered without changing the list being enumerated; listeners added
            // during dispatch are not called this round.
            var dispatchers = new List<EventWrapper>();
            dispatchers.AddRange(_listeners[customEvent.type]);
            foreach (EventWrapper eventWrapper in dispatchers)
            {
                eventWrapper.OnEventValue(customEvent);
            }
        }

        private void AddListener(string type, EventWrapper listener)
        {
            if (!_listeners.ContainsKey(type))
            {
                _listeners.Add(type, new List<EventWrapper>());
            }
            // Duplicates are allowed: a wrapper added twice is called twice, and one Remove takes
            // out only one occurrence.
            _listeners[type].Add(listener);
        }

        public void DestroyAllListeners(string type)
        {
            if (_listeners.ContainsKey(type))
            {
                _listeners[type].Clear();
            }
        }

        private void RemoveListener(string type, EventWrapper wrapper)
        {
            if (_listeners.ContainsKey(type))
            {
                _listeners[type].Remove(wrapper);
            }
        }

        public void FireEvent(string type, object parameter)
        {
            // Firing a type with no key is a silent no-op, and the event is not queued; a type
            // emptied by DestroyAllListeners keeps its key and dispatches to nobody.
            if (!_listeners.ContainsKey(type))
            {
                return;
            }
            var myEvent = new MyEvent(type, parameter);
            Dispatch(myEvent);
        }

        public void FireEvent(string type)
        {
            FireEvent(type, null);
        }
        
        public void Listen(string type, EventWrapper handler)
        {
            AddListener(type, handler);
        }

        public void DestroyListener(string type, EventWrapper wrapper)
        {
            if (wrapper != null)
            {
                RemoveListener(type, wrapper);
            }
            else
            {
                Debug.Log("Null listener for destroy type ");
            }
        }

    }
}
