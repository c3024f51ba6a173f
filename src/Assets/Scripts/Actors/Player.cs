/*
 * Drives the user-controlled stickman as a scene-wide singleton, set in Awake and cleared in
 * OnDestroy. While the mouse button is held, UpdateInput turns the click into one of two things:
 * an interaction target from a raycast on the interactable mask, or a walk target on the terrain
 * hit nearest the player's height. Update handles Space-bar jumps, with a cooldown coroutine. Die
 * records the damage source and tears down cutscene, UI and drawing state, UpdateDead then shows
 * the death menu once, and Respawn rebuilds the body from saved stickman data. Tool choice and
 * player name are written through SaveGameManager, and a "player" Messenger channel toggles the
 * collider.
 */
using System;
using System.Collections;
using UnityEngine;

public class Player : Stickman
{
    public delegate void DeathDelegate();
    
    [Tooltip("Layermask to check for interactable objects (Pickaxe, Sword, Key, etc.)"),Header("Player-Specific Variables")]
    public LayerMask interactable;
    
    /// <summary>
    /// Assigned in Awake and set back to null in OnDestroy; PlayerTrigger, RisingInk and
    /// RespawnManager dereference it directly.
    /// </summary>
    public static Player instance;
    public bool evil;
    
    public AudioClip monologue;
    /// <summary>
    /// Instance ID of the interactable collider hit by the current click, or 0 when nothing is
    /// targeted; CancelAction resets it to 0.
    /// </summary>
    private int _lastInteraction;
    private bool _finishedDeath;
    private ParticleSystem _inkHurtParticles;
    private DamageSource _fatalSource;
    /// <summary>
    /// Set by the first registered click so the liquid bounds request happens only once.
    /// </summary>
    private bool _firstInputRecieved;
    /// <summary>
    /// Position remembered across frames without mouse input, used to snap back very small drifts
    /// of the player.
    /// </summary>
    private Vector3 _tempPosition;
    private bool _allowMovement = true;
    /// <summary>
    /// Added to the ground hit's depth coordinate when a walk target is set from a terrain click.
    /// </summary>
    private float _walkTargetOffset = 2.5f;
    /// <summary>
    /// Vertical speed given on a jump; Start overwrites any inspector value with 25, and the Equals
    /// and Minus keys change it in steps of 5.
    /// </summary>
    public float jumpHeight = 25f;

    // Property: AllowMovement //
    ////////////////////////////////////////////////////////////////////////////
    public bool allowMovement
    {
        // Only EnableMovement, IntroFinished and DisableMovement change the backing flag.
        get { return _allowMovement; }
    }
    
    // Delegate: OnDeath //
    ////////////////////////////////////////////////////////////////////////////
    public DeathDelegate OnDeath;
    
    // Method: Awake //
    ////////////////////////////////////////////////////////////////////////////
    protected override void Awake()
    {
        // No existing instance is checked, so whichever Player wakes last becomes the singleton.
        instance = this;
        base.Awake();
    }

    // Method: Start //
    ////////////////////////////////////////////////////////////////////////////
    public override void Start()
    {
        // The allowJump field starts false, so jumping is opened here; only the jumpDelay
        // coroutine closes and reopens it afterwards.
        jumpHeight = 25;
        allowJump = true;
        
        // Max health comes from the save data, and the player starts at full health each time
        // Start runs.
        maxHealth = SaveGameManager.instance.GetPlayerMaxHealth();
        health = maxHealth;
        // Temporarily disable walk ball
        if (WalkTarget.instance)
        {
            WalkTarget.instance.gameObject.SetActive(false);
        }
        
        // Let the base do its thing
        base.Start();
        
        // The first ParticleSystem among the children is taken as the ink-hurt effect; SetInInk
        // and Die depend on it being found.
        _inkHurtParticles = GetComponentInChildren<ParticleSystem>();
        
        // Paired with the Unsubscribe in OnDestroy.
        Messenger.instance.Subscribe("player", OnPlayerMessage);

        // Seeds the drift check in UpdateInput with the starting position.
        _tempPosition = transform.position;
    }
    
