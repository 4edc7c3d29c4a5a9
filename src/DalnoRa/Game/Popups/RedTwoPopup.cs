/*
 * Shows the amount just banked by a red packet, the new GameRmb total, and a progress bar that
 * animates from the old to the new red-packet schedule percentage read from RedSchduleInfoMgr.
 * OnOpen must be called with the amount, ad id and callbacks; it computes the bar's start and end
 * and calls UpdateUI, which hides the close buttons until the fill tween finishes. The double
 * button plays a rewarded ad and runs doubleCallback only on completion. Closing clears
 * MyGameInfo.isOpenRed, runs closeCallback after Close and hides the message ad shown in Start.
 */
using DG.Tweening;
using DalnoRa.Core;
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DalnoRa.Game.Popups
{
    public class RedTwoPopup : Popup
    {
        [SerializeField] Text txtHave;
        [SerializeField] private Button btnClose;
        [SerializeField] private Button btnClose2;
        [SerializeField] private Button btnDouble;
        public Text txtAdd;
        public Text txtPro;
        public Text txtProAdd;
        public Image imgPro;
        private float reward;
        private string adid;
        private Action closeCallback;
        private Action doubleCallback;
        private float startValue;
        private float targetValue;

        protected override void Start()
        {
            base.Start();
            btnClose.onClick.AddListener(OnClose);
            btnClose2.onClick.AddListener(OnClose);
            btnDouble.onClick.AddListener(OnDouble);
            ShowAD();
            SoundManager.instance.PlaySound("Red");
            MyGameInfo.isOpenRed = true;
        }

        public void OnOpen(float add,string id,Action closeCb,Action doubleCb=null)
        {
            // Schedule values are percentages turned into 0..1 fractions, with the start being the
            // value before addSchdule. Example: Schdule 150 and addSchdule 20 give 1.5 and 1.3;
            // Schdule 200 gives 2.0 and 1.8.
            targetValue = RedSchduleInfoMgr.RedSchdule.MCommonData.Schdule / 100f;
            startValue = (RedSchduleInfoMgr.RedSchdule.MCommonData.Schdule - RedSchduleInfoMgr.RedSchdule.addSchdule) / 100f;
            // A startSchdule of exactly 100 pins both ends at full, which later sets the duration
            // to zero.
            if (RedSchduleInfoMgr.RedSchdule.startSchdule==100)
            {
                startValue = 1;
                targetValue = 1;
            }
            Debug.Log("targetValue"+targetValue);
            Debug.Log("startValue" + startValue);
            reward = add;
            adid = id;
            closeCallback = closeCb;
            doubleCallback = doubleCb;
            UpdateUI();
        }

        private IEnumerator DoClose()
        {
            yield return new WaitForSeconds(2);
            btnClose.gameObject.SetActive(true);
        }

        private void UpdateUI()
        {
            // The double button is hidden when there is no double callback or the reward equals
            // newRed.
            if (doubleCallback ==null|| reward== MyGameInfo.instance.newRed)
            {
                btnDouble.gameObject.SetActive(false);
            }

            btnClose.gameObject.SetActive(false);
            btnClose2.gameObject.SetActive(false);
            float have = MyGameInfo.instance.GameRmb;
            txtAdd.text = $"{reward.ToString("f2")}元已存入";
            txtHave.text = $"{have.ToString("f2")}元";
            txtProAdd.text = $"+{RedSchduleInfoMgr.RedSchdule.addSchdule.ToString("f2")}%";
            // Values above 1 are taken into the lap the target ends in, whose end counts as full. In
            // the example above, 1.3 and 1.5 become 0.3 and 0.5; 1.8 and 2.0 become 0.8 and 1.
            if (startValue>1||targetValue>1)
            {
                // Another case: start 0.9 and target 1.2 give lap 1, so start is clamped to 0 and
                // target becomes 0.2, and the bar fills from empty.
                float lap = Mathf.Ceil(targetValue) - 1;
                startValue = Mathf.Max(startValue - lap, 0);
                targetValue -= lap;
            }
            float fillSpeed = 0.5f;
            // The bar moves half its length per second; going from 0.3 to 0.5 takes 0.4 s.
            float durTime = (targetValue - startValue) / fillSpeed;
            if (targetValue == 1&&startValue== 1)
            {
                durTime = 0;
            }
            imgPro.fillAmount = startValue;
            txtPro.text = $"{(startValue * 100).ToString("0.00")}%";
            // The half-second delay runs before both animations, and AddTo(this) disposes the
            // timer if the popup is destroyed first. The close buttons reappear only when the fill
            // tween completes.
            Observable.Timer(TimeSpan.FromSeconds(0.5))
                .Subscribe(_ =>
                {
                    imgPro.DOFillAmount(targetValue , durTime).SetEase(Ease.Linear).OnComplete(
                    ()=> 
                    {
                        btnClose.gameObject.SetActive(true);
                        btnClose2.gameObject.SetActive(true);
                    });
                    DoTweenExtension.NumberJump(startValue * 100, targetValue * 100, durTime, (mvalue) =>
                        {
                            // Clamped so the text never shows more than 100%.
                            if (mvalue > 100)
                            {
                                mvalue = 100;
                            }
                            txtPro.text = $"{mvalue.ToString("0.00")}%";
                        });
                })
                .AddTo(this);
        }
        private void OnDouble()
        {
            AdControl.Instance.ShowRwAd(adid,
                () =>
                {
                    doubleCallback?.Invoke();
                });
            // Logged on press, with the level taken as the stored next_level minus one.
            if (adid== "level_up_double_video")
                UmengDisMgr.Instance.CountOnPeoples("level_double_click", (PlayerPrefs.GetInt("next_level") - 1).ToString());
        }

        private void OnClose()
        {
            MyGameInfo.isOpenRed = false;
            Close();
            closeCallback?.Invoke();
            HintAD();
        }

        private void ShowAD()
        {
            AdControl.Instance.ShowMessageAd("msg", 0, 0, null, null);
            AdControl.Instance.HideBanner();
        }
        private void HintAD()
        {
            AdControl.Instance.HideMessageAd();
        }
    }
}
