// Pickaxe, Sword, Key, etc.
public enum ToolType
{
    None,
    Pickaxe,
    Sword,
    Key
}
