/*
 * Base record for configuration rows, keyed by a string id, with overridable after-load and
 * validity hooks and a static helper that indexes a list of rows by that id.
 */
using System.Collections.Generic;
using System.Collections;

public class CfgDataBase
{
    public string    id;
    //---------------------------------
    protected virtual void AfterLoad()
    {
    }
    //---------------------------------
    protected virtual bool CheckValid()
    {
        return true;
    }
    //---------------------------------
    public static Hashtable FormatToHash(List<CfgDataBase> list)
    {
        // A null list gives null, while an empty list gives an empty table.
        if (null == list)
        {
            return null;
        }
        Hashtable hash = new Hashtable();
        int len = list.Count;
        for (int i = 0; i < len; ++i)
        {
            CfgDataBase item = list[i];
            // Hashtable.Add throws on a second row with the same id and on a null id.
            hash.Add(item.id, item);
        }
        return hash;
    }
}
