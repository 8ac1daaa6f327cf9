/*
 * On Awake, copies the inspector's language-to-font list into a static dictionary that all
 * instances share. A repeated language keeps the last entry's font.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class UILocalizedFont
{
	public string 	language;
	public UIFont	font;
}

public class LocalizedFontSettings : MonoBehaviour {
	public static Dictionary<string, UIFont> Fonts = new Dictionary<string, UIFont>();
    public List<UILocalizedFont> fonts;

    void Awake()
    {
		foreach (UILocalizedFont font in fonts)
        {
            Fonts[font.language] = font.font;
        }
    }

}
