using UnityEngine;

/// <summary>
/// Maps a rank name to the level index where it ends, that level excluded.
/// </summary>
[System.Serializable]
public class SerializedRankData {

    public int levelIndexUpto;
    public string rank;

}
