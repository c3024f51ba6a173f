/*
 * An empty component type with no state or behaviour.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour
{
}
