/*
 * Shows a dialog that promotes another game. Show sets the button label and picture from the data
 * dictionary, then plays a sound and a show animation. DownloadGame closes the dialog and opens
 * the store through CrossPromo. Instance stays null until Init has run.
 */
using CyveTix.Game.UI;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CyveTix.Game.CrossPromotion
{
    public class CrossPromoPanel : UISimpleDialog
    {
        public static CrossPromoPanel Instance { get;private set; }

        public TextMeshProUGUI textButton;

        public  Sprite[] sprites;
        public Image image;
        public override void Init()
        {
            base.Init();
            Instance = this;
        }
        public void FullVisible()
        {

        }
        public override void Show(Dictionary<string, object> data, UnityEngine.Events.UnityAction action)
        {
            base.Show(data, action);
            // Without a "text" key the label falls back to "play now".
            if (data.ContainsKey("text"))
            {
                textButton.text = data["text"] as string;
            }
            else
            {
                textButton.text = "play now";
            }
            if (data.ContainsKey("image"))
            {
                // The value is parsed from its string form, so a non-numeric value throws. An
                // index outside the sprites array keeps the current sprite; for example, "3" with
                // three sprites changes nothing.
                int imgIndex = System.Int32.Parse(data["image"].ToString());
                if (imgIndex >= 0 && imgIndex < sprites.Length)
                {
                    image.sprite = sprites[imgIndex];
                }
            }
            SoundPlayer.PlaySound("dialog", 1f);
            this.ShowAnimation("ShowPausePanel");
        }

        public override void Close()
        {
            SoundPlayer.PlaySound("button", 1f);
            this.HideAnimation("HidePausePanel");
        }

        public void DownloadGame()
        {
            Close();
            CyveTix.Game.CrossPromotion.CrossPromo.OpenAdStore();

        }

    }
}
