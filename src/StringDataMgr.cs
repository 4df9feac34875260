/*
 * Looks up localized strings by key and move data by id in assets loaded once from Resources.
 */
using System;
using UnityEngine;

public enum LANGUAGE { ENGLISH, TRADITIONAL_CHINESE, SIMPLIFIED_CHINESE, JAPANESE, KOREAN }

public class StringDataMgr : ScriptableObject
{
    public static readonly StringDataMgr Instance = Resources.Load<StringDataMgr>("StringData");

    [SerializeField] private StringEntry[] strings;

    /// <summary>
    /// A plain property, so it is not saved with the asset and starts as ENGLISH, the first value.
    /// </summary>
    public LANGUAGE CurrentLanguage { get; set; }

    public string GetString(string key)
    {
        StringEntry entry = Array.Find(strings, e => e.key == key);
        // texts is indexed in LANGUAGE order, so JAPANESE reads index 3. A missing entry, too few
        // texts or an empty text makes GetString return the key itself.
        string text = entry != null && entry.texts.Length > (int)CurrentLanguage ? entry.texts[(int)CurrentLanguage] : null;
        return string.IsNullOrEmpty(text) ? key : text;
    }

    [Serializable]
    private class StringEntry
    {
        public string key;
        public string[] texts;
    }
}

public class AchievementDataMgr : ScriptableObject
{
    public static readonly AchievementDataMgr Instance = Resources.Load<AchievementDataMgr>("MoveData");

    [SerializeField] private MoveData[] moves;

    public MoveData GetMoveData(string id)
    {
        // Null when no move has that Id.
        return Array.Find(moves, move => move.Id == id);
    }
}

[Serializable]
public class MoveData
{
    public string Id;
    public string VideoName;
}
