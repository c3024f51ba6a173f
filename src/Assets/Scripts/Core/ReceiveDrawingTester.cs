/*
 * Calls SharingService.OnDrawing with recieveID whenever the _recieveTestDrawing box is ticked, at
 * Awake or in any later frame; the flag is cleared first, so each tick makes exactly one call.
 */
using UnityEngine;

public class ReceiveDrawingTester : MonoBehaviour
{
    public string recieveID = "b6bad1f021e140988ed89bfb951ffc76";
    public bool _recieveTestDrawing;

    private void Awake()
    {
        if (_recieveTestDrawing)
        {
            _recieveTestDrawing = false;
            SharingService.instance.OnDrawing(recieveID);
        }
    }

    private void Update()
    {
        if (_recieveTestDrawing)
        {
            _recieveTestDrawing = false;
            SharingService.instance.OnDrawing(recieveID);
        }
    }
}
