using System.Collections.Generic;
using UnityEngine;

// Something the player can use, with no tool (None) or with one of the supported ones
public class InteractableObject : MonoBehaviour
{
    public List<ToolType> supportedToolTypes = new List<ToolType>();
    public bool enableInteraction = true;
    public PlayerTrigger playerTrigger;
    public bool targeted;

    public virtual void Start()
    {
        if (!playerTrigger)
        {
            playerTrigger = GetComponentInChildren<PlayerTrigger>();
        }
    }

    public void SetTargeted(bool flag)
    {
        targeted = flag;
    }

    public virtual void OnInteraction()
    {
    }
}
