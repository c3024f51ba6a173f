using UnityEngine;

public class DynamiteBox : InteractableDestructable 
{
	public Wireable wireable;
	public GameObject cube;
	public GameObject unpoweredParticles;

	private Animator _anim;

	public override void Start()
	{
		base.Start();

		_anim = GetComponentInChildren<Animator>();

		wireable = GetComponent<Wireable>();
	}

	public override void OnInteraction()
	{
		// animation
		_anim.SetTrigger("Plunge");

		// is this powered? was this a sucessful explosion?
		if(wireable.activated && TryExplodeDynamite())
		{
			// just in case something is still over the box
			if(cube)
			{
				cube.transform.parent = transform;
			}

			// Released from kinematic so the force below can throw the box clear.
			_rigidbody.isKinematic = false;
			_rigidbody.AddForce(new Vector3(80, 200, 200));

			// set layer so stickmen dont hit it
			gameObject.layer = LayerConstants.NoStickmanCollision;

			// remove the pusher
			GetComponentInChildren<InteractableBounds>().gameObject.SetActive(false);
		}
		else
		{
			// Turning it off and on restarts the particle effect even if it is still playing.
			unpoweredParticles.SetActive(false);
			unpoweredParticles.SetActive(true);
		}

		PlayInteractionSound();
	}

	/// <summary>
	/// Calls Explode on every Dynamite reached through this box's wires. Returns true if any was
	/// found, even one that ignored the call because it was not activated.
	/// </summary>
	public bool TryExplodeDynamite()
	{
		bool found = false;

		// is this box powered, but not the dynamite?
		foreach(WireDrawing d in wireable.connectedWires)
		{
			foreach(Wireable input in d.connectedInputs)
			{
				// is this the dynamite?
				Dynamite dynamite = input.GetComponent<Dynamite>();
				if(dynamite)
				{
					// we did it!
					found = true;
					dynamite.Explode();
				}
			}
		}
		return found;
	}
}
