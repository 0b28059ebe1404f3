/// <summary>
/// Physics layer numbers. The player's objects must sit on Player for the triggers to react.
/// </summary>
public static class Layer
{
    public const int Player = 8;
}
