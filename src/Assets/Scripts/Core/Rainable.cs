using UnityEngine;

public class Rainable : MonoBehaviour
{
    // How many times have we been rained on?
    public int rainCount = 0;
    
    // Has the rainable been rained upon? (convenience flag for other scripts)
    public bool hasBeenRained = false;
    
    // Method: OnRain - called when hit by rain
    public virtual void OnRain()
    {
        // RainEffect calls this on every physics step in the rain, so rainCount counts calls
        // rather than showers.
        hasBeenRained = true;
        rainCount++;
    }
}
