/// <summary>
/// Values handed to a tip by UIMgr.ShowTip, e.g. the guide step of the forced guide tip.
/// </summary>
public class Params
{
    public readonly object[] values;

    private Params(object[] values)
    {
        this.values = values;
    }

    public static class Factory
    {
        public static Params Create(params object[] values)
        {
            return new Params(values);
        }
    }
}
