using System;

/// <summary>
/// The worn character, gun and trail skin indexes, taken together.
/// </summary>
[Serializable]
public class SkinDataId
{
    public int playBodyID;
    public int gunID;
    public int trailingID;

    public SkinDataId(int playBodyID, int gunID, int trailingID)
    {
        this.playBodyID = playBodyID;
        this.gunID = gunID;
        this.trailingID = trailingID;
    }
}
