using System.Collections.Generic;
using UnityEngine;

// A node of a circuit, activated when powered
public class Wireable : MonoBehaviour
{
	public bool activated;
	public List<WireDrawing> connectedWires = new List<WireDrawing>();

	// Sets the state of this node and, when propagating, that of the nodes its wires join
	public void Test(bool propagate, bool powered)
	{
		activated = powered;
		if(propagate)
		{
			foreach(WireDrawing wire in connectedWires)
			{
				foreach(Wireable input in wire.connectedInputs)
				{
					input.activated = powered;
				}
			}
		}
	}
}
