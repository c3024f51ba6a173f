/// <summary>
/// Stickman actions: idle, interacting, or one per tool type.
/// </summary>
public enum StickmanAction
{
    Idle,
    Interacting,
    Pickaxe,
    Sword,
    Key
}
