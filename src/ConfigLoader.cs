/*
 * Reads a text resource through Unity's Resources API, maps its JSON with LitJson into a list of T
 * that the loader keeps, and hands that list out through GetDatas.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ConfigLoader<T>
{
    private List<T>         mDatas;
    //-----------------------------
    public void LoadFromJsonFile(string fileName)
    {
        object obj = Resources.Load(fileName);
        JsonReader jalDatas = new JsonReader(obj.ToString());
        ParseFromJsonData(jalDatas);
        // ToObject has already read the whole text by this point, so the asset can be unloaded.
        Resources.UnloadAsset(obj as Object);
    }
    //-----------------------------
    public void ParseFromJsonData(JsonReader reader)
    {
        mDatas = JsonMapper.ToObject<List<T>>(reader);
    }
    //-----------------------------
    public List<T> GetDatas()
    {
        // This is null until LoadFromJsonFile or ParseFromJsonData has run.
        return mDatas;
    }
    //-----------------------------
}
