/*
 * Start runs the base PlayerTrigger lookup first, then caches the rigidbody and the audio source
 * that PlayInteractionSound uses.
 */
using UnityEngine;

public class InteractableDestructable : InteractableObject
{
	public AudioClip interactionSound;

	protected Rigidbody _rigidbody;
	private AudioSource _audioSource;

	public override void Start()
	{
		base.Start();

		_rigidbody = GetComponent<Rigidbody>();
		_audioSource = GetComponent<AudioSource>();
	}

	public void PlayInteractionSound()
	{
		_audioSource.PlayOneShot(interactionSound);
	}
}
