/*
 * Shows a cash red-packet popup whose open button pays videoReward plus reward into
 * MyGameInfo.instance.GameRmb, either at once or after a rewarded ad, depending on the ad id given
 * to OnOpen. OnOpen must be called first: it stores the ad id, amounts and callbacks, picks the
 * layout and hides both close buttons, which reappear after two seconds except on the first-time
 * packet. MyGameInfo.isOpenRed is set in Start and cleared in OnClose. Closing with the level-up
 * ad id plays a shrink-and-fly tween toward the game UI before Close runs; other ids close at
 * once.
 */
using DG.Tweening;
using DalnoRa.Core;
using DalnoRa.Game.Scenes;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace DalnoRa.Game.Popups
{
    /// <summary>
    /// A popup that shows a cash red packet with open and close buttons.
    /// </summary>
    public class OpenRedPopup3 : Popup
    {
        /// <summary>
        /// Two open/close button pairs exist, one per layout (defult and big), and Start wires each
        /// pair to the same handlers.
        /// </summary>
        [SerializeField] private Button btnOpen;
        [SerializeField] private Button btnOpen2;
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnClose2;
        public GameObject defult;
        public GameObject big;
        public Image imgtype;
        public Text txtType;
        public Text txtNeed;
        /// <summary>
        /// Set only on the fly-to-icon close path and read by CloseAnyse.
        /// </summary>
        private GameObject target;
        protected override void Start()
        {
            base.Start();
            btnOpen.onClick.AddListener(OnOpenPrss);
            btnClose.onClick.AddListener(OnClose);
            btnOpen2.onClick.AddListener(OnOpenPrss);
            btnClose2.onClick.AddListener(OnClose);
            MyGameInfo.isOpenRed = true;
        }

        private void OnClose()
        {
            MyGameInfo.isOpenRed = false;
            // Only this ad id uses the fly-to-icon exit, which moves the popup toward
            // gameUi.redMove. Both open buttons are disabled so they cannot be pressed during the
            // 0.6 s animation.
            if (adid == "level_up_hb_video")
            {
                GameScene gameScene = parentScene as GameScene;
                if (gameScene != null)
                {
                    target = gameScene.gameUi.redMove;
                    gameScene.gameUi.ShowRedMove();
                }
                btnOpen.interactable = false;
                btnOpen2.interactable = false;
                StartCoroutine(CloseAnyse());
            }
            else
            {
                Close();
                closeCallback?.Invoke();
            }
        }

        private IEnumerator CloseAnyse()
        {
            // The animator is turned off so it does not write to the transform while DOTween
            // scales and moves it; the 0.6 s wait outlasts both 0.5 s tweens, so Close runs after
            // they finish.
            animator.enabled = false;
            transform.DOScale(0.1f, 0.5f).SetEase(Ease.Linear);
            transform.DOMove(target.transform.position, 0.5f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.6f);
            Close();
            closeCallback?.Invoke();
        }


        private void OnOpenPrss()
        {
            // With no ad id the reward is paid at once; otherwise payment, openCallback and Close
            // happen only in the ad's completion callback. Example: reward 1 and videoReward 0.5
            // add 1.5 to GameRmb either way.
            if (adid == null || adid == "")
            {
                MyGameInfo.instance.GameRmb += videoReward + reward;
                openCallback?.Invoke();
                Close();
            }
            else
            {
                AdControl.Instance.ShowRwAd(adid,
                    () =>
                    {
                        MyGameInfo.instance.GameRmb += videoReward + reward;
                        openCallback?.Invoke();
                        Close();
                    });
            }
            // These counters are sent when the button is pressed, before the ad result is known; a
            // null ad id matches none of them.
            if (adid == "level_up_hb_video")
                UmengDisMgr.Instance.CountOnPeoples("level_hb_click", MyGameInfo.instance.levelAndTurn.ToString());
            if (adid== "jd_hb_video")
                UmengDisMgr.Instance.CountOnPeoples("jd_hb_click", $"{MyGameInfo.instance.levelAndTurn}_{MyGameInfo.instance.HaveClickRed}");
            if (adid == "xc_hb_video")
                UmengDisMgr.Instance.CountOnPeoples("xc_hb_click", MyGameInfo.instance.levelAndTurn.ToString());
            if (adid == "game_awaken_video")
                UmengDisMgr.Instance.CountOnPeoples("awaken_hb_click", MyGameInfo.instance.levelAndTurn.ToString());
        }
        private string adid;
        private Action openCallback;
        private Action closeCallback;
        private float reward;
        private float videoReward;
        /// <summary>
        /// reward arrives as an int and is stored as a float.
        /// </summary>
        public void OnOpen(string id,int rw,float videoRw, Action cbOpen,Action cbClose, float icereward = 0)
        {
            adid = id;
            reward = rw;
            videoReward = videoRw;
            openCallback = cbOpen;
            closeCallback = cbClose;
            big.SetActive(false);
            defult.SetActive(true);
            // A player with isNew 0 gets the first-time packet once: the flag is set to 1 and the
            // ad id cleared so opening pays without an ad, and ShowClose is not started, so the
            // close buttons stay hidden.
            if (MyGameInfo.instance.isNew == 0)
            {
                MyGameInfo.instance.isNew = 1;
                adid = null;
                txtType.text = "新人红包";
            }
            else
            {
                txtType.text = "现金红包";
                if (MyGameInfo.instance.isFirstRed == 0)
                {
                    big.SetActive(true);
                    defult.SetActive(false);
                }
                // The coroutine waits two seconds, so the SetActive(false) calls below run first
                // and the buttons are shown after.
                StartCoroutine(ShowClose());
            }
            // Distance to the 100 withdrawal line; for example GameRmb 37.5 gives 62.5, shown as
            // 62.50. At 100 or more the text is left as it was.
            float xu = 100 - MyGameInfo.instance.GameRmb;
            if (xu > 0)
            {
                txtNeed.text = $"还差{xu.ToString("f2")}元可提现";
            }
            btnClose.gameObject.SetActive(false);
            btnClose2.gameObject.SetActive(false);
        }

        private IEnumerator ShowClose()
        {
            yield return new WaitForSeconds(2);
            btnClose.gameObject.SetActive(true);
            btnClose2.gameObject.SetActive(true);
        }
    }
}
