using System;
using System.Collections.Generic;
using DalnoRa.Game.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace DalnoRa.Core
{
    /// <summary>
    /// Base class of the scene controllers: opens and closes the popups on the scene's canvas and
    /// shows the toast.
    /// </summary>
    public class BaseScene : MonoBehaviour
    {
        public Canvas canvas;
        /// <summary>
        /// The toast; TxtPopup hides it 1.5 s after each enable. Its Text is on it or a child.
        /// </summary>
        public TxtPopup toast;

        /// <summary>
        /// The open popups, oldest first.
        /// </summary>
        [HideInInspector]
        public List<Popup> currentPopups = new List<Popup>();

        /// <summary>
        /// Loads the popup prefab at path under the canvas and lists it. The clone's Awake has run
        /// when onOpened is called; its Start runs on the next frame, after onOpened.
        /// </summary>
        /// <param name="darkenBackground">Kept for the callers; nothing is drawn behind the popup.</param>
        public void OpenPopup<T>(string path, Action<T> onOpened = null, bool darkenBackground = true) where T : Popup
        {
            T popup = CreatePopup<T>(path);
            if (popup == null)
                return;
            currentPopups.Add(popup);
            onOpened?.Invoke(popup);
        }

        /// <summary>
        /// Opens a guide panel like a popup, but it is not listed among the popups, so it does not
        /// block the scene's input.
        /// </summary>
        public void OpenGuide<T>(string path, Action<T> onOpened) where T : Popup
        {
            T guide = CreatePopup<T>(path);
            if (guide != null)
                onOpened?.Invoke(guide);
        }

        /// <summary>
        /// Closes the newest popup, if any.
        /// </summary>
        public void CloseCurrentPopup()
        {
            if (currentPopups.Count > 0)
                currentPopups[currentPopups.Count - 1].Close();
        }

        /// <summary>
        /// Shows a short message in the toast; a new message restarts its 1.5 s.
        /// </summary>
        public void ShowText(string text)
        {
            Debug.Log("Toast: " + text);
            if (toast == null)
                return;
            toast.GetComponentInChildren<Text>(true).text = text;
            toast.transform.SetAsLastSibling();
            // 先关再开，重新计时
            toast.gameObject.SetActive(false);
            toast.gameObject.SetActive(true);
        }

        /// <summary>
        /// 返回键：没有弹窗时打开退出确认框
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && currentPopups.Count == 0)
                OpenPopup<ExitPopup>("Popups/ExitPopup");
        }

        private T CreatePopup<T>(string path) where T : Popup
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("Popup not found: " + path);
                return null;
            }
            GameObject obj = Instantiate(prefab, canvas.transform, false);
            T popup = obj.GetComponent<T>();
            popup.parentScene = this;
            return popup;
        }
    }
}
