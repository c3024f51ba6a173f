/// <summary>
/// What caused damage; ShowDeathMenu shows its name as the cause.
/// </summary>
public enum DamageSource
{
    Generic,
    Ink
}
