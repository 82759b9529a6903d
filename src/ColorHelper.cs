/*
 * Holds the game's color palettes and platform materials behind a static Instance set by the first
 * Awake. Id lookups index the arrays directly, level-based lookups wrap the level number with
 * modulo, and ChangePlatformsColors recolors the shared lose and safe materials that
 * Platform.SetValue assigns.
 */
using System;
using UnityEngine;

public class ColorHelper : MonoBehaviour
{
    private static ColorHelper _instance;
    public Color[] colors;

    public Color[] backgroundColors;
    public Color[] enemyColors;

    public Material material0;
    public Material material1;
    public Material material2;

    public Color[] okColors;
    public Color[] loseColors;

    public static ColorHelper Instance
    {
        get{ return _instance; }
    }

    private void Awake()
    {
        // Later copies leave the first instance in place.
        if (_instance == null)
            _instance = this;
    }

    public Color GetColorById(int _color)
    {
        // -1 and -2 are reserved ids for fixed colors; any other id must be a valid index into
        // colors.
        if (_color == -1)
        {
            Color _white;
            ColorUtility.TryParseHtmlString("#fff", out _white);
            return _white;

        }else if(_color == -2)
        {
            return HTMLToColor("#C34050");
        }
        else
        {
            return colors[_color];
        }


    }

    public Color GetBackgroundColorById(int _color)
    {
        return backgroundColors[_color];
    }

    public Color GetBackgroundColor()
    {
        // Level 7 with five background colors picks index 2.
        return backgroundColors[GameData.Instance.level % backgroundColors.Length];
    }

    public void ChangePlatformsColors()
    {
        material0.color = loseColors[GameData.Instance.level % backgroundColors.Length];
        material1.color = okColors[GameData.Instance.level % backgroundColors.Length];
    }

    public Color GetEnemyColorById(int _color)
    {
        return enemyColors[_color];
    }


    public Color HTMLToColor(string html)
    {
        Color _returnColor;
        ColorUtility.TryParseHtmlString(html, out _returnColor);
        return _returnColor;
    }

    /// <summary>
    /// Shuffles in place by swapping each slot with a random slot at or after it, and returns the
    /// same array.
    /// </summary>
    public int[] reshuffle(int[] values)
    {
        for (int t = 0; t < values.Length; t++)
        {
            int tmp = values[t];
            int r = UnityEngine.Random.Range(t, values.Length);
            values[t] = values[r];
            values[r] = tmp;
        }

        return values;

    }
}
