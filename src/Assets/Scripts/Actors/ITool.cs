/// <summary>
/// Held tools report their ToolType through this property.
/// </summary>
public interface ITool
{
    ToolType toolType { get; }
}
