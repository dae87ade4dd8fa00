/*
 * Holds four lists of stage flags, one per level, in a single asset loaded from Resources and
 * cached statically.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName = "Data", menuName = "ZStory/StageLevel", order = 1)]
public class StageLevel : ScriptableObject
{
    private static StageLevel instance;

    public List<bool> Lv0 = new List<bool>();
    public List<bool> Lv1 = new List<bool>();
    public List<bool> Lv2 = new List<bool>();
    public List<bool> Lv3 = new List<bool>();

    public static StageLevel GetInstance()
    {
        if (instance == null)
            instance = Resources.Load<StageLevel>("StageLevel");

        return instance;
    }

    /// <summary>
    /// Creates a fresh in-memory instance only when none is cached; a cached instance is left as it
    /// is.
    /// </summary>
    public static void Save()
    {
        if (instance == null)
        {
            instance = CreateInstance<StageLevel>();
            Debug.Log("New StageLevel");
        }
    }

    /// <summary>
    /// Writes into Lv0 only when _lv is 0. _stage must be below Lv0's count or the list throws.
    /// </summary>
    public void Set( int _lv, int _stage, bool _state )
    {
        switch(_lv)
        {
            case 0:
                Lv0[_stage] = _state;
                break;

        }
    }
    
    
    
}
