using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the table configs. reset fills the rows from the table's cells, generalList builds any
/// derived lists and initDict the lookup by index.
/// </summary>
public abstract class AbstractConfig : ScriptableObject
{
    public abstract void reset(List<List<string>> data);

    public abstract void generalList();

    public abstract void initDict();
}
