/*
 * Shows a string as a row of sprite images and moves it with a position tween. Play looks up each
 * character in the glyph dictionary chosen by textType, which SetType can change beforehand. When
 * the glyphs are wider than this control, Play can shift the tween path to the right.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;
using System.Collections.Generic;

public class FlyTextControl : MonoBehaviour
{
    public enum TextType
    {
        B, R, W, Y, BL
    }
    [SerializeField]
    TextType textType;
    [SerializeField]
    List<Image> imageList;
    [SerializeField]
    uTweenPosition tweenPosition;
    [SerializeField]
    RectTransform myRectTrans;
    [SerializeField]
    bool Protrude;

    public void Play(string dmgText, Vector3? from = null, Vector3? to = null, bool adjust = true)
    {
        Dictionary<string, Sprite> glyphSprites = GetTextDictionary();
        // Characters beyond imageList.Count are not shown. A character with no entry in the glyph
        // dictionary makes the indexer throw.
        for (int i = 0; i < imageList.Count && i < dmgText.Length; i++)
        {
            imageList[i].sprite = glyphSprites[dmgText[i].ToString()];
            imageList[i].gameObject.SetActive(true);
        }

        // Unless both endpoints are given, the tween keeps the from and to it already had.
        if (from != null && to != null)
        {
            Vector3 mFrom = from.Value;
            Vector3 mTo = to.Value;
            if (adjust)
            {
                float imageWidth = 0;
                foreach (Image image in imageList)
                {
                    if (image.gameObject.activeSelf)
                    {
                        // Only half of each active glyph's width is summed. For example, three
                        // 40-wide glyphs give 60; with a 50-wide control and Protrude set, both
                        // ends of the path move 10 to the right.
                        imageWidth += image.rectTransform.rect.width / 2;
                    }
                }
                float myWidth = myRectTrans.rect.width;
                if (Protrude)
                {
                    if (imageWidth > myWidth)
                    {
                        mFrom.x += imageWidth - myWidth;
                        mTo.x += imageWidth - myWidth;
                    }
                }
            }
            tweenPosition.from = mFrom;
            tweenPosition.to = mTo;
        }

        tweenPosition.enabled = true;
    }

    public void SetType(TextType type)
    {
        textType = type;
    }

    Dictionary<string, Sprite> GetTextDictionary()
    {
        ImageManager imageManager = ImageManager.Instance;

        switch (textType)
        {
            case TextType.B:
                return imageManager.bText;

            case TextType.R:
                return imageManager.rText;

            case TextType.W:
                return imageManager.wText;

            case TextType.Y:
                return imageManager.yText;

            case TextType.BL:
                return imageManager.blText;
        }
        // An unlisted enum value yields null here, and Play's lookup then fails.
        return null;
    }
}
