using UnityEngine;

/// <summary>
/// Maps a rank name to the highest level index it covers.
/// </summary>
[System.Serializable]
public class SerializedRankData {

    public int levelIndexUpto;
    public string rank;

}
