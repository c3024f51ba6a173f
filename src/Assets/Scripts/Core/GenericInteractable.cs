/*
 * Runs callMethods only when the given drawing type equals drawingType, and returns whether they
 * ran.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericInteractable : MonoBehaviour
{
    public DrawingType drawingType;
    public List<EventDelegate> callMethods = new List<EventDelegate>();

    public bool Interact(DrawingType type, GameObject source)
    {
        if (type != drawingType)
        {
            return false;
        }
        EventDelegate.Execute(callMethods);
        return true;
    }
}
