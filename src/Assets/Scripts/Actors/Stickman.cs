/*
 * Walks a physics-driven character to a point and runs an interaction when it gets there. Each
 * fixed step, a living stickman resets its input flag and steers its rigidbody toward a
 * two-coordinate target: x,z on the ground, or x,y on walls when yWalking is set. It stops on
 * arrival or when stuck, records its last position outside liquid, and acts on a targeted object
 * once that object's PlayerTrigger reports the player. The base dead update only counts steps.
 * StopMovement ends walks and keeps the animator's Moving flag in step.
 */
using UnityEngine;

public class Stickman : MonoBehaviour
{
    /// <summary>
    /// Example: from 10, Hurt(4) gives 6; Hurt(6) then gives 0, which calls Die.
    /// </summary>
    public float health = 10;
    public float maxHealth = 10;
    public bool isDead;
    public bool inInk;
    /// <summary>
    /// A one-shot request: the next alive step walks to walkLocation and clears this flag.
    /// </summary>
    public bool walkTrigger;
    public Vector3 walkLocation;
    public bool movingTowardTarget;
    /// <summary>
    /// Updated only while Liquids reports no contact; Start seeds it with the spawn position.
    /// </summary>
    public Vector3 lastPosition;
    public bool yWalking;
    public float walkSpeed = 10;
    public ITool activeTool;
    public AudioSource audioSource;
    public SpeechBubble speechBubble;
    public CapsuleCollider capsuleCollider;
    public Rigidbody rigidbody;
    public Collider collider;

    protected int _deathCounter;
    protected Animator _anim;
    protected bool _walkTargetJustUpdated;
    protected InteractableObject _interactTarget;
    // x and z, or x and y when walking on walls
    protected Vector2 _target;
    protected bool _pathAroundWater;
    protected int _stuckUpdates;
    private StickmanAction _action;
    private StickmanDrawing _drawing;
    private Vector3 _previousPosition;

    protected virtual void Awake()
    {
        _anim = GetComponentInChildren<Animator>();
        audioSource = GetComponent<AudioSource>();
        speechBubble = GetComponentInChildren<SpeechBubble>();
        capsuleCollider = GetComponent<CapsuleCollider>();
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    public virtual void Start()
    {
        lastPosition = transform.position;
    }

    protected virtual void FixedUpdate()
    {
        if (isDead)
        {
            UpdateDead();
        }
        else
        {
            UpdateInput();
            UpdateAlive();
        }
    }

    public virtual void UpdateInput()
    {
        _walkTargetJustUpdated = false;
    }

    public virtual void UpdateAlive()
    {
        if (walkTrigger)
        {
            WalkToPoint(walkLocation);
            walkTrigger = false;
        }

        Vector3 pos = transform.position;
        if (movingTowardTarget)
        {
            // Example on the ground: at (2, 0, 3) with target (5, 7), diff is (3, 0, 4), which is
            // 5 units away.
            Vector3 diff = yWalking ? new Vector3(_target.x - pos.x, _target.y - pos.y, 0) : new Vector3(_target.x - pos.x, 0, _target.y - pos.z);
            // Give up when stuck for a second
            _stuckUpdates = (pos - _previousPosition).sqrMagnitude < 0.0001f ? _stuckUpdates + 1 : 0;
            // Moving less than 0.01 units in a step (squared, 0.0001) counts as stuck. The walk
            // ends after 51 such steps in a row, or on coming within 0.5 units.
            if (diff.magnitude < 0.5f || _stuckUpdates > 50)
            {
                StopMovement();
            }
            else
            {
                Vector3 velocity = diff.normalized * walkSpeed;
                // Continuing the example at walkSpeed 10, the velocity is (6, 0, 8). On the
                // ground, the current vertical speed is kept under gravity so falling continues.
                rigidbody.velocity = yWalking ? velocity : new Vector3(velocity.x, rigidbody.useGravity ? rigidbody.velocity.y : 0, velocity.z);
            }
        }

        _previousPosition = pos;

        if (_anim)
        {
            _anim.SetBool("Moving", movingTowardTarget);
        }

        if (Liquids.instance && !Liquids.instance.CheckCollision(this))
        {
            lastPosition = pos;
            if (inInk)
                SetInInk(false);
        }

        if (_interactTarget && _interactTarget.playerTrigger.playerIsPresent)
        {
            // The field is cleared before OnInteraction runs, so a new target set during the
            // interaction survives.
            InteractableObject target = _interactTarget;
            // Objects that support None give Interacting; otherwise the held tool's action is
            // used. For example, Sword (2) gives action 3.
            SetAction(target.supportedToolTypes.Contains(ToolType.None) ? StickmanAction.Interacting : GetAction(activeTool.toolType));
            StopMovement();
            target.SetTargeted(false);
            _interactTarget = null;
            target.OnInteraction();
        }
    }

    public virtual void UpdateDead()
    {
        _deathCounter++;
    }

    public void WalkToPoint(Vector3 point)
    {
        // The third coordinate is dropped, and changing yWalking later reinterprets the stored
        // pair.
        _target = yWalking ? new Vector2(point.x, point.y) : new Vector2(point.x, point.z);
        movingTowardTarget = true;
    }

    public void Hurt(float damage, DamageSource damageSource)
    {
        health -= damage;
        if (health <= 0)
        {
            Die(damageSource);
        }
    }

    public virtual void Die(DamageSource damageSource = DamageSource.Generic)
    {
        isDead = true;
        StopMovement();
    }

    public virtual void SetInInk(bool flag)
    {
        inInk = flag;
    }

    public void SetAction(StickmanAction action)
    {
        _action = action;
        if (_anim)
        {
            _anim.SetFloat("Action", (float)action);
        }
    }

    // The actions follow the tool types, after Interacting for none
    public StickmanAction GetAction(ToolType toolType)
    {
        return (StickmanAction)((int)toolType + 1);
    }

    public virtual void CancelAction()
    {
        _interactTarget = null;
        SetAction(StickmanAction.Idle);
    }

    public virtual void StopMovement()
    {
        movingTowardTarget = false;
        _stuckUpdates = 0;
        // Only horizontal motion stops; vertical speed is kept while gravity is on.
        rigidbody.velocity = new Vector3(0, rigidbody.useGravity ? rigidbody.velocity.y : 0, 0);
        if (_anim)
        {
            _anim.SetBool("Moving", false);
        }
    }

    public virtual void Equip(ITool tool, bool removeOld = false)
    {
        Unequip(removeOld);
        activeTool = tool;
    }

    public virtual void Unequip(bool remove = false)
    {
        if (remove && activeTool != null)
        {
            // Destroys the tool's whole GameObject, which requires the tool to be a Component.
            Destroy(((Component)activeTool).gameObject);
        }
        activeTool = null;
    }

    public virtual void SetStickmanDrawing(StickmanDrawing stickman)
    {
        if (_drawing)
        {
            Destroy(_drawing.gameObject);
        }
        _drawing = stickman;
        stickman.transform.parent = transform;
        stickman.transform.localPosition = Vector3.zero;
        AdaptToStickman();
    }

    public virtual void AdaptToStickman()
    {
        // Needs a drawing already set, as SetStickmanDrawing ensures before calling this.
        capsuleCollider.height = _drawing.height;
    }

    public virtual void SetYWalking(bool on)
    {
        yWalking = on;
    }
}
