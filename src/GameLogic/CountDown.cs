/*
 * Shows a 3-2-1 countdown and then a start message when START_COUNTDOWN is fired, firing
 * START_RACE as the final message appears. The listener is registered in OnEnable and removed in
 * OnDisable using the same wrapper instance, which EventManager needs in order to find it.
 */
using System.Collections;
using System.Collections.Generic;
using EventOwn;
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{
public class CountDown : MonoBehaviour 
{

	[SerializeField] public Text CountDownViewText;

	private EventManager.EventWrapper startCountDownEvent;
	
	protected void OnEnable()
	{
		startCountDownEvent = new EventManager.EventWrapper((EventOwn.MyEvent myEvent) => { StartCountDown(); });
		EventManager.Instance.Listen(EventManager.StartCountdown, startCountDownEvent);
	}
	
	protected void OnDisable()
	{
		EventManager.Instance.DestroyListener(EventManager.StartCountdown, startCountDownEvent);
	}

	private void StartCountDown()
	{
		StartCoroutine(CountDownCoroutine(3));
	}

	/// <summary>
	/// Each step shows the number for 0.6 s, hides it for 0.4 s, then starts a new coroutine for
	/// count - 1, so a count of 3 takes about 3 s before START_RACE fires.
	/// </summary>
	private IEnumerator CountDownCoroutine(int count)
	{
		if (count > 0)
		{
			CountDownViewText.gameObject.SetActive(true);
			CountDownViewText.text = count.ToString();
			yield return new WaitForSeconds(0.6f);
			CountDownViewText.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(CountDownCoroutine(count - 1));
		}
		else {
			CountDownViewText.gameObject.SetActive(true);
			CountDownViewText.text = "Вперед!";
			// The race event fires before the 0.6 s wait, so listeners react while the message is
			// still shown.
			EventManager.Instance.FireEvent(EventManager.StartRace);
			yield return new WaitForSeconds(0.6f);
			CountDownViewText.gameObject.SetActive(false);
		}
	}
}
}
