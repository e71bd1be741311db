/*
 * Maps the device's system language to a SuportedLanguages value through a chain of checks, each
 * returning on its first match.
 */
using UnityEngine;

// if language not found return English

public class LanguageDetection : MonoBehaviour
{
    public static SuportedLanguages GetDeviceLanguage()
    {
        // English has no return here and reaches the final EN return.
        if (Application.systemLanguage == SystemLanguage.English)
            {
        }
        
        // Application.systemLanguage is read again in each test, so the checks run in order until
        // one returns.
        if (Application.systemLanguage == SystemLanguage.French) 
        { 
            return SuportedLanguages.FR;        
        }
        
        if (Application.systemLanguage == SystemLanguage.Spanish)
        { 
            return SuportedLanguages.ES;
        }

        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            return SuportedLanguages.ZH;
        }

        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return SuportedLanguages.JA;
        }

        if (Application.systemLanguage == SystemLanguage.German)
        {
            return SuportedLanguages.DE;
        }

        if (Application.systemLanguage == SystemLanguage.Italian)
        {
            return SuportedLanguages.IT;
        }

        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return SuportedLanguages.RU;
        }

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            return SuportedLanguages.KO;
        }

        // Swedish, Thai, Polish and Portuguese match but return nothing inside, so they also end
        // at EN.
        if (Application.systemLanguage == SystemLanguage.Swedish)
        {
        }

        if (Application.systemLanguage == SystemLanguage.Thai)
        {
        }

        if (Application.systemLanguage == SystemLanguage.Polish)
        {
        }

        if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
        }

        // Any language not checked above, for example Arabic, also ends here.
        return SuportedLanguages.EN;
    }
}
