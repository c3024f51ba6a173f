/*
 * Keeps a drawing's data and the vertical extent of its strokes.
 */
using UnityEngine;

public class StickmanDrawing : Drawing
{
    public DrawingData data;
    // Of its strokes
    public float height;

    public void LoadDrawing(DrawingData data, bool takeName)
    {
        this.data = data;
        if (takeName)
        {
            name = data.name;
        }

        // Height is the span of y over all points: y from -2 to 3 gives 5. With no points,
        // float.MinValue minus float.MaxValue overflows to negative infinity.
        float bottom = float.MaxValue, top = float.MinValue;
        foreach (DrawingData.Stroke stroke in data.strokes)
        {
            foreach (float[] point in stroke.points)
            {
                bottom = Mathf.Min(bottom, point[1]);
                top = Mathf.Max(top, point[1]);
            }
        }
        height = top - bottom;
    }
}
