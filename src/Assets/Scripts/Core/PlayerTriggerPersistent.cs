/*
 * Sets presence again on every stay callback, so a consumer that clears playerIsPresent sees it
 * set again while the player remains inside.
 */
using UnityEngine;

public class PlayerTriggerPersistent : PlayerTrigger
{
    public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !Player.instance.isDead)
        {
            playerIsPresent = true;
        }
    }
}
