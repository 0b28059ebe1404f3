/// <summary>
/// Ad kinds. The member name is what the Android side receives, so keep the names as they are.
/// </summary>
public enum AdType
{
    VIDEO,
}
