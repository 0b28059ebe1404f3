/// <summary>
/// One character skin entry in a skin list, filled in the inspector.
/// </summary>
public class PlayerModeItem : SkinBaseItem
{
}
