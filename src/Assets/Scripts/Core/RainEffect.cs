/*
 * Applies rain to whatever stays inside this trigger. Colliders tagged Tree pass it once to the
 * DeadTree in their parents. Other colliders first try a GenericInteractable rain interaction and,
 * if that does not handle it, fall back to a Rainable, whose count rises on every stay callback.
 */
using UnityEngine;

public class RainEffect : MonoBehaviour
{
    private void OnTriggerStay(Collider collider)
    {
        switch (collider.tag)
        {
            case "Tree":
                DeadTree tree = collider.GetComponentInParent<DeadTree>();
                if (!tree.hasBeenRained)
                {
                    tree.OnRain();
                }
                break;
            default:
                GenericInteractable interactable = collider.GetComponent<GenericInteractable>();
                if (interactable && interactable.Interact(DrawingType.Rain, gameObject))
                {
                    return;
                }

                Rainable rainable = collider.GetComponent<Rainable>();
                if (rainable)
                {
                    rainable.OnRain();
                }

                break;
        }
    }
}
