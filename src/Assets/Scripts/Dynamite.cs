/*
 * When activated, Explode runs Test(true, false), fires "Explode" on every child Animator and sets
 * exploded. Update then counts down 0.3 seconds before it destroys the rocks, turns off the
 * collider, shows the particles and runs callMethods.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dynamite : Wireable
{
	public bool exploded;
	public GameObject[] rocks;
	public GameObject particles;
	public bool explodeTrigger;
	public List<EventDelegate> callMethods = new List<EventDelegate>();

	private float _explodeTimer = 0.3f;

	public void Explode()
	{
		if(activated)
		{
			Test(true, false);

			// trigger animator
			Animator[] anims = GetComponentsInChildren<Animator>();
			foreach(Animator a in anims)
			{
				a.SetTrigger("Explode");
			}

			exploded = true;
		}
	}

	public void Update()
	{
		if(exploded && _explodeTimer > 0)
		{
			_explodeTimer -= Time.deltaTime;
			// This runs once, because the timer only counts down while it is above zero and
			// Explode never resets it.
			if(_explodeTimer <= 0)
			{
				// destroy rocks
				foreach(GameObject g in rocks)
				{
					Destroy(g);
				}

				// disable collider
				GetComponent<Collider>().enabled = false;

				// show particles
				particles.SetActive(true);

				if(callMethods != null && callMethods.Count > 0)
				{
					EventDelegate.Execute(callMethods);
				}
			}
		}
	}
}
