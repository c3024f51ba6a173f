/*
 * A component holding only a bossFled flag, with no behaviour.
 */
using UnityEngine;

public class PuzzleControllerLevel3Bottom : MonoBehaviour
{
	public bool bossFled;
}
