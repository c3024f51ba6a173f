using System.Collections.Generic;

// A drawn wire and the nodes it joins
public class WireDrawing : Drawing
{
	public List<Wireable> connectedInputs = new List<Wireable>();
}
