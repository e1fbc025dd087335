/*
 * Shows a message canvas with the given text and hides it again on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public Text mPopupText;
    public GameObject mPopupCanvas;

    void Start()
    {

    }

    public void closePopup()
    {
        mPopupCanvas.SetActive(false);
    }
    public void showPopupCanvas(string text)
    {
        mPopupText.text = text;
        mPopupCanvas.SetActive(true);
    }

}
