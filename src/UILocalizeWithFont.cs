/*
 * Applies a localized string to a label, also swapping its font to the one registered for the
 * current language, or to a sprite name on the same widget. Localize runs on Start, on re-enable
 * after Start, and on OnLocalize messages when the language differs. It records the key and
 * language it applied.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Interaction/Localize")]
public class UILocalizeWithFont : MonoBehaviour
{
    
    /// <summary>
    /// Localization key.
    /// </summary>
    public string key;
    
    /// <summary>
    /// Internal key set to that of localization. Used to isolate changes applied onEnable.
    /// </summary>
    private string currentKey;

    string mLanguage;
    bool mStarted = false;
	
	
    void OnLocalize(Localization loc)
    {
        if (mLanguage != loc.currentLanguage) Localize();
    }

    void OnEnable() { if (mStarted && Localization.instance != null) Localize(); }

    void Start()
    {
        mStarted = true;
        if (Localization.instance != null) Localize();
    }
	
	
	public void Localize ()
	{
		// Comparing currentKey lets callers change key at runtime, as Mission does every frame,
		// and get a refresh; otherwise only language changes would update the widget.
		if (currentKey == key && (Localization.instance == null || mLanguage == Localization.instance.currentLanguage))
        {
            return;
        }
		
        Localization loc = Localization.instance;
		 
        UIWidget w = GetComponent<UIWidget>();
        UILabel lbl = w as UILabel;
        UISprite sp = w as UISprite;

		string val = null;


        // Try to localize the key
        if (string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && lbl != null)
        {
            key = lbl.text;
        }

        if (string.IsNullOrEmpty(key))
        {
            key = w.name;
        }
		val = loc.Get(key);
		

        if (lbl != null)
        {
			
			lbl.font = LocalizedFontSettings.Fonts[Localization.instance.currentLanguage];
			
			
			lbl.text = val;
        }
        else if (sp != null)
        {
            sp.spriteName = val;
            sp.MakePixelPerfect();
        }

        mLanguage = loc.currentLanguage;
        currentKey = key;
		
		
    }
}
