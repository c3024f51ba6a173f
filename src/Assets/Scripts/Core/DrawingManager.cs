/*
 * Tracks the drawing in progress. CancelCurrentDrawing destroys its GameObject and clears the
 * field, and it needs currentDrawing to be set.
 */
using UnityEngine;

public class DrawingManager : MonoBehaviour
{
    public static DrawingManager instance;
    public Drawing currentDrawing;
    public bool intro;

    private void Awake()
    {
        instance = this;
    }

    public void CancelCurrentDrawing(GameObject sender)
    {
        Destroy(currentDrawing.gameObject);
        currentDrawing = null;
    }
}
