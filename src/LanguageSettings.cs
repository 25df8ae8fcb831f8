/*
 * Writes the chosen language code to the PlayerPrefs key "Language" when run from the inspector's
 * context menu.
 */
using UnityEngine;

[System.Serializable]
public class LanguageSettings : MonoBehaviour
{
    public string language = "EN";

    [ContextMenu("ForceLanguage")]
    public virtual void ForceLanguage()
    {
        UnityEngine.PlayerPrefs.SetString("Language", language);
        // Writes prefs to disk now instead of waiting for the application to quit.
        UnityEngine.PlayerPrefs.Save();
    }

    public virtual void Main()
    {
    }
}
