using UnityEngine;

/// <summary>
/// Background colour of the main camera: one colour per rank, the last for every rank past the list.
/// </summary>
public class BackgroundColorManager : MonoBehaviour
{
    public Color[] mRankColors = { new Color(0.2f, 0.4f, 0.8f), new Color(0.2f, 0.6f, 0.3f), new Color(0.6f, 0.2f, 0.5f) };

    public void changeColor(int rankIndex)
    {
        Camera.main.backgroundColor = mRankColors[Mathf.Min(rankIndex, mRankColors.Length - 1)];
    }
    public void setCurrentColorToBlack()
    {
        Camera.main.backgroundColor = Color.black;
    }
}
