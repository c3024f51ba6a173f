using UnityEngine;

[RequireComponent(typeof(CarriedObject))]
public class EquipOnCollide : MonoBehaviour 
{
	public Stickman targetStickman;

	private CarriedObject _carriedObject;

	private void Start()
	{
		_carriedObject = GetComponent<CarriedObject>();
	}

	/// <summary>
	/// Only a loose object equips itself, so a carried one never jumps to whoever it touches.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if(!_carriedObject.carried)
		{
			Stickman stickman = collider.GetComponent<Stickman>();
			if(stickman)
			{
				// is this a target, if there is a target then check for that stickman. otherwise equip anyway
				if(targetStickman == null || stickman == targetStickman)
				{
					_carriedObject.EquipTo(stickman);
				}

			}
		}
	}
}
