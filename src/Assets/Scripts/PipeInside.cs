/*
 * A component holding only a disabled flag, with no behaviour.
 */
using UnityEngine;

public class PipeInside : MonoBehaviour
{
	public bool disabled;
}