    // Method: SetInInk //
    ////////////////////////////////////////////////////////////////////////////
    public override void SetInInk(bool flag)
    {
        // The base call updates inInk first and the particles then follow that flag; the isPlaying
        // checks stop repeated calls with the same value from restarting or re-stopping the
        // effect.
        base.SetInInk(flag);
        // Start playing particles
        if (inInk && !_inkHurtParticles.isPlaying)
        {
            _inkHurtParticles.Play();
        }
        // Stop playing particles
        else if (!inInk && _inkHurtParticles.isPlaying)
        {
            _inkHurtParticles.Stop();
        }
    }
    
    // Method: UpdateAlive //
    ////////////////////////////////////////////////////////////////////////////
    public override void UpdateAlive()
    {
        // Don't move while drawing
        if (DrawingManager.instance &&
            DrawingManager.instance.currentDrawing &&
            !DrawingManager.instance.currentDrawing.completed)
        {
            // While a drawing is unfinished the player is frozen: a pending walk trigger is still
            // passed to WalkToPoint and cleared, but base.UpdateAlive is skipped by the return
            // below.
            if (walkTrigger)
            {
                WalkToPoint(walkLocation);
                walkTrigger = false;
            }

            // Zeroes the animator's movement parameters and the moving flag so the body shows idle
            // while drawing.
            if (_anim)
            {
                _anim.SetFloat("Horiz", 0);
                _anim.SetFloat("Vert", 0);
                movingTowardTarget = false;
                _anim.SetBool("Moving", false);
            }
            
            // Fix lastPosition if not colliding
            if (Liquids.instance && !Liquids.instance.CheckCollision(this))
            {
                // Outside any liquid, the last position keeps tracking the player and a stale
                // in-ink state is cleared, which also stops the hurt particles.
                lastPosition = transform.position;
                if (inInk)
                    SetInInk(false);
            }
            
            return;
        }
        
        base.UpdateAlive();
    }

