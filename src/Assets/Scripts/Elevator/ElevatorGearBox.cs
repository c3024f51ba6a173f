/*
 * Powers an elevator from Wireable boxes: each frame the elevator is Powered only if every box in
 * powerBoxes is activated. The gear animation also runs while fakePowered is set, and a "Crush"
 * message on the ControlPanel channel clears that flag. A change in power either plays powerOnClip
 * and the AudioSource's clip one second later, or stops the sound.
 */
using UnityEngine;

public class ElevatorGearBox : MonoBehaviour 
{
	public Wireable[] powerBoxes;
	public Elevator elevator;

	public bool fakePowered;
	public AudioClip powerOnClip;

	private bool _lastPowered;
	private bool _elevatorRaised;
	private bool _elevatorLowered;
	private Animator _anim;
	private AudioSource _audioSource;


	private void Start()
	{
		_anim = GetComponentInChildren<Animator>();
		_audioSource = GetComponent<AudioSource>();

		Messenger.instance.Subscribe("ControlPanel", OnControlPanelMessage);
	}

	private void Update()
	{
		if(elevator)
		{
			// is this powered?
			elevator.Powered = true;
			for(int i = 0; i < powerBoxes.Length; ++i)
			{
				if(!powerBoxes[i].activated)
				{
					elevator.Powered = false;
				}
			}

			// set animator
			_anim.SetBool("Powered", elevator.Powered || fakePowered);

			if(_lastPowered != elevator.Powered)
			{
				_lastPowered = elevator.Powered;

				if(_lastPowered)
				{
					if(powerOnClip)
					{
						_audioSource.PlayOneShot(powerOnClip);
					}
					_audioSource.PlayDelayed(1);
				}
				else
				{
					_audioSource.Stop();
				}
			}
		}
	}

	private void OnControlPanelMessage(Message message)
	{
		if(message.message == "Crush")
		{
			fakePowered = false;
		}
	}

	private void OnDestroy()
	{
		// message system
		if(Messenger.instance)
		{
			Messenger.instance.Unsubscribe("ControlPanel", OnControlPanelMessage);
		}
	}
}
