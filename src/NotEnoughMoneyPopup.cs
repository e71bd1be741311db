/*
 * A popup derived from PopupManager that reacts to one button of its own: "ShopButton_Popup"
 * force-closes it with the "LoadShop" argument, and all other clicks go only to the base class. It
 * can also build a confirmation message, hide itself, and ask the game manager to open a
 * "GenericPopup" that shows that message together with an optional sprite.
 */
using UnityEngine;

public class NotEnoughMoneyPopup : PopupManager
{
    Sprite[] Sprites;
    GameObject likeButton;
    GameObject shareButton;
    GameObject inviteButton;
    GameObject followButton;
    GameObject videoButton;

    int likeReward = 100;
    int shareReward = 50;
    int inviteReward = 100;
    int followReward = 100;
    int videoReward = 150;

    bool pageIsLiked;
    bool buttonPressed;

    public override void Start()
    {
        base.Start();


    }

    /// <summary>
    /// Walks every sprite in Sprites and assigns each one whose name equals spriteName, so with
    /// duplicate names the last match stays on the renderer. With no match the renderer keeps its
    /// current sprite.
    /// </summary>
    void UpdateSprite(string spriteName, SpriteRenderer spriteRenderer)
    {
        foreach (Sprite sprite in Sprites)
        {
            if (sprite.name == spriteName)
            {
                spriteRenderer.sprite = sprite;
            }
        }

    }

    public override void PerformClickActionsPopupManager(string buttonName)
    {
        base.PerformClickActionsPopupManager(buttonName);

        if (buttonName == "ShopButton_Popup")
        {
            ForceClosePopup("LoadShop");
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }


    /// <summary>
    /// The text key is the sprite's name plus "_id" when a sprite is given, and messageId
    /// otherwise. A nonzero reward appends a new line, the amount and the localised coins word,
    /// e.g. reward 150 gives "&lt;text&gt;\n150 &lt;coins&gt;". A reward of 0 adds nothing.
    /// </summary>
    void ShowConfirmationPopup(TextIds messageId, int reward = 0, Sprite sprite = null)
    {
        string texte = string.Empty;
        if (reward != 0)
        {
            if (sprite != null)
            {
                texte = TextManager.GetText(sprite.name + "_id") + "\n" + reward.ToString() + " " + TextManager.GetText(TextIds.coins_id);
            }


            else
                texte = TextManager.GetText(messageId) + "\n" + reward.ToString() + " " + TextManager.GetText(TextIds.coins_id);
        }
        else
        {
            if (sprite != null)
            {
                texte = TextManager.GetText(sprite.name + "_id");
            }
            else
                texte = TextManager.GetText(messageId);
        }




        // This popup is hidden before the generic popup is requested, and its own object name is
        // passed along with the text and sprite.
        HidePopup();

        ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", gameObject.name, texte,  sprite);
    }
}
