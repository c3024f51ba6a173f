using UnityEngine;

// The clickable collider of an interactable object
public class InteractableBounds : MonoBehaviour
{
    public InteractableObject interactableObject;
}
