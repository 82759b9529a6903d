/*
 * Serializable per-level tuning: the section count and the 0-to-1 chances used when sections are
 * laid out.
 */
using UnityEngine;

[System.Serializable]
public class LevelSettings
{
    public LevelData[] levels;
}

[System.Serializable]
public class LevelData
{
    public int sectionsPerLevel;
    [Range(0, 1)]
    public float probabilityGapLose;
    [Range(0, 1)]
    public float probabilityYellow;
}
