/*
 * EquipTo marks the object carried, parents it to the stickman, then calls Stickman.Equip.
 */
using UnityEngine;

public class CarriedObject : MonoBehaviour, ITool
{
	public bool carried;

	public ToolType toolType { get; set; }

	public void EquipTo(Stickman stickman)
	{
		carried = true;
		transform.parent = stickman.transform;
		stickman.Equip(this);
	}
}
