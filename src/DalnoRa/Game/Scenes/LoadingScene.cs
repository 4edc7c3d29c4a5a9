/*
 * Fills a loading bar over 1.5 s and, after another 0.5 s, loads GameScene, while WeChatContral
 * and GameClock initialize meanwhile. MyGameInfo.Init runs whenever GameClock.ServerDateTime emits
 * a non-default time. SetLogin, OnLogin and CheckAgain handle a login button, a login call that
 * also ends in GameScene, and a repeating server-time recheck.
 */
using DalnoRa.Core;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DalnoRa.Game.Scenes
{
    using Tool.Utils.Time.GameClock2;

    public class LoadingScene : BaseScene
    {
        public Button btnLogin;
        public Text txtLogining;
        bool isLoging = false;
        Tween tween;
        public Image imgPro;
        void Awake()
        {
            // Subscribed in Awake so it is in place before Start calls GameClock.Init.
            GameClock.ServerDateTime.Subscribe(v =>
            {
                if (v != default)
                {
                    MyGameInfo.instance.Init();
                }
            }).AddTo(this);
        }

        void Start()
        {
            imgPro.DOFillAmount(1, 1.5f).SetEase(Ease.Linear).OnComplete(() => { LoadToHome(); });
            ///登录
            
            WeChatContral.Instance.mInit();
            ///加载数据，时间
            GameClock.Init();
        }
        private void LoadToHome()
        {
            Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
    {
        Transition.LoadLevel("GameScene", 1.0f, Color.black);
    });
        }

        void SetLogin(bool b)
        {
            if (b)
            {
                //登录界面
                btnLogin.gameObject.SetActive(true);
                //动画暂停
                if (tween != null && tween.IsPlaying())
                    tween.Kill();
            }
            else
            {
                //关掉
                btnLogin.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 开始登录
        /// </summary>
        void OnLogin()
        {
            txtLogining.gameObject.SetActive(true);
            SetLogin(false);
            //登录
            WeChatContral.Instance.Login(b =>
            {
                LoadToHome();
            });
            isLoging = true;
            UmengDisMgr.Instance.CountOnPeoples("wechat_click", null);
        }

        /// <summary>
        /// 再次尝试连网验证时间
        /// </summary>
        void CheckAgain()
        {
            int time = 0;
            // Tweens an int from 0 to 10 over 1.5 s only as a timer. On completion it rechecks the
            // server time and calls itself, so the check repeats every 1.5 s, and each call shows
            // the network-failure message.
            tween = DOTween.To(() => time, x => time = x, 10, 1.5f).OnComplete(() =>
            {
                GameClock.CheckServerTime(null);
                CheckAgain();
            });
            ShowText("连网失败，请检测网络状态！");
        }
    }
}
