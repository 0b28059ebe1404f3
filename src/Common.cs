using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the configs and managers.
/// </summary>
public static class Common
{
    /// <summary>
    /// "3,5" gives [3, 5]. Empty entries are skipped, so "" gives an empty list; a non-numeric
    /// entry throws FormatException.
    /// </summary>
    public static List<int> ParseCommaString(string str)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        foreach (var v in str.Split(new char[] { ',', '，' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add(int.Parse(v.Trim()));
        }
        return list;
    }

    /// <summary>
    /// 枪的最高升级等级: five levels per grade, so White 5, Blue 10, Violet 15, Orange 20.
    /// </summary>
    public static int GetHeightestLevelNumber(GunGradeType gradeType)
    {
        return 5 * (int)gradeType;
    }
}