    // Method: UpdateInput //
    ////////////////////////////////////////////////////////////////////////////
    public override void UpdateInput()
    {
        // Everything, including the base input update, is skipped while movement is disabled.
        if (_allowMovement)
        {
            // Read before base.UpdateInput runs and before this frame sets the flag. The walk
            // sound further down plays only when the flag was clear on entry to this method.
            bool updatedLastFrame = _walkTargetJustUpdated;

            base.UpdateInput();
            
            if (Input.GetMouseButton(0))
            {
                Vector3 pos = Input.mousePosition;

                // Check if the mouse is pointing at a GUI object
                UICamera.Raycast(pos);
                // A click over a GUI element that has a collider is swallowed entirely: no walk
                // target, no interaction and no cancel.
                if (UICamera.hoveredObject != null && UICamera.hoveredObject.GetComponent<Collider>() != null)
                {
                    return;
                }
                
                // Compute bounds of water after first click is registered
                if (!_firstInputRecieved)
                {
                    _firstInputRecieved = true;
                    if (Liquids.instance)
                    {
                        Liquids.instance.RequestBoundsUpdate(0, true);
                    }
                }

                // Mark target as updated
                _walkTargetJustUpdated = true;

                // Becomes true when the click lands on an interactable that is, or stays,
                // targeted; it then blocks the terrain walk logic below.
                bool objectHit = false;
                
                // Project ray from the mouse position onto interactable layer
                Ray ray = MainCamera.instance.camera.ScreenPointToRay(pos);
                RaycastHit hit;
                RaycastHit[] hits;
                // Interactables are raycast first, up to 10000 units, so they take priority over
                // terrain behind them.
                if (Physics.Raycast(ray, out hit, 10000, interactable))
                {
                    // If this is a different object than before
                    int instanceId = hit.collider.GetInstanceID();
                    // Repeated hits on the same collider across frames of a held click skip all
                    // setup and simply count as an object hit.
                    if (_lastInteraction != instanceId)
                    {
                        // If interacting with some other object currently
                        if (_interactTarget)
                        {
                            // Switching to a new object first drops the previous target.
                            CancelAction();
                        }

                        // Kept when the collider has no InteractableBounds or no object behind it;
                        // an object that rejects the click resets it through CancelAction instead.
                        _lastInteraction = instanceId;
                        InteractableBounds bounds = hit.collider.GetComponent<InteractableBounds>();
                        if (bounds != null)
                        {
                            InteractableObject io = bounds.interactableObject;
                            if (io != null)
                            {
                                bool allowWalkTarget = false;
                                // Objects that list ToolType.None can be targeted with no tool,
                                // and they take the plain Interacting action.
                                if (io.supportedToolTypes.Contains(ToolType.None))
                                {
                                    allowWalkTarget = true;
                                }

                                // && binds tighter than ||, so the target is accepted in either of
                                // two cases. The first is when no tool is needed. The second is
                                // when a tool is held, the object has interaction enabled, it is
                                // not already the target, and it supports that tool's type.
                                if (allowWalkTarget || activeTool != null && (io.enableInteraction && _interactTarget != io) &&
                                    io.supportedToolTypes.Contains(activeTool.toolType))
                                {
                                    _interactTarget = io;
                                    // Interaction targets use the hit's x and z directly, without
                                    // the walk offset that ground clicks get.
                                    _target.x = hit.point.x;
                                    _target.y = hit.point.z;
                                    movingTowardTarget = true;

                                    // Hide walk ball
                                    WalkTarget.instance.gameObject.SetActive(false);

                                    // The action starts immediately only when the player is
                                    // already inside the object's trigger; otherwise the player
                                    // just moves toward it.
                                    if (io.playerTrigger.playerIsPresent)
                                    {
                                        if (allowWalkTarget)
                                            SetAction(StickmanAction.Interacting);
                                        else
                                            SetAction(GetAction(activeTool.toolType));
                                    }

                                    objectHit = true;
                                    
                                    _interactTarget.SetTargeted(true);
                                }
                                else
                                {
                                    // An object that rejects the current tool cancels any action
                                    // and resets _lastInteraction, so the same check runs again on
                                    // the next frame.
                                    CancelAction();
                                }
                            }
                        }
                    }
                    else
                    {
                        objectHit = true;
                    }
                }
                else
                {
                    // Don't do this every frame!
                    if (_lastInteraction != 0)
                    {
                        CancelAction();
                    }
                }
                
                // The terrain raycast runs on every click frame, but its hits are used only when
                // no interactable was hit.
                hits = Physics.RaycastAll(ray, 10000, LayerMaskConstants.Terrain);
                if (!objectHit && hits.Length > 0)
                {
                    // Check the distances from the hits
                    // We get dozens of hits sometimes and want to walk to the closest
                    float ourY = transform.position.y;
                    // Picks the hit whose height is nearest the player's. For example, with the
                    // player at y 3 and hits at y 10 and y 2, the y 2 hit wins because 1 < 7; ties
                    // keep the earlier hit.
                    hit = hits[0];
                    for (int i = 0; i < hits.Length; i++)
                    {
                        // Take the one with the closest distance to own y pos
                        if (Mathf.Abs(ourY - hits[i].point.y) < Mathf.Abs(ourY - hit.point.y))
                        {
                            hit = hits[i];
                        }
                    }

                    // A ground click drops any interaction target.
                    if (!objectHit && _interactTarget != null)
                    {
                        CancelAction();
                    }

                    // While pathing around water the current target is left alone, but the walk
                    // ball still moves to the click.
                    if (!_pathAroundWater)
                    {
                        // We calculate around -z because of the camera's orientation (-45 degrees around x)
                        if (yWalking)
                        {
                            // In y-walking mode the screen-up axis is world y instead of z. For
                            // example, a hit at (4, 6, 9) gives a target of (4, 8.5) here, rather
                            // than (4, 11.5) in the normal branch.
                            _target.x = hit.point.x;
                            _target.y = hit.point.y + _walkTargetOffset;
                        }
                        else
                        {
                            _target.x = hit.point.x;
                            _target.y = hit.point.z + _walkTargetOffset;
                        }

                        movingTowardTarget = true;
                    }

                    // Show walk target at the hit point
                    if (WalkTarget.instance)
                    {
                        WalkTarget.instance.gameObject.SetActive(true);
                        WalkTarget.instance.transform.position = hit.point;
                        if (!updatedLastFrame && WalkTarget.instance.sound) audioSource.PlayOneShot(WalkTarget.instance.sound);

                        // Any click that shows the walk ball also resets the stuck counter.
                        _stuckUpdates = 0;
                    }
                }
            }
            else
            {
                // With no button held, the player is snapped back to the stored position if two
                // things hold: it moved less than 0.1 units, and the x and z parts of the
                // difference both exceed the y part. For example, a difference of (0.05, 0, 0.05)
                // has squared length 0.005 and is undone; any other move just updates the stored
                // position.
                Vector3 diff = _tempPosition - transform.position;
                if (diff.x > diff.y && diff.z > diff.y && diff.sqrMagnitude < 0.01f)
                {
                    Debug.Log("Correcting Player Position");
                    transform.position = _tempPosition;
                }
                else
                {
                    _tempPosition = transform.position;
                }
            }
        }
    }

