/// <summary>
/// Kinds of drawing; SaveData keeps one selected name for each kind.
/// </summary>
public enum DrawingType
{
    Stickman,
    Rain
}
