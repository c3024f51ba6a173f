/*
 * Tracks whether the Player-tagged collider is inside this trigger, through enter and exit
 * callbacks that are ignored while the player is dead. Update clears the flag once the player
 * dies, and other scripts read or clear playerIsPresent directly. Start fills in collider from the
 * same GameObject when it is unassigned.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    // Whether the player is currently within the trigger
    private bool _playerIsPresent;
    public Collider collider;

    public bool playerIsPresent
    {
        get { return _playerIsPresent; }
        set { _playerIsPresent = value; }
    }
    
    public virtual void Start()
    {
        if (!collider)
        {
            collider = GetComponent<Collider>();
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !Player.instance.isDead)
        {
            playerIsPresent = true;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && !Player.instance.isDead)
        {
            playerIsPresent = false;
        }
    }

    public virtual void Update()
    {
        if (playerIsPresent && Player.instance.isDead)
        {
            playerIsPresent = false;
        }
    }
}
