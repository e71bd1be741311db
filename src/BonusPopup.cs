/*
 * Fills the two lines of the bonus popup with the amounts given to SetBonusProperties before the
 * base popup starts. For ZH, RU, JA and KO it keeps the TextMesh objects and destroys the
 * bitmap-font ones; for other languages it does the reverse.
 */
using UnityEngine;

public class BonusPopup : PopupManager {
    int todayBonus;
    int tomorrowBonus;
    bool useMesh = false;
    public override void Start() {
        if(TextManager.currentLanguage == SuportedLanguages.ZH ||
            TextManager.currentLanguage == SuportedLanguages.RU ||
            TextManager.currentLanguage == SuportedLanguages.JA ||
            TextManager.currentLanguage == SuportedLanguages.KO) {
            useMesh = true;
        }
        // Example: todayBonus 50 gives the bonusReceived text, a space, 50, a space and the coins
        // text.
        string tempText = TextManager.GetText(TextIds.bonusReceived_id) + " ";
        tempText += todayBonus;
        tempText += " " + TextManager.GetText(TextIds.coins_id);
        if(useMesh) {
            Destroy(GameObject.Find("Bonus1Text"));
            TextManager.GetTextToMatchCollider(tempText, GameObject.Find("Bonus1TextNew").GetComponent<TextMesh>());
        }
        else {
            Destroy(GameObject.Find("Bonus1TextNew"));
            TextManager.GetTextToMatchCollider(tempText, GameObject.Find("Bonus1Text").GetComponent<BitmapFontLabel>(), ProjectReferences.SuportedFontsRef.bitmapFontPrefabs);
        }
        tempText = TextManager.GetText(TextIds.nextBonus_id) + " ";
        tempText += tomorrowBonus;
        tempText += " " + TextManager.GetText(TextIds.coins_id);
        if(useMesh) {
            Destroy(GameObject.Find("Bonus2Text"));
            TextManager.GetTextToMatchCollider(tempText, GameObject.Find("Bonus2TextNew").GetComponent<TextMesh>());
        }
        else {
            Destroy(GameObject.Find("Bonus2TextNew"));
            TextManager.GetTextToMatchCollider(tempText, GameObject.Find("Bonus2Text").GetComponent<BitmapFontLabel>(), ProjectReferences.SuportedFontsRef.bitmapFontPrefabs);
        }
        base.Start();
    }
    /// <summary>
    /// Must run before Start; otherwise both lines show 0, the int default.
    /// </summary>
    public void SetBonusProperties(int _todayBonus, int _tomorrowBonus) {
        todayBonus = _todayBonus;
        tomorrowBonus = _tomorrowBonus;
    }
}
