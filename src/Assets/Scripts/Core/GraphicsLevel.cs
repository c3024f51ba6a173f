/// <summary>
/// Graphics setting kept in SaveData: Automatic or one of three levels.
/// </summary>
public enum GraphicsLevel
{
    Automatic,
    Low,
    Med,
    High
}
