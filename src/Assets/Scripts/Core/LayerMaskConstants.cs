/// <summary>
/// Masks have one bit per layer: Terrain is 1 &lt;&lt; 8, which is 256.
/// </summary>
public static class LayerMaskConstants
{
    public const int Terrain = 1 << LayerConstants.Terrain;
}
