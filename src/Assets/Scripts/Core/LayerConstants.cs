/// <summary>
/// Unity layer indices, from 0 to 31; LayerMaskConstants makes masks from them.
/// </summary>
public static class LayerConstants
{
    public const int Terrain = 8;
    public const int NoStickmanCollision = 9;
}
