/// <summary>
/// Kind of each liquid area; only Ink sets the stickman's in-ink flag.
/// </summary>
public enum LiquidType
{
    Water,
    Ink
}
