/*
 * Loads a drawing from a JSON text asset. If the drawing's name is already among the saved
 * collected secret stickmen, the object destroys itself at Start; otherwise a living player
 * entering the trigger is shown the drawing, and then the object is destroyed.
 */
using UnityEngine;
using Newtonsoft.Json;

public class EasterEggDrawingShareTrigger : MonoBehaviour 
{
	public TextAsset drawing;

	private DrawingData _data;

	private void Start()
	{
		_data = JsonConvert.DeserializeObject<DrawingData>(drawing.ToString());

		if(SaveGameManager.instance.saveData.collectedSecretStickmen.Contains(_data.name))
		{
			Destroy (gameObject);
			return;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(enabled && other.CompareTag("Player"))
		{
			if(!Player.instance.isDead)
			{
				GameScreen.instance.ShowRecieveDrawing(_data, true, false);
				Destroy(gameObject);
			}
		}
	}
}
