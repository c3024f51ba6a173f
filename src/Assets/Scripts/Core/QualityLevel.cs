/// <summary>
/// Liquid shader quality; its name completes the path Liquids.SetGraphicsQuality loads.
/// </summary>
public enum QualityLevel
{
    Simple,
    Normal,
    Beautiful
}
