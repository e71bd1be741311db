/*
 * Stores and reads game values in Unity PlayerPrefs. Keys are the names of SavedItems members, or
 * raw strings in two Save overloads. Each Save overload writes one string, int, bool, float or
 * float array, then calls PlayerPrefs.Save; bool and array values go through PlayerPrefsX. Each
 * Load returns the stored value through its out parameter, or, if the key is absent, writes the
 * given default under that key and returns it, so the next Load finds the key.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Keys come from each member's ToString, which is its name. Renaming a member makes values
    /// saved under the old name unreachable, while reordering members changes nothing stored.
    /// </summary>
    public enum SavedItems
    {
        Acceleration,
        MaxLife,
        MaxTime,
        Coins,
        TotalScore,
        FBUserName,
        FBUserScore,
        FBFriend0Name,
        FBFriend0Score,
        FBFriend1Name,
        FBFriend1Score,
        FBFriend2Name,
        FBFriend2Score,
        PageIsLiked,
        MusicVolume,
        FxVolume,
        CurrentTime,
        showTutorial,
        ShareFbTitle,
        ShareTwitterTitle,
        ShareFb,
        LikePage,
        InviteFriends,
        FollowUser,
        WatchVideo,
        CurrentLanguage,
        LanguageChanged,
        FirstRun,
        UserLoggedIn,
        ShareTime,
        InviteTime,
        FirstUpgrade,
        FirstLogIn
    };

    public static void ClearSave()
    {
        // Removes every PlayerPrefs key, including those written through the raw string overloads.
        PlayerPrefs.DeleteAll();
    }

    public static void CloudSave()
    {
    }

    public static void Save(SaveManager.SavedItems itemToSave, string value)
    {
        PlayerPrefs.SetString(itemToSave.ToString(), value);
        // Flushes PlayerPrefs straight away on every single save.
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    /// <summary>
    /// Takes a raw key, so Save("Coins", ...) writes the same key as SavedItems.Coins.
    /// </summary>
    public static void Save(string itemToSave, string value)
    {
        PlayerPrefs.SetString(itemToSave, value);
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    public static void Save(string itemToSave,int value)
    {
        PlayerPrefs.SetInt(itemToSave, value);
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    public static void Load(SaveManager.SavedItems itemToLoad, out string returnValue, string defaultValue)
    {
        // HasKey tests only that the key exists, not which type was stored under it.
        if (!PlayerPrefs.HasKey(itemToLoad.ToString()))
        {
            
            Debug.Log("Error: " + itemToLoad.ToString() + " does not exist-> set default value: " + defaultValue);
            // The default is written but not flushed here; it reaches storage on the next
            // PlayerPrefs.Save from any overload.
            PlayerPrefs.SetString(itemToLoad.ToString(), defaultValue);
            returnValue = defaultValue;
        }
        else
        {
            returnValue = PlayerPrefs.GetString(itemToLoad.ToString());
        }
    }

    public static void Save(SaveManager.SavedItems itemToSave, bool value)
    {
        PlayerPrefsX.SetBool(itemToSave.ToString(), value);
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    public static void Load(SaveManager.SavedItems itemToLoad, out bool returnValue, bool defaultValue)
    {
        // Presence is tested in PlayerPrefs under the same name that PlayerPrefsX is given.
        if (!PlayerPrefs.HasKey(itemToLoad.ToString()))
        {
            Debug.Log("Error: " + itemToLoad.ToString() + " does not exist-> set default value: " + defaultValue);
            PlayerPrefsX.SetBool(itemToLoad.ToString(), defaultValue);
            returnValue = defaultValue;
        }
        else
        {
            returnValue = PlayerPrefsX.GetBool(itemToLoad.ToString());
        }
    }

    public static void Save(SaveManager.SavedItems itemToSave,int value)
    {
        PlayerPrefs.SetInt(itemToSave.ToString(), value);
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    /// <summary>
    /// With no default given, a missing key becomes 0: on a first run, Load(SavedItems.Coins, out
    /// c) stores 0, saves and sets c to 0.
    /// </summary>
    public static void Load(SaveManager.SavedItems itemToLoad,out int returnValue,int defaultValue = 0)
    {
        if (!PlayerPrefs.HasKey(itemToLoad.ToString()))
        {
            Debug.Log("Error: " + itemToLoad.ToString() + " does not exist-> set default value: "+defaultValue);
            PlayerPrefs.SetInt(itemToLoad.ToString(), defaultValue);
            PlayerPrefs.Save();
            returnValue = defaultValue;
        }
        else
        {
            returnValue = PlayerPrefs.GetInt(itemToLoad.ToString());
        }
    }

    public static void Save(SaveManager.SavedItems itemToSave, float value)
    {
        PlayerPrefs.SetFloat(itemToSave.ToString(), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An omitted default is 2F, not 0, so a missing float key loads as 2.
    /// </summary>
    public static void Load(SaveManager.SavedItems itemToLoad, out float returnValue,float defaultValue = 2F)
    {
        if (!PlayerPrefs.HasKey(itemToLoad.ToString()))
        {
            Debug.Log("Error: " + itemToLoad.ToString() + " does not exist-> set default value: " + defaultValue);
            PlayerPrefs.SetFloat(itemToLoad.ToString(), defaultValue);
            PlayerPrefs.Save();
            returnValue = defaultValue;
        }
        else
        {
            returnValue = PlayerPrefs.GetFloat(itemToLoad.ToString());
        }
    }

    public static void Save(SaveManager.SavedItems itemToSave,float[] value)
    {
        PlayerPrefsX.SetFloatArray(itemToSave.ToString(), value);
        PlayerPrefs.Save();
        Debug.Log(itemToSave + " value saved " + value);
    }

    /// <summary>
    /// Loads an array of floats.
    /// </summary>
    public static void Load(SaveManager.SavedItems itemToLoad, out float[] returnValue,int length=1)
    {
        // For a missing key, a zero-filled array of the requested length is written and flushed;
        // for example, length 3 stores {0, 0, 0}.
        if (!PlayerPrefs.HasKey(itemToLoad.ToString()))
        {
            Debug.Log("Error: " + itemToLoad.ToString() + " does not exist-> set default value");
            float[] defaultValue = new float[length];
            PlayerPrefsX.SetFloatArray(itemToLoad.ToString(), defaultValue);
            PlayerPrefs.Save();
        }
        // The result is always read back through PlayerPrefsX, including just after the default
        // was written.
        returnValue = PlayerPrefsX.GetFloatArray(itemToLoad.ToString());
    }
}
