/*
 * Drives an elevator platform through its Animator. Update reads Powered, ReverseDirection and the
 * player trigger to start Ascend or Descend, and the other public methods carry out the steps of a
 * ride: attaching or releasing the player, fading and steering the camera, and handing the player
 * to connectingElevator. A normal elevator first rises empty and then carries the player down,
 * while a ReverseDirection elevator carries the player up. HasAscended and HasDescended keep each
 * ride from starting twice until Reset clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Elevator : MonoBehaviour 
{
	public Animator anim;
	public GameObject platform;
	public PlayerTrigger playerTrigger;
	public GameObject collisionWall;
	public bool finalElevator;
	public Elevator connectingElevator;
	public bool HasAscended;
	public bool HasDescended;
	public bool Powered;
	public bool ReverseDirection;
	public bool idle = true;
	public List<EventDelegate> onEnding = new List<EventDelegate>();
    public Cutscene cutsceneOnComplete;
    public GameObject[] EnableOnDescend;
	public GameObject[] EnableOnAscend;
	public GameObject[] DisableOnDescend;
	public GameObject[] DisableOnAscend;
	public GameObject[] DisableOnAscendFinish;
	public MusicQueue[] dequeueOnDescend;
	public GameObject newCarriedEnemy;
    public bool preserveCutscene;
    public AudioClip startSound;
	public AudioClip endSound;
	public bool changeBackgroundColorOnFade;
	public Color newBackgroundColor;

    public bool disabled;

	/// <summary>
	/// The player's parent as it was at Start. DetachPlayer, NextElevator and GoToEnding put the
	/// player back under it.
	/// </summary>
	private Transform _playerParent;
	private bool _playerAttached;
	private GameObject _carriedEnemy;
	private bool _finalAscent;
	private AudioSource _audioSource;

	public bool playerAttached { get { return _playerAttached;}}
    /// <summary>
    /// GoToEnding places the player here when a final elevator has no connectingElevator.
    /// </summary>
    public Vector3 fakeLocation;


	// Cache componnets and vars
	private void Start()
	{		
		_audioSource = GetComponentInChildren<AudioSource>();
		anim = GetComponent<Animator>();
		platform = transform.Find("Platform").gameObject;

		_playerParent = Player.instance.transform.parent;


		playerTrigger = GetComponentInChildren<PlayerTrigger>();

		//if this is the first elevator
		if(!connectingElevator && !ReverseDirection)
		{
			HasAscended = true;
			anim.SetTrigger("GoUp");
			Powered = true;
		}
	}

	private void Update()
	{
		if(Powered)
		{
			if(!ReverseDirection)
			{
				// Normal direction: first send the empty platform up, with the camera watching a
				// point 45 units above it, then carry the player down once they stand on it.
				if(!HasDescended)
				{
                    if(!HasAscended)
                    {
                        Ascend();
                        MainCamera.instance.StartCinematic(platform.transform.position + new Vector3(0, 45, 0), 0.8f, true, true, true);
                    }
                    else
                    {
                        if(playerTrigger.playerIsPresent)
						{
							Descend();
						}
                    }
				}
			}
			else
			{
				if(!HasAscended)
				{
					// Reversed direction: the player standing on the platform starts the ride up.
					// A final elevator sets HasAscended at once, so later frames don't start
					// FinalAscent again during its 0.5 second wait.
					if(playerTrigger.playerIsPresent)
					{
                        if(!finalElevator)
                        {
                            Ascend();
                        }
                        else
                        {
                            MainCamera.instance.StartCinematic(platform.transform.position + new Vector3(0, 7, 0), 0.7f, true, true, true);
                            HasAscended = true;

                            StartCoroutine("FinalAscent");

                            Player.instance.WalkToPoint(platform.transform.position + new Vector3(0, 0, -1));
                        }
						
					}
				}
			}
		}
	}

	public void AttachPlayer()
	{
		// Parenting to the platform makes the player ride with it. Gravity, collider and input
		// stay off for the ride until DetachPlayer turns them back on.
		Player.instance.transform.parent = platform.transform;
		Player.instance.rigidbody.useGravity = false;
		Player.instance.collider.enabled = false;
		Player.instance.DisableMovement();

        // The camera follows the platform only on a leg that hands over to connectingElevator.
        if(connectingElevator && !finalElevator)
        {
            MainCamera.instance.StartCinematic(platform.transform.position, 0.8f, true, true, true);
        }

		if(_audioSource) // fix for wilderness
		{
			if(startSound)
			{
				_audioSource.PlayOneShot(startSound);
			}
			_audioSource.PlayScheduled(0.1f);
		}

		_playerAttached = true;

		Player.instance.WalkToPoint(platform.transform.position + new Vector3(0, 0, -1));
	}

	public void DetachPlayer()
	{
        // Restoring is skipped once the player has been handed to another elevator (disabled) or
        // when this elevator hands over, so the player stays frozen for the next leg.
        // _playerAttached is cleared in every case.
        if(!disabled && !connectingElevator)
        {
            Player.instance.rigidbody.useGravity = true;
            Player.instance.collider.enabled = true;

            // With preserveCutscene, the cinematic camera stays on and movement stays disabled.
            if(!preserveCutscene)
            {
                MainCamera.instance.EndCinematic(true);
                Player.instance.EnableMovement();
            }

            Player.instance.transform.parent = _playerParent;
        }


		_playerAttached = false;
	}

	public void DetachPlayerAscending()
	{
		if(_audioSource)
		{
			_audioSource.Stop();
			if(endSound)
			{
				_audioSource.PlayOneShot(endSound);
			}
		}

		// A reversed elevator releases its rider at the top. With no player aboard, a final
		// elevator removes any carried enemy and is sent back down.
		if(_playerAttached)
		{
			if(ReverseDirection)
			{
				DetachPlayer();
			}
		}
		else
		{
			if(finalElevator)
			{
				// destroy any enemies
				if(_carriedEnemy)
				{
					Destroy(_carriedEnemy);
				}

				anim.SetTrigger("Descend");
				if(_audioSource)
				{
					_audioSource.Play();
					if(startSound)
					{
						_audioSource.PlayOneShot(startSound);
					}
				}
			}
		}
	}

	public void DetachPlayerDescending()
	{
		if(_audioSource)
		{
			_audioSource.Stop();
			if(endSound)
			{
				_audioSource.PlayOneShot(endSound);
			}
		}

		// Only a normal elevator releases its rider at the bottom.
		if(_playerAttached && !ReverseDirection)
		{
			DetachPlayer();
		}
	}

	public void FadeToBlack()
	{
        // FadeToBlack acts only on an elevator that hands over, and FadeFromBlack only on one that
        // doesn't; neither acts on a final elevator.
        if(connectingElevator && !finalElevator)
        {
            MainCamera.instance.FadeCinematic(true);
        }
	}

	public void FadeFromBlack()
	{
        if(!connectingElevator && !finalElevator)
        {
            MainCamera.instance.FadeCinematic(false);
			if(changeBackgroundColorOnFade)
			{
				MainCamera.instance.SetBackgroundColor(newBackgroundColor);
			}

            MainCamera.instance.transitionMode = CameraTransitionType.Decelerating;
        }


	}

	public void NextElevator()
	{
		if(Powered && connectingElevator)
		{
			// attach Player
			Player.instance.transform.parent = _playerParent;
			// Keeps the player's offset from the platform. For example, a player at (2, 11, -1)
			// over a platform at (0, 10, 0) lands at the next platform's position plus (2, 1, -1).
			Player.instance.transform.position = connectingElevator.platform.transform.position 
				+ (Player.instance.transform.position - platform.transform.position);

			MainCamera.instance.UpdateCinematic(connectingElevator.transform.position + new Vector3(0, 4, 0), 0.7f);
			MainCamera.instance.transitionMode = CameraTransitionType.Instant;
			// The next elevator's Descend attaches the player if that elevator isn't reversed.
			// Setting disabled keeps this elevator's own DetachPlayer from releasing them.
			connectingElevator.Descend();

            disabled = true;
		}
	}

	public void DisableCollisionWallAscending()
	{
		if(!ReverseDirection)
		{
			collisionWall.SetActive(false);

			MainCamera.instance.EndCinematic(true);
		}

		// idle returns to true either way; only EnemyAscend on a final elevator sets it false.
		idle = true;
	}

	public void DisableCollisionWallDescending()
	{
		if(ReverseDirection)
		{
            if(!finalElevator)
            {
                collisionWall.SetActive(false);
            }
		}

		idle = true;
	}

	public void Ascend()
	{
		HasAscended = true;

		// A reversed elevator carries the player up, so it attaches them here; a normal one rises
		// empty.
		if(ReverseDirection)
		{
			AttachPlayer();
		}

		anim.SetTrigger("Ascend");
		if(_audioSource)
		{
			_audioSource.Play();
			if(startSound)
			{
				_audioSource.PlayOneShot(startSound);
			}
		}

		// fix for no speakers during holed up (enable speaker during elevator scene)
		foreach(GameObject g in EnableOnAscend)
		{
			g.SetActive(true);
		}

		foreach(GameObject g in DisableOnAscend)
		{
			g.SetActive(false);
		}
	}

	public void Descend()
	{
		HasDescended = true;

		// Mirror of Ascend: a normal elevator carries the player down.
		if(!ReverseDirection)
		{
			AttachPlayer();
		}


		// enable objects
		foreach(GameObject g in EnableOnDescend)
		{
			g.SetActive(true);
		}

		// disable objects (new FL alarm hack)
		foreach(GameObject g in DisableOnDescend)
		{
			g.SetActive(false);
		}

		foreach(MusicQueue m in dequeueOnDescend)
		{
			MusicController.instance.DequeueMusic(m);
		}

		anim.SetTrigger("Descend");
		if(_audioSource)
		{
			_audioSource.Play();
			if(startSound)
			{
				_audioSource.PlayOneShot(startSound);
			}
		}
	}

	public void EnemyAscend(GameObject enemy = null)
	{
		// With no argument, takes newCarriedEnemy and clears it, so a second call without an
		// argument carries nothing.
		if(!enemy)
		{
			_carriedEnemy = newCarriedEnemy;
			newCarriedEnemy = null;
		}
		else
		{
			_carriedEnemy = enemy;
		}

		if(_carriedEnemy)
		{
			_carriedEnemy.transform.parent = platform.transform;
		}

		// Only a final elevator moves for an enemy; any other just parents the enemy to its
		// platform.
		if(finalElevator)
		{
			anim.SetTrigger("Ascend");
			if(_audioSource)
			{
				_audioSource.Play();
				if(startSound)
				{
					_audioSource.PlayOneShot(startSound);
				}
			}

			idle = false;
		}
	}

	public IEnumerator FinalAscent()
	{
		// After 0.5 seconds, Ascend attaches the player (final elevators reach this through the
		// reversed branch), the animation slows to 75% speed, and _finalAscent is set, which
		// GoToEnding requires.
		yield return new WaitForSeconds(0.5f);

		Ascend();

		anim.speed = 0.75f;
		_finalAscent = true;
	}

	public void FadeToBlackFinal()
	{
		PuzzleControllerLevel3Bottom boss = FindObjectOfType<PuzzleControllerLevel3Bottom>();
		// The fade happens when no PuzzleControllerLevel3Bottom exists in the scene or once its
		// bossFled is set. The background colour changes even when this is not a final elevator.
		if(finalElevator)
		{
			if (boss == null || boss.bossFled)
			{
				MainCamera.instance.FadeCinematic(true);
			}
        }
		if(changeBackgroundColorOnFade)
		{
			MainCamera.instance.SetBackgroundColor(newBackgroundColor);
		}
		
	}

	public void GoToEnding()
	{
		// Runs only on a final elevator after FinalAscent.
		if(finalElevator && _finalAscent)
		{
			Player.instance.transform.parent = _playerParent;

			if(connectingElevator)
			{
				// Keeps only the player's height above the platform. With the platform at y 10 and
				// the player at y 11, the player lands 1 unit above connectingElevator's platform,
				// at that platform's x and z.
				Player.instance.transform.position = connectingElevator.platform.transform.position 
					+ new Vector3(0, Player.instance.transform.position.y - platform.transform.position.y, 0);

				MainCamera.instance.EndCinematic(true);
				MainCamera.instance.StartCinematic(Player.instance.transform.position, 0.85f, false, true, true);
				MainCamera.instance.transitionMode = CameraTransitionType.Instant;

				disabled = true;

				MainCamera.instance.FadeCinematic(false);

				if(changeBackgroundColorOnFade)
				{
					MainCamera.instance.SetBackgroundColor(newBackgroundColor);
				}

				FindObjectOfType<PipeInside>().disabled = false;
				FindObjectOfType<UIRoot>().gameObject.SetActive(false);

				Player.instance.capsuleCollider.enabled = true;
			}
			else
			{
				// With no connectingElevator, the player goes to fakeLocation, gravity comes back,
				// and Reset returns this elevator to its start state so it can run again.
				Player.instance.transform.position = fakeLocation;
				
				MainCamera.instance.EndCinematic(true);
				MainCamera.instance.StartCinematic(Player.instance.transform.position, 0.85f, false, true, true);
				MainCamera.instance.transitionMode = CameraTransitionType.Instant;

				MainCamera.instance.FadeCinematic(false);

				if(changeBackgroundColorOnFade)
				{
					MainCamera.instance.SetBackgroundColor(newBackgroundColor);
				}

				Player.instance.capsuleCollider.enabled = true;
				Player.instance.rigidbody.useGravity = true;
                StartCoroutine(MainCamera.instance.EndCinematicDelay(true, 0.1f));

				Reset ();
			}

			// disable objects (new FL alarm hack)
			foreach(GameObject g in DisableOnAscendFinish)
			{
				g.SetActive(false);
			}

			// onEnding runs after either branch.
			if(onEnding != null)
			{
				EventDelegate.Execute(onEnding);
			}
		}

	
	}

	public void Reset()
	{
		HasAscended = false;
		HasDescended = false;
		disabled = false;

		// restart animator
		anim.enabled = false;
		// Switching the Animator off and on restarts it before forcing the idle state. Clearing
		// playerIsPresent stops Update from starting a new ride right away.
		anim.enabled = true;

		playerTrigger.playerIsPresent = false;
		anim.Play("Elevator_Idle_Down");
	}
}