    // Method: Die //
    ////////////////////////////////////////////////////////////////////////////
    public override void Die(DamageSource damageSource = DamageSource.Generic)
    {
        // With damage prevention on the camera the whole death is ignored, including OnDeath.
        if (MainCamera.instance.preventDamage)
        {
            return;
        }
        
        // Dying mid-cutscene resets the cutscene and hands the camera back to following the
        // player.
        if (MainCamera.instance.inCutscene)
        {
            CutsceneController.instance.Reset();
            MainCamera.instance.executingCutsceneAction = false;
            MainCamera.instance.followPlayer = true;
            MainCamera.instance.EndCinematic(true);
        }
        
        // Hide game UI if it's Game Screen
        if (GameScreen.instance)
        {
            GameScreen.instance.HideGameUI();
        }
        
        // Revert current drawing
        if (DrawingManager.instance.currentDrawing)
        {
            DrawingManager.instance.CancelCurrentDrawing(gameObject);
        }
        
        // Special case: if player is in a DLC hardcore run, wipe save data
        if (DLCManager.instance.isDLC && DLCManager.instance.isHardcore)
        {
            // The save is backed up before being cleared, and the normal death sequence still runs
            // afterwards.
            Debug.Log("Player died during hardcore run. Erasing Save!");
            SaveGameManager.instance.BackupAndClearDrawnBelowData();
        }

        // Stored for UpdateDead, which passes it to the death menu.
        _fatalSource = damageSource;
        
        _inkHurtParticles.Stop();
        
        // Stop all movement
        StopMovement();
        
        // OnDeath subscribers run only after the base death has been applied.
        base.Die(damageSource);
        
        // Fire delegate
        if (OnDeath != null)
        {
            OnDeath();
        }
    }

    // Method: UpdateDead //
    ////////////////////////////////////////////////////////////////////////////
    public override void UpdateDead()
    {
        // The death menu is shown once per death and waits until any cutscene ends; Respawn clears
        // _finishedDeath for the next death.
        base.UpdateDead();

        if (!_finishedDeath && !MainCamera.instance.inCutscene)
        {
            GameScreen.instance.ShowDeathMenu(_fatalSource);
            _finishedDeath = true;
        }
    }

