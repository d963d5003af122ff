/*
 * Turns touch input into left and right swipe callbacks while HasEnableSwipe is set and
 * Time.timeScale is above zero. Update records where and when a touch began; once a moving or
 * resting touch is more than 30 pixels away within 10 seconds, it fires one callback and blocks
 * further ones for 0.4 seconds until InvokeMovement runs.
 */
using System;
using UnityEngine;

namespace Helpers
{
    public class SwipeHelper : MonoBehaviour
    {
        public static SwipeHelper Instance { get; private set; }

        public bool HasEnableSwipe;

        private Vector2 _fingerStartPos = Vector2.zero;
        private float _fingerStartTime;
        private bool _isSwipe;
        /// <summary>
        /// Cleared when a swipe fires and set again by InvokeMovement; it alone spaces out
        /// callbacks.
        /// </summary>
        private bool _canInvoke = true;

        private const float MinSwipeDist = 30.0f;
        private const float MaxSwipeTime = 10.0f;

        void Awake()
        {
            Instance = this;
        }

        public Action OnSwipeLeft { get; set; }
        public Action OnSwipeRight { get; set; }

        private void Update()
        {
            if (!HasEnableSwipe)
            {
                return;
            }

            if (Input.touchCount > 0 && (Time.timeScale > 0f))
            {
                foreach (Touch touch in Input.touches)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            _isSwipe = true;
                            _fingerStartTime = Time.time;
                            // Start time and position are shared by all touches, so the touch that
                            // began last sets them.
                            _fingerStartPos = touch.position;
                            break;
                        case TouchPhase.Canceled:
                        case TouchPhase.Ended:
                            break;
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            float gestureTime = Time.time - _fingerStartTime;
                            float gestureDist = (touch.position - _fingerStartPos).magnitude;

                            if (_canInvoke && _isSwipe && gestureTime < MaxSwipeTime && gestureDist > MinSwipeDist)
                            {
                                _canInvoke = false;
                                // The string must match InvokeMovement's name; the lock is set
                                // before the direction is known, so a diagonal swipe also blocks
                                // for 0.4 seconds.
                                Invoke("InvokeMovement", 0.4f);

                                Vector2 direction = touch.position - _fingerStartPos;
                                int swipeType = -1;
                                // A swipe counts as horizontal only if the unit direction's x
                                // exceeds 0.9 in size. Example: from (100,100) to (150,110) the
                                // length is about 51 and x about 0.98, giving swipeType 0; to
                                // (130,130) x is about 0.71, giving "Another swipe".
                                if (Mathf.Abs(direction.normalized.x) > 0.9)
                                {
                                    // Positive x, movement toward the screen's right, selects 0
                                    // and so OnSwipeLeft.
                                    swipeType = Mathf.Sign(direction.x) > 0 ? 0 : 1;
                                }

                                switch (swipeType)
                                {
                                    case 0 :
                                        OnSwipeLeft?.Invoke();
                                        break;
                                    case 1:
                                        OnSwipeRight?.Invoke();
                                        break;
                                    default:
                                        Debug.Log("Another swipe");
                                        break;
                                }
                            }

                            break;
                        default: throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        public void InvokeMovement()
        {
            _canInvoke = true;
        }
    }
}
