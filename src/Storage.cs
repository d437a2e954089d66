/*
 * Persists one value of T as JSON in PlayerPrefs, under the key given at construction. Load
 * replaces the held value from storage, SetData replaces it in memory, and Save writes whatever is
 * currently held.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 本地存储数据的基类，使用Json来进行序列化
/// </summary>
/// <typeparam name="T"></typeparam>
public class Storage<T>
{
    private readonly string mName;
    private T mData;

    public Storage(string name)
    {
        this.mName = name;
    }

    public T Load()
    {
        string jsonStr = PlayerPrefs.GetString(this.mName);
        // A missing key reads as an empty string, which is swapped for "{}" so Load maps from an
        // empty JSON object.
        JsonReader jsr = new JsonReader(string.IsNullOrEmpty(jsonStr) ? "{}" : jsonStr);
        this.mData = JsonMapper.ToObject<T>(jsr);
        return this.mData;
    }

    public void SetData(T data)
    {
        this.mData = data;
    }

    public void Save()
    {
        string jsonStr = mData != null ? JsonMapper.ToJson(this.mData) : "{}";
        PlayerPrefs.SetString(this.mName, jsonStr ?? "{}");
        PlayerPrefs.Save();
    }
}
