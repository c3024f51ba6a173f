/*
 * After an optional readyDelay, runs callMethods when a collider with targetTag enters, or any
 * collider if targetTag is empty. It then sets triggered and can deactivate the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class EventDelegateTrigger : MonoBehaviour 
{
	public List<EventDelegate> callMethods = new List<EventDelegate>();
	public string targetTag;
	public bool persistent;
	public bool triggered;
	public bool disableOnTriggered = true;
	public float readyDelay;

	private bool _ready;

	public IEnumerator Start()
	{
		if(readyDelay > 0)
		{
			yield return new WaitForSeconds(readyDelay);
		}

		_ready = true;
	}

	protected void OnTriggerEnter(Collider other)
	{
		if(!_ready) return;

		if(!triggered)
		{
			// With no callMethods nothing runs, and triggered stays false.
			if(callMethods != null && callMethods.Count > 0)
			{
				if(string.IsNullOrEmpty(targetTag) || other.tag == targetTag)
				{
					EventDelegate.Execute(callMethods);

					if(disableOnTriggered)
					{
						gameObject.SetActive(false);
					}

					triggered = true;
				}
			}
		}
	}

	protected void OnTriggerStay(Collider other)
	{
		if(!_ready) return;

		// The persistent flag repeats the entry check every physics step, so a collider already
		// inside when readyDelay ends still fires; triggered still limits it to once.
		if(persistent)
		{
			OnTriggerEnter(other);			
		}
	}
}
