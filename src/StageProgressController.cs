/*
 * Draws the current stage and a cap as two rows of three digit sprites, looked up by character in
 * ImageManager.wText.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageProgressController : MonoBehaviour
{
    [SerializeField]
    private List<UnityEngine.UI.Image> imageList;


    [SerializeField]
    List<UnityEngine.UI.Image> bottomNumList;

    /// <summary>
    /// Value must have at least three characters. Each character is lowercased before lookup and
    /// must exist as a key in wText.
    /// </summary>
    public void SetValue(string value)
    {
        value = value.ToLower();

        var images = Singleton<ImageManager>.Instance.wText;


        for (int i = 0; i < 3; ++i)
        {
            imageList[i].sprite = images[value[i].ToString()];
        }

        // Stage counts up to 300 show "300" as the bottom value, and 301 or more show "999".
        string bottomValue = (GameManager._enemyStatus._stageCount < 301) ? "300" : "999";

        for (int i = 0; i < 3; ++i)
        {
            bottomNumList[i].sprite = images[bottomValue[i].ToString()];
        }
    }


}
