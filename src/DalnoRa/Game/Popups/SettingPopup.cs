/*
 * Settings popup: on Start it sets the sound and music sliders from PlayerPrefs and shows the
 * WeChat user name and avatar. It uses the cached sprite if present; otherwise it downloads the
 * avatar from its URL and caches the result. Slider changes apply to SoundManager immediately, and
 * the toggle methods flip a slider between 0 and 1. Save writes the avatar and notification
 * choices, reapplies sound and music, and refreshes the HomeScene buttons when opened from there.
 */
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// A simple class that controls the setting popup.
    /// </summary>
    public class SettingPopup : Popup
    {

        [SerializeField] private Slider soundSlider;
        [SerializeField] private Slider musicSlider;
        public Image imgHead;
        public Text txtName;
        private int currentAvatar;
        private int currentSound;
        private int currentMusic;
        private int currentNotifications;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            soundSlider.value = PlayerPrefs.GetInt("sound_enabled");
            musicSlider.value = PlayerPrefs.GetInt("music_enabled");
            txtName.text = WeChatContral.Instance.UserName.Value.ToString();
            // The cached sprite wins over the URL; when both are null the image keeps its current
            // sprite.
            if (WeChatContral.Instance.UserUrl_sprite.Value != null)
            {
                imgHead.sprite = WeChatContral.Instance.UserUrl_sprite.Value;
                return;
            }
            if (WeChatContral.Instance.UserUrl.Value != null)
            {
                StartCoroutine(GetHead());
                return;
            }
        }
        private IEnumerator GetHead()
        {
            var webRequest = new UnityWebRequest(WeChatContral.Instance.UserUrl.Value);
            // Passing true makes the downloaded texture readable.
            var downloadTexture = new DownloadHandlerTexture(true);
            webRequest.downloadHandler = downloadTexture;

            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.Log(webRequest.error);
            }
            else
            {
                Debug.Log("加载头像成功");
                var texture = downloadTexture.texture;
                // The sprite covers the whole texture with its pivot at the bottom-left corner;
                // storing it in UserUrl_sprite lets a later Start skip the download.
                var mSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                WeChatContral.Instance.UserUrl_sprite.Value = mSprite;
                imgHead.sprite = mSprite;
            }
            // Disposed on both the error and success paths.
            webRequest.Dispose();
        }

        public void OnCloseButtonPressed()
        {
            Close();
        }

        public void OnSaveButtonPressed()
        {
            // currentAvatar is 0 for the girl avatar and 1 for the boy, set by the selection
            // handlers below.
            PlayerPrefs.SetInt("avatar_selected", currentAvatar);
            PlayerPrefs.SetInt("notifications_enabled", currentNotifications);

            SoundManager.instance.SetSoundEnabled(currentSound == 1);
            SoundManager.instance.SetMusicEnabled(currentMusic == 1);

            HomeScene homeScene = parentScene as HomeScene;
            if (homeScene != null)
            {
                homeScene.UpdateButtons();
            }

            Close();
        }

        public void ChangeVS()
        {
            // Any value other than exactly 1 becomes 1.
            if (soundSlider.value == 1)
            {
                soundSlider.value = 0;
            }
            else
            {
                soundSlider.value = 1;
            }
        }
        public void ChangeVM()
        {
            if (musicSlider.value == 1)
            {
                musicSlider.value = 0;
            }
            else
            {
                musicSlider.value = 1;
            }
        }

        public void OnHelpButtonPressed()
        {
            parentScene.OpenPopup<AlertPopup>("Popups/AlertPopup", (popup) =>
            {
                popup.SetTitle("Help");
                popup.SetText("Do you need help?");
            });
        }

        public void OnInfoButtonPressed()
        {
            parentScene.OpenPopup<AlertPopup>("Popups/AlertPopup", (popup) =>
            {
                popup.SetTitle("About");
                popup.SetText("Created by dalnora.\n Copyright (C) 2017.");
            });
        }

        public void OnGirlAvatarSelected()
        {
            currentAvatar = 0;
        }

        public void OnBoyAvatarSelected()
        {
            currentAvatar = 1;
        }

        public void OnSoundSliderValueChanged()
        {
            // The cast truncates, so sound is enabled only when the slider sits at 1; for example
            // 0.7 becomes 0.
            currentSound = (int)soundSlider.value;
            SoundManager.instance.SetSoundEnabled(currentSound == 1);
        }

        public void OnMusicSliderValueChanged()
        {
            currentMusic = (int)musicSlider.value;
            SoundManager.instance.SetMusicEnabled(currentMusic == 1);
        }
    }
}
