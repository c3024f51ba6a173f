using System.Collections.Generic;

public class SaveData
{
    public GraphicsLevel graphicsLevel;
    public List<string> collectedSecretStickmen = new List<string>();
    public ToolType selectedTool;
    public List<DrawingData> drawings = new List<DrawingData>();
    // The name of the drawing selected for each type
    public Dictionary<DrawingType, string> selectedDrawings = new Dictionary<DrawingType, string>();
    public string playerName;
    public float playerMaxHealth = 10;
    // Drawn Below (DLC) progress
    public int drawnBelowLevel;
}
