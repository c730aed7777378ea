/*
 * Each call advances the current language from 1 to numberOfLanguages, wrapping back to 1, then
 * shows its short code and raises the matching event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class LanguageController : MonoBehaviour
{
    public TextMeshProUGUI currentLanguageText;
    public int numberOfLanguages = 2;
    /// <summary>
    /// Starts at 1, so the first call moves to 2.
    /// </summary>
    private int currentLanguage = 1;

    public UnityEvent LanguageEnglish;
    public UnityEvent LanguageChinese;
    public void ChangeLanguage()
    {
        currentLanguage += 1;

        if(currentLanguage> numberOfLanguages)
        {
            currentLanguage = 1;
        }

        // Values above 2 match no case, so nothing is shown or raised for them.
        switch (currentLanguage)
        {
            case 1:
                currentLanguageText.text = "ENG";
                LanguageEnglish.Invoke();
                break;
            case 2:
                currentLanguageText.text = "CHN";
                LanguageChinese.Invoke();
                break;
        }
    }
}
