using UnityEngine;
using SmartLocalization;


[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/LocalizeWidget")]
public class LocalizeWidget : MonoBehaviour
{

    /// <summary>
    /// The key is taken from the label's original text (a sprite's original sprite name) on the
    /// first Localize, so the widget must be authored with the key as its text or sprite name.
    /// </summary>
    private string key;

    private string mLanguage;
    private LanguageManager loc;
    // Use this for initialization
    void Start()
    {
        loc = LanguageManager.Instance;
        loc.OnChangeLanguage += Localize;
        Localize();
    }

    /// <summary>
    /// Re-localizes a widget that was disabled while the language changed, because the event
    /// handler may have missed it.
    /// </summary>
    void OnEnable()
    {
        if (loc != null && mLanguage != loc.CurrentlyLoadedCulture.languageCode)
        {
            Localize();
        }
    }

    void Localize(LanguageManager thisLanguage = null)
    {
        UIWidget widget = GetComponent<UIWidget>();
        UILabel label = widget as UILabel;
        UISprite sprite = widget as UISprite;

        if (label != null && string.IsNullOrEmpty(key))
            key = label.text;
        else if (sprite != null && string.IsNullOrEmpty(key))
            key = sprite.spriteName;
        string text = loc.GetTextValue(key);

        if (string.IsNullOrEmpty(text))
            text = "Missing String";

        if (label != null)
        {
            UIInput input = NGUITools.FindInParents<UIInput>(label.gameObject);

            // Input fields keep their key in defaultText, so the text the user typed is left
            // untouched.
            if (input != null && input.label == label)
            {
                input.defaultText = text;
            }
            else
            {
                label.text = text;
            }
        }
        else if (sprite != null)
        {
            // For sprites the localized value is a sprite name, which lets images vary by
            // language.
            sprite.spriteName = text;
            sprite.MakePixelPerfect();
        }

        mLanguage = loc.CurrentlyLoadedCulture.languageCode;
    }
}
