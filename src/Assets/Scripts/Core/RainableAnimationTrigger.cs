using UnityEngine;

public class RainableAnimationTrigger : Rainable
{
    public string trigger = "Trigger";

    // Method: OnRain - called when hit by rain
    public override void OnRain()
    {
        base.OnRain();
        
        // The Animator is looked up and triggered on every rain call.
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetTrigger(trigger);
    }
}
