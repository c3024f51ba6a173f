/*
 * A drawing in JSON form: a name, a type, and colored strokes of x, y points.
 */
using System.Collections.Generic;

public class DrawingData
{
    public class Stroke
    {
        public EpicColor color;
        // Each point: x, y
        public List<float[]> points = new List<float[]>();
    }

    public string name;
    public DrawingType type;
    public List<Stroke> strokes = new List<Stroke>();
}
