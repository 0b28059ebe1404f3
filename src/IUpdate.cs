/// <summary>
/// A plain manager ticked every frame by UpdataMgr once it calls UpdataMgr.Rigist.
/// </summary>
public interface IUpdate
{
    void Update();
}
