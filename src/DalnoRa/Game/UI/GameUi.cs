/*
 * Drives the in-game heads-up display: score and goal progress, two reward progress bars, red-dot
 * hints, a timed reward button, a bubble reward button and buttons that open popups. Start
 * subscribes to reactive values on MyGameInfo, ShareRedSchduleData and RedSchduleInfoMgr, and ties
 * each subscription to this component so it is disposed with it. Gameplay code must call SetGoals
 * before UpdateScore, and ShowEndGame before UpdateRewardScore, because each pair shares state.
 * Reward flows play an ad or open a popup first, then add progress and money inside the callbacks.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using System.ComponentModel;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Helpers;
using DalnoRa.Game.Popups;
using DalnoRa.Game.Scenes;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using Ease = DG.Tweening.Ease;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;


namespace DalnoRa.Game.UI
{
    /**
     * A UI component that shows the goals, combos and bonus notifications in the game.
     */
    public class GameUi: MonoBehaviour
    {
        public Text txtAllSocres;
        public Text txtGoalState;
        public Text txtGoalScore;
        public Text txtHitTimes;
        public Text limitWDText;
        public Text levelText;
        public Text txtLevelPro;
        public Text txtDayPro;
        public Text txtLevelGold;

        public Text txtDayGold;
        public Image imgLevelPro;
        public Image imgDayPro;
        public Image imgPro;
        public Image imgPan;
        public Image redSigin;
        public Image redLottery;
        public Image redNewWD;
        public Image redDayTask;
        public Image redPig;

        public List<GameObject> cButtons;
        public GameObject btnXS;
        public GameObject btnPao;

        public GameObject btnLimt;
        /// <summary>
        /// Becomes true only when the countdown in CheckLimitTime has run out; OnLimitReward checks
        /// it and EffetRoat uses it to show the button effect.
        /// </summary>
        private bool isCanGetLimit = false;
        public GameScene gameScene;
        public RectTransform end;
        public RectTransform pig;
        /// <summary>
        /// Holds the countdown tween made in CheckLimitTime; it is replaced on each restart of the
        /// countdown.
        /// </summary>
        public Tween twen;
        private bool isActiviy = false;
        private bool isFH=false;
        /// <summary>
        /// Divisor for the progress fill in UpdateScore; SetGoals sets it, so it must run first or
        /// the fill divides by zero.
        /// </summary>
        private int goalScore;
		void Start()
        {
            // Saves the label's design color so the countdown can turn it red and later put it
            // back.
            color1 = limitWDText.color;
            redPig.gameObject.SetActive(true);
            redSigin.gameObject.SetActive(!MyGameInfo.instance.IsDaySigin());
            if (!MyGameInfo.instance.IsDaySigin()) {
                UmengDisMgr.Instance.CountOnPeoples("daily_arrive", MyGameInfo.instance.SiginTimes + "");
            }
            redLottery.gameObject.SetActive(MyGameInfo.instance.maxLottery>MyGameInfo.instance.DayLotteryTime);
            txtDayGold.text = string.Format("{0}", Util.Singleton<ShareRedSchduleData>.Instance.mCommonData.MDaydata.TodayRandomValue);
            // The handler ignores its argument and re-reads both schedules; it runs on each signal
            // from PanelNeedUpdate.
            Util.Singleton<ShareRedSchduleData>.Instance.PanelNeedUpdate.Subscribe((bool b) => {
                float levelPro = Util.Singleton<ShareRedSchduleData>.Instance.GetNowSchdule(1);
                float dayPro = Util.Singleton<ShareRedSchduleData>.Instance.GetNowSchdule(2);
                // A value above 1 keeps only its fraction, e.g. 1.35 becomes 0.35; exactly 1 stays
                // 1 and shows as full.
                if (levelPro > 1)
                {
                    levelPro %= 1;
                }
                if (dayPro > 1)
                {
                    dayPro %= 1;
                }

                // The bar shows the larger of the two values, so the day figure is used only when
                // it is ahead.
                if (dayPro > levelPro)
                {
                    levelPro = dayPro;
                }

                txtDayPro.text = string.Format("{0}%", (levelPro * 100).ToString("f2"));
                imgDayPro.fillAmount = levelPro;
                if (levelPro == 1)
                {
                    eff2.SetActive(true);
                }
                else {
                    eff2.SetActive(false);
                }

            }).AddTo(this);
            RedSchduleInfoMgr.RedSchdule.NowSchdule.Subscribe((float value) => {

                // Turns a running total into the progress within the current block of 100, e.g.
                // 250 gives 0.5.
                var p = (value % 100) / 100;
                // An exact multiple such as 200 would give 0 and look empty, so it shows as full
                // instead; only a total of 0 stays empty.
                if (p == 0 && value != 0)
                {
                    p = 1f;
                }
                imgLevelPro.fillAmount =p;
                txtLevelPro.text = string.Format("{0}%", (p * 100).ToString("f2"));
                if (p == 1)
                {
                    eff1.SetActive(true);
                }
                else
                {
                    eff1.SetActive(false);
                }

               
            }).AddTo(this);

            MyGameInfo.instance.GameRmbUpdate.Subscribe((float b) => { 
                txtLevelGold.text = string.Format("{0}元", MyGameInfo.instance.GameRmb.ToString("f2"));
            }).AddTo(this);

            // Each hint stream toggles its red dot; the sign-in handler ignores the pushed value
            // and re-checks today's sign-in.
            MyGameInfo.instance.NewWdHint.Subscribe((bool b) => { redNewWD.gameObject.SetActive(b); }).AddTo(this);
            MyGameInfo.instance.DayTaskHint.Subscribe((bool b) => { redDayTask.gameObject.SetActive(b); }).AddTo(this);
            MyGameInfo.instance.SiginHint.Subscribe((bool b) => { redSigin.gameObject.SetActive(!MyGameInfo.instance.IsDaySigin()); }).AddTo(this);
            MyGameInfo.instance.LotteryHint.Subscribe((bool b) => { redLottery.gameObject.SetActive(b); }).AddTo(this);
            MyGameInfo.instance.HaveClickRedHint.Subscribe((bool b) => {
               var an= imgClickRed.gameObject.GetComponent<Animator>();
               an.enabled = b;
            }).AddTo(this);
            UpdateRed();
            CheckLimitTime();
            // Both fly targets add half the canvas height to the anchored positions of end and
            // pig, so the positions sit in a space offset from the canvas centre.
            FlyRed.endPos = end.anchoredPosition + new Vector2(0, gameScene.canvas.GetComponent<RectTransform>().sizeDelta.y /2);
            FlyRed.pigPos = pig.anchoredPosition + new Vector2(0, gameScene.canvas.GetComponent<RectTransform>().sizeDelta.y /2);
            // The button is hidden only when both activity flags are nonzero.
            if (MyGameInfo.instance.IsActivity1Get != 0 && MyGameInfo.instance.IsActivity2Get != 0) {
                btnXS.gameObject.SetActive(false);
            }

            txtHaveRed.text = MyGameInfo.instance.HaveClickRed + "";
            txtReward.text = "";
            txtResidue.text = "";

            // Every 10 seconds each of the four labels runs one step of the MoveGD scroll; the
            // timer is disposed with this component.
            Observable.Interval(TimeSpan.FromSeconds(10)).Subscribe(_ =>
            {
                MoveGD(txtLevelGold.transform);
                MoveGD(txtLevelPro.transform);
                MoveGD(txtDayGold.transform);
                MoveGD(txtDayPro.transform);
            }).AddTo(this);

            // Spins the image a full turn every 3 seconds, looping forever at a steady speed.
            imgPan.transform.DOLocalRotate(new Vector3(0, 0, 359), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            color1 = limitWDText.color;
            MyGameInfo.instance.HaveClickRedHint.Value = (MyGameInfo.instance.HaveClickRed > 0 );
        }

        /// <summary>
        /// Scrolls a label out and back in over two calls: from y 0 it moves up to 35 and then
        /// jumps to -35; the next call starts from -35, which is not 0, so it slides up to 0.
        /// </summary>
        private void MoveGD(Transform t)
        {
            t.DOLocalMoveY(t.localPosition.y == 0 ? 35 : 0, 1).OnComplete(() =>
            {
                if (t.localPosition.y != 0) {
                    t.localPosition = new Vector3(t.localPosition.x, -35, t.localPosition.z);
                }
            });
        }

        /// <summary>
        /// Refreshes the new-withdraw and daily-task hints, then shows every button in cButtons
        /// only when isNew is nonzero.
        /// </summary>
        public void UpdateRed() {
            MyGameInfo.instance.UpdateNewWD();
            MyGameInfo.instance.UpdateDayTasks();
            bool show = (MyGameInfo.instance.isNew != 0);
            for (int i = 0; i < cButtons.Count; i++) {
                cButtons[i].gameObject.SetActive(show);
            }
        }


        /**
         * Updates the score shown in the top area of the screen.
         */
        public void UpdateScore(int all, int add,int times)
        {
            // The hit text shows the combo count and the points it added.
            txtHitTimes.text = string.Format("{0}连消{1}分", times, add);
            imgPro.fillAmount = (float)all / goalScore ;
            // The goal label changes once the total reaches the goal; it is not changed back here.
            if (all >= goalScore) {
                txtGoalState.text = "目标达成";
            }
            // The counter animates from the old total to the new one, e.g. all 500 with add 120
            // counts from 380 to 500 over 1.5 seconds.
            int sc = all - add;
            
            // The score text is enlarged while counting and reset to normal size when the tween
            // completes.
            txtAllSocres.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            DOTween.To(() => sc,
            x => sc = x,all,1.5f)
                .SetEase(Ease.Linear).OnUpdate(
                    () => { txtAllSocres.text = sc.ToString(); }).OnComplete(() => { txtAllSocres.transform.localScale = Vector3.one; });
        }

        /**
         * Sets the goal score and the score shown in the top area of the screen.
         */
        public void SetGoals(int goal,int have)
        {
            goalScore = goal;
            txtAllSocres.text = have.ToString();
            txtGoalScore.text = goal.ToString();
            txtGoalState.text = "目标分数";
            // Integer values are cast to float so the fill is a fraction, e.g. 300 of 1200 gives
            // 0.25.
            imgPro.fillAmount = (float)have / goal;
        }
        public void ShowEndGame(int reward, int residueNum) {
            txtReward.text = string.Format("奖励{0}", reward);
            txtResidue.text = string.Format("剩余{0}个方块", residueNum);
            // Stores the tile count that UpdateRewardScore counts down.
            residueTile = residueNum;
        }

        private int residueTile;

        /// <summary>
        /// Each call stands for one tile used up, so it lowers the remaining count by one; a
        /// negative reward is shown as 0.
        /// </summary>
        public void UpdateRewardScore(int to) {
            residueTile--;
            if (to < 0) {
                to = 0;
            }
            txtReward.text = string.Format("奖励{0}", to);
            txtResidue.text = string.Format("剩余{0}个方块", residueTile);
        }

        public void ShowWin() {
            // Shows the DC object and clears the end-of-game reward texts.
            DC.SetActive(true);
            txtReward.text = "";
            txtResidue.text = "";
            SoundManager.instance.PlaySound("Win");
        }
        public void ShowFaild() {
            txtReward.text = "";
            txtResidue.text = "";
        }

        public PraiseImg praise;

        public GameObject eff1;
        public GameObject eff2;
        public void ShowPraise(int num)
        {
            praise.OnShow(num);
            SoundManager.instance.PlaySound("More");
        }

        public void ShowRedMove() {
            // Adds one unclaimed red to the stored count and updates the counter text.
            MyGameInfo.instance.HaveClickRed += 1;
            txtHaveRed.text = MyGameInfo.instance.HaveClickRed + "";
        }



        public void OnHaveRedClick() {
            // The icon click is counted before the check, so clicks with no reds left are recorded
            // too.
            UmengDisMgr.Instance.CountOnNumber("jd_hb_iconu", string.Format("{0}_{1}", MyGameInfo.instance.levelAndTurn, MyGameInfo.instance.HaveClickRed));
            if (MyGameInfo.instance.HaveClickRed < 1)
            {
                return;
            }
            UmengDisMgr.Instance.CountOnNumber("jd_hb_show", string.Format("{0}_{1}", MyGameInfo.instance.levelAndTurn, MyGameInfo.instance.HaveClickRed));
            string openid = "jd_hb_video";
            int reward = 0;
            // GetRed2 gives the amount shown to the player and GetRed gives the progress added.
            float videoReward = MyGameInfo.instance.GetRed2();
            float reward2 = MyGameInfo.instance.GetRed();
            // The progress amount doubles on the first red unless it already equals newRed.
            if (MyGameInfo.instance.isFirstRed == 0 && reward2 != MyGameInfo.instance.newRed)
            {
                reward2 *= 2;
            }

            // The reward popup opens first; its callback spends one red and then opens the second
            // popup that adds progress and shows the amount.
            gameScene.OpenPopup<OpenRedPopup3>("Popups/OpenRedPopup3", (popup) =>
            {
                popup.OnOpen(openid, reward, videoReward, () => {
                    MyGameInfo.instance.HaveClickRed -= 1;
                    txtHaveRed.text = MyGameInfo.instance.HaveClickRed + "";
                    
                        gameScene.OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", (popup2) =>
                        {
                            RedSchduleInfoMgr.RedSchdule.AddSchdule(reward2);
                            // reward is 0 here, so the amount shown is the video reward, doubled
                            // on the first red unless it equals newRed, as the progress is.
                            float rm = reward + videoReward;
                            if (MyGameInfo.instance.isFirstRed == 0 && rm != MyGameInfo.instance.newRed)
                            {
                                rm *= 2;
                            }
                            popup2.OnOpen(rm, "",() => { }, null);
                            // The count was already lowered in the callback, so adding 1 reports
                            // the value from before this claim.
                            UmengDisMgr.Instance.CountOnPeoples("jd_hb_get", string.Format("{0}_{1}", MyGameInfo.instance.levelAndTurn, MyGameInfo.instance.HaveClickRed + 1));
                        }, true);
                    }, () => { }, 0f);
            }, true);
        }
        

        private void CheckLimitTime()
        {
            // Elapsed time since the last claim, parsed from the stored date string and compared
            // with limitTime in seconds.
            TimeSpan value = (DateTime.Now - Convert.ToDateTime(MyGameInfo.instance.LimitClickDataTime));
            if (value.TotalSeconds >= MyGameInfo.instance.limitTime)
            {
                limitWDText.text = ("可领取");
                limitWDText.color = color1;
                isCanGetLimit = true;
                UmengDisMgr.Instance.CountOnNumber("limit_hb_achieve", MyGameInfo.instance.levelAndTurn + "");
            }
            else
            {
                // Remaining seconds count down to 0 in real time, because the tween duration
                // equals the start value.
                float time = MyGameInfo.instance.limitTime - (float)value.TotalSeconds;
                isCanGetLimit = false;
                twen = DOTween.To(() => time,
                    x => time = x, 0, time)
                    .SetEase(Ease.Linear).OnUpdate(
                        () => { 
                        // Shows the remaining seconds after "00:" with at least two digits, e.g.
                        // 45.7 shows as 00:45.
                        limitWDText.text = string.Format("00:{0}", ((int)time).ToString("d2"));
                            limitWDText.color = Color.red;

                        }).OnComplete(() => {
                            limitWDText.text = "可领取！";
                            limitWDText.color = color1;
                            isCanGetLimit = true;
                            EffetRoat(); 
                            UmengDisMgr.Instance.CountOnNumber("limit_hb_achieve", MyGameInfo.instance.levelAndTurn + "");
                        });
            }
            // Brings the button effect in line with the state just set, in both branches.
            EffetRoat();
        }
        /// <summary>
        /// The child named imgEffet is shown only when claimable, and then spins a full turn every
        /// 3 seconds.
        /// </summary>
        private void EffetRoat() {
            btnLimt.transform.Find("imgEffet").gameObject.SetActive(isCanGetLimit);
            if (isCanGetLimit)
            {
                btnLimt.transform.Find("imgEffet").DOLocalRotate(new Vector3(0, 0, 359), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
            }
        }


        public void OnLimitReward()
        {
            // Before the countdown ends the player only gets a wait message and no ad plays.
            if (isCanGetLimit)
            {
                UmengDisMgr.Instance.CountOnPeoples("limit_hb_show");
                Util.Singleton<AdControl>.Instance.ShowRwAd("djs_hb_video", () =>
                {
                    float reward = MyGameInfo.instance.GetRed2();
                    float reward2 = MyGameInfo.instance.GetRed();

                    PuzzleMatchManager.instance.scene.OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", (popup2) =>
                    {
                        RedSchduleInfoMgr.RedSchdule.AddSchdule(reward2);
                        // The shown amount goes into GameRmb, and the GetRed amount is added to
                        // progress when the popup opens.
                        MyGameInfo.instance.GameRmb += reward;
                        popup2.OnOpen(reward, "", () => { }, null);
                    }, true);
                    // Resetting the claim time to now and calling CheckLimitTime starts a new
                    // countdown and turns the button off.
                    MyGameInfo.instance.LimitClickDataTime = DateTime.Now.ToString();
                    CheckLimitTime();
                    UmengDisMgr.Instance.CountOnNumber("limit_hb_get", MyGameInfo.instance.levelAndTurn + "");
                }, null, null);
            }
            else
            {
                PuzzleMatchManager.instance.scene.ShowText("还需稍等片刻才能领取红包哦。");
            }
        }


        public void OnPaoPapRed()
        {
            UmengDisMgr.Instance.CountOnPeoples("bubble_hb_show");
            // Plays a rewarded ad; the reward, the hidden bubble and the timer all run only in the
            // ad callback.
            Util.Singleton<AdControl>.Instance.ShowRwAd("pp_hb_video", () =>
            {
                float reward = MyGameInfo.instance.GetRed2();
                float reward2 = MyGameInfo.instance.GetRed();

                PuzzleMatchManager.instance.scene.OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", (popup2) =>
                {
                    RedSchduleInfoMgr.RedSchdule.AddSchdule(reward2);
                    MyGameInfo.instance.GameRmb += reward;
                    popup2.OnOpen(reward, "", () => { }, null);
                }, true);
                // The bubble hides for 10 seconds, then comes back 5 units higher and slides down
                // to its old height over 1 second.
                btnPao.SetActive(false);
                Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ =>
                {
                    btnPao.transform.position += new Vector3(0, 5f, 0);
                    btnPao.SetActive(true);
                    btnPao.transform.DOMoveY(btnPao.transform.position.y - 5f, 1).SetEase(Ease.Linear);
                    UmengDisMgr.Instance.CountOnNumber("bubble_hb_achieve", MyGameInfo.instance.levelAndTurn + "");
                });
                UmengDisMgr.Instance.CountOnNumber("bubble_hb_get", MyGameInfo.instance.levelAndTurn + "");
            }, null, null);
        }

        public void OnLotteryBtn()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<LottryPopup>("Popups/LottryPopup");
        }

        public void OnWD()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<WithdrawPopup>("Popups/WithdrawPopup");
        }
        public void OnSigin()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<SiginPopup>("Popups/SiginPopup");
        }

        public void OnNewWD() {
            PuzzleMatchManager.instance.scene.OpenPopup<NewManPopup>("Popups/NewManPopup");
        }

        public void OnDayTask() {
            PuzzleMatchManager.instance.scene.OpenPopup<DayTaskPopup>("Popups/DayTaskPopup");
        }

        /// <summary>
        /// Meant to be called repeatedly, e.g. on each level; the flags keep each popup from
        /// opening twice.
        /// </summary>
        public void CheckPopup() {
            // The activity popup opens once per GameUi, on the level where Alllevel + 1 equals 4,
            // unless either activity date is today; that early return leaves isActiviy unset, so the
            // check repeats on the next call.
            if ((MyGameInfo.instance.Alllevel + 1) == 4 && !isActiviy)
            {
                // IsOneDay compares each stored activity date with today.
                if(MyGameInfo.instance.IsOneDay(Convert.ToDateTime(MyGameInfo.instance.ActivityDataTime1),MyGameInfo.instance.today)
                    || MyGameInfo.instance.IsOneDay(Convert.ToDateTime(MyGameInfo.instance.ActivityDataTime2), MyGameInfo.instance.today))
                {
                    return;
                }

                OnActivity();
                isActiviy = true;
            }
            // When Alllevel + 1 equals 5, ShareSchdulePanel opens once per GameUi, guarded by
            // isFH.
            if ((MyGameInfo.instance.Alllevel + 1) == 5 && !isFH)
            {
                OnFH();
                isFH = true;
            }
        }
        /// <summary>
        /// Opens ShareSchdulePanel; CheckPopup also calls it at its level.
        /// </summary>
        public void OnFH()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<ShareSchdulePanel>("Popups/ShareSchdulePanel");
        }

        public void OnLevelWD()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<WalletPopup>("Popups/WalletPopup");
        }

        public void OnActivity()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<ActivityPopup>("Popups/ActivityPopup");
        }
        public void OnPigMoney()
        {
            PuzzleMatchManager.instance.scene.OpenPopup<PigMoneyUI>("Popups/PigMoneyPopup");
        }
        public GameObject DC;
        public GameObject redMove;
        public GameObject imgClickRed;
        public UnityEngine.UI.Text txtReward;
        public UnityEngine.UI.Text txtResidue;
        public UnityEngine.UI.Text txtHaveRed;
        private UnityEngine.Color color1;
    }





}
