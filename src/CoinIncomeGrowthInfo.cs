using System;
using System.Collections.Generic;

/// <summary>
/// One coin income upgrade row, read by fixed column position 0 to 3, all as integers.
/// </summary>
[Serializable]
public class CoinIncomeGrowthInfo
{
    public int index;
    public int coinIncome;
    public int percent;
    public int spend;
    public static CoinIncomeGrowthInfo Parse(List<string> list)
    {
        // The row needs at least four cells, and a non-numeric cell throws FormatException.
        return new CoinIncomeGrowthInfo()
        {
            index = int.Parse(list[0]),
            coinIncome = int.Parse(list[1]),
            percent = int.Parse(list[2]),
            spend = int.Parse(list[3]),
        };
    }

}
