// A drawn tool
public class CanvasDrawing : Drawing, ITool
{
    public ToolType toolType { get; set; }
}
