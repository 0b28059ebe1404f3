/// <summary>
/// Shared enumerations and one serializable data struct used as a common vocabulary. Several enums
/// set explicit, non-contiguous values such as 1, 5, 10 and 50. Code that stores these values or
/// casts them to or from int depends on those exact numbers, not on the order of declaration.
/// </summary>
public enum AwardType
{
    Gold = 1,
    Power = 5,
    Trailing=10,
    Gun=50,
    PlayMode=100,
}

public enum BgMusicType
{
    main,
    play,
}

public enum BuffType
{
    FireHurt = 1,
    FireBall = 2,
    ShockWave = 3,
    ThreeBullet = 4,
}

public enum CameraShowType
{
    Main = 1,
    Map = 2,
}


public enum CurrencyType
{
    Key,
    Gold,
}

public enum DayType
{
    /// <summary>
    /// Members after One count up implicitly, so Seven equals 7 and each value matches its day
    /// number.
    /// </summary>
    One = 1,
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
}

public enum EnemyType
{
    monster,
    obstacle,
}

public enum GuideStep
{
    Normal = 0,
    One_GoGunPanel,
    Two_LevelUp,
    Three_Map,
}

public enum GunGradeType
{
   /// <summary>
   /// Grades count up from 1: Blue is 2, Violet is 3 and Orange is 4.
   /// </summary>
   White=1,
   Blue,
   Violet,
   Orange,
}

/// <summary>
/// This attribute marks the struct as serializable, which covers its public fields.
/// </summary>
[System.Serializable]
public struct GunInfoStruct
{
    public int maxLevel;
    public int curLevel;
    public bool isFullLevel;
    public int shootSpeed;
    public int levelPay;
    public int heighestHurt;
    public int curHurt;
    public float instanceShoot;
    public int payNumber;
    public int passLevel;
}

public enum InputMove
{
    none,
    Up,
    Down,
    Left,
    Right,
    SlowDownShow,
    ShootShow,
}

public enum MapType
{
    Map_1 = 1,
}

public enum MonsterBodyType
{
    Normal = 1,
    GoldEgg = 5,
}

public enum MonsterType
{
    idle,
    move,
    shoot,
}

public enum ObstacleType
{
    tall,
    up,
    down,
}

public enum PropType
{
    accelerate,
    springUp,
}

public enum PropertiesType
{
    Damage,
    ShootSpeed,
    CoinMultiplier,
}

public enum RoadType
{
    normal = 1,
    Bonus = 5,
    Boss = 10,
    Guide = 200,
}

public enum SoundType
{
    /// <summary>
    /// Later members count up from 1, so ShootGold is 20; inserting a member shifts every value
    /// after it.
    /// </summary>
    SliderUp =1,
    SliderDown,
    SliderLeft,
    SliderRight,
    BigJumpStart,
    BigJumpEnd,
    Die,
    BossWarning,
    Result_Victory,
    Button,
    Shoot,
    Result_Failure,
    BossEnter,
    BossDie,
    BossAttack,
    BossExit,
    GoldEffect,
    OpenBox,
    AddSpeed,
    ShootGold,
}

public enum TaskType
{
    Normal =1,
    Pass_Level,
}

public enum UIDlgId
{
    /// <summary>
    /// ResultDlg starts the numbering at 1, so UnLockGunDlg is 14.
    /// </summary>
    None = 0,
    ResultDlg = 1,
    SkinDlag,
    ExitGame,
    BoxDlg,
    GuideDlg,
    BossAwardDlg,
    SettingDlg,
    SignInDlg,
    TaskDlg,
    PowNumDlg,
    GiftDlg,
    GunTrialDlg,
    VictoryVedioDlg,
    UnLockGunDlg,
}

public enum UITipId
{
    None =0,
    ForceGuideTip =1,
    MapLevelTip,
}

public enum UIWindowID
{
    None =0,
    Main=1,
    Result =2,
    Playing =3,
}