    // Method: FixedUpdate //
    ////////////////////////////////////////////////////////////////////////////
    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // Force player to the ground (only if moving because if we're pushing ourselves against a wall we'll produce infinite friction and get stuck forever)
        if (rigidbody.velocity.sqrMagnitude > 0.01f && !DrawingManager.instance.intro)
        {
            // A squared speed above 0.01 means moving faster than 0.1 units per second; this extra
            // pull of 9.81 is also skipped during the drawing intro.
            rigidbody.AddForce(Vector3.down * 9.81f, ForceMode.Force);
        }
    }

    // Method: EnableMovement //
    ////////////////////////////////////////////////////////////////////////////
    public void EnableMovement()
    {
        _allowMovement = true;
    }

    // Method: IntroFinished //
    ////////////////////////////////////////////////////////////////////////////
    public void IntroFinished()
    {
        // Re-enables movement like EnableMovement, then has the singleton play the monologue clip
        // and show the "LetsGo" speech bubble.
        _allowMovement = true;
        instance.audioSource.PlayOneShot(instance.monologue);
        instance.speechBubble.SetTextKey("LetsGo", 36);
        instance.speechBubble.Show(2.5f);
    }

    // Method: EnableGravity //
    ////////////////////////////////////////////////////////////////////////////
    public void EnableGravity()
    {
        if (rigidbody)
        {
            rigidbody.useGravity = true;
        }
    }
    
    // Method: DisableMovement //
    ////////////////////////////////////////////////////////////////////////////
    public void DisableMovement()
    {
        // Besides blocking input, this clears the walk target and forces the idle action, so the
        // player stops where it stands.
        _allowMovement = false;
        // Temporarily disable walk ball
        if (WalkTarget.instance)
        {
            WalkTarget.instance.gameObject.SetActive(false);
        }
        // Update player
        if (_anim)
        {
            _anim.SetFloat("Horiz", 0);
            _anim.SetFloat("Vert", 0);
            _anim.SetBool("Moving", false);
        }
        movingTowardTarget = false;
        _target = Vector2.zero;
        SetAction(StickmanAction.Idle);
    }

    // Method: CancelAction //
    ////////////////////////////////////////////////////////////////////////////
    public override void CancelAction()
    {
        if (_interactTarget)
        {
            // Untargets the object before base.CancelAction runs, while _interactTarget still
            // refers to it.
            _interactTarget.SetTargeted(false);
        }

        base.CancelAction();

        // Clearing the ID lets a later click on the same collider be treated as a new interaction.
        _lastInteraction = 0;
    }

    // Method: StopMovement //
    ////////////////////////////////////////////////////////////////////////////
    public override void StopMovement()
    {
        base.StopMovement();
        
        // Temporarily disable walk ball
        if (WalkTarget.instance)
        {
            WalkTarget.instance.gameObject.SetActive(false);
        }
    }

    // Method: Equip //
    ////////////////////////////////////////////////////////////////////////////
    public override void Equip(ITool tool, bool removeOld = false)
    {
        base.Equip(tool, removeOld);

        // Only canvas drawings are saved as the selected tool, and the save is written only when
        // the type actually changes.
        if (tool as CanvasDrawing)
        {
            if (SaveGameManager.instance.saveData.selectedTool != tool.toolType)
            {
                SaveGameManager.instance.saveData.selectedTool = tool.toolType;
                SaveGameManager.instance.SaveGameData();
            }

            if (GameScreen.instance)
            {
                GameScreen.instance.RefreshGameUI();
            }
        }
    }

    // Method: Respawn //
    ////////////////////////////////////////////////////////////////////////////
    public void Respawn(Vector3 position)
    {
        // Respawn needs saved Stickman drawing data and throws without it, before any of the dead
        // state is reset.
        evil = false;

        DrawingData data;
        if (SaveGameManager.instance.GetSelectedData(out data, DrawingType.Stickman))
        {
            Unequip(true);
            // Comes back with half of max health; for example, maxHealth 10 gives 5.
            health = Mathf.Clamp(maxHealth/2, 3, maxHealth/2);
            _finishedDeath = false;
            isDead = false;
            _deathCounter = 0;
            transform.position = position;
            // A fresh GameObject holds the rebuilt body: it is loaded, attached through
            // SetStickmanDrawing and then completed, in that order.
            StickmanDrawing sd = new GameObject().AddComponent<StickmanDrawing>();

            sd.name = "stickman";
            sd.LoadDrawing(data, true);
            SetStickmanDrawing(sd);
            sd.Complete();

            // Publishes an "inkball" message on the "destroy" channel for whatever listens there.
            Messenger.instance.Publish("destroy", new Message(this, "inkball"));
        }
        else
        {
            throw new Exception("Selected stickman data could not be loaded on respawn");
        }
    }
    
    // Method: Unequip //
    ////////////////////////////////////////////////////////////////////////////
    public override void Unequip(bool remove = false)
    {
        base.Unequip(remove);

        // Unequipping resets the saved tool to None, writing the save only if a tool was stored.
        if (SaveGameManager.instance.saveData.selectedTool != ToolType.None)
        {
            SaveGameManager.instance.saveData.selectedTool = ToolType.None;
            SaveGameManager.instance.SaveGameData();
        }

        if (GameScreen.instance)
        {
            GameScreen.instance.RefreshGameUI();
        }
    }

    // Method: AdaptToStickman //
    ////////////////////////////////////////////////////////////////////////////
    public override void AdaptToStickman()
    {
        base.AdaptToStickman();
        
        Vector3 pos = speechBubble.transform.localPosition;
        // Places the speech bubble at half the capsule height plus 3.5; for example, a height of 6
        // gives a local y of 6.5.
        pos.y = capsuleCollider.height / 2 + 3.5f;
        speechBubble.transform.localPosition = pos;
    }

    // Method: SetStickmanDrawing //
    ////////////////////////////////////////////////////////////////////////////
    public override void SetStickmanDrawing(StickmanDrawing stickman)
    {
        base.SetStickmanDrawing(stickman);
        
        // The drawing's object name becomes the saved player name, so a body rebuilt by Respawn
        // stores "stickman".
        SaveGameManager.instance.SetPlayerName(stickman.name);
        SaveGameManager.instance.SaveGameData();
        
        // Listeners on "player" hear of the new body only after the name has been saved.
        Messenger.instance.Publish("player", new Message(this, "stickmanset"));
    }
    
    // Method: SetYWalking //
    ////////////////////////////////////////////////////////////////////////////
    public override void SetYWalking(bool on)
    {
        // Gravity is off while y-walking; the walk ball is upright in that mode and turned 90
        // degrees about x otherwise.
        yWalking = on;
        if (yWalking)
        {
            if (WalkTarget.instance)
            {
                WalkTarget.instance.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            rigidbody.useGravity = false;
        }
        else
        {
            if (WalkTarget.instance)
            {
                WalkTarget.instance.transform.rotation = Quaternion.Euler(90, 0, 0);
            }
            rigidbody.useGravity = true;
        }
    }

    // Method: OnDestroy //
    ////////////////////////////////////////////////////////////////////////////
    public void OnDestroy()
    {
        instance = null;

        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("player", OnPlayerMessage);
        }
    }

    // Method: OnPlayerMessage //
    ////////////////////////////////////////////////////////////////////////////
    public void OnPlayerMessage(Message message)
    {
        if (message.message == "disablecollider")
        {
            capsuleCollider.enabled = false;
        }

        if (message.message == "enablecollider")
        {
            capsuleCollider.enabled = true;
        }
       // A fall hole turns the collider off and adds 35 units per second of downward velocity at
       // once.
       if(message.message == "fallhole")
        {
            capsuleCollider.enabled = false;
            rigidbody.AddForce(Vector3.down * 35, ForceMode.VelocityChange);
        }
    }

	/// <summary>
	/// Closed for 3 seconds after each jump by jumpDelay unless flightMode is on; Start opens it.
	/// </summary>
	bool allowJump;
	public bool flightMode = false;

	//flightMode is a developer flag. Use jumpHeight instead. 

	public void Update () {

		// A jump replaces only the vertical velocity with jumpHeight and keeps the horizontal
		// motion; with flightMode on no cooldown starts, so every key press jumps.
		if(Input.GetKeyDown(KeyCode.Space) && allowJump == true && _allowMovement && !isDead){

			rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpHeight, rigidbody.velocity.z);

			if (flightMode == false){
				StartCoroutine(jumpDelay());
			}
		}

		if (Input.GetKeyDown(KeyCode.Equals)){

			jumpHeight = jumpHeight + 5; //faster way to increase is by +50 but this is easier to control

		}
		
		if (Input.GetKeyDown(KeyCode.Minus)){

			jumpHeight = jumpHeight - 5;
			
		}

        // Pressing F turns flightMode on; nothing in this class turns it back off.
        if (Input.GetKeyDown ("f")) {

			flightMode = true;
		}

	}

	IEnumerator jumpDelay()
	{

		allowJump = false;
		// Further Space presses are ignored during this wait.
		yield return new WaitForSeconds(3f);
		allowJump = true;
	}

}
