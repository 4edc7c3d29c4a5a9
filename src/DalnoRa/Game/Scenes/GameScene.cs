/*
 * Runs one level of a tap-to-clear tile board: Awake loads the game configuration and picks the
 * level config from the saved "next_level" preference, Start and ResetLevelData fill a width ×
 * height grid from object pools, and StartGame tweens the tiles down into place. The board is the
 * row-major list tileEntities, where a null entry is an empty cell, kept in step with
 * tilePositions (one world position per cell) and blockers (looked up by the same cell index). A
 * tap in Update goes to DestroyBlockAsync, which clears the flood-filled group of same-type
 * neighbours; ApplyGravityAsync then moves tiles down and starts CheckEndGame, which ends the
 * level once no group is left anywhere. EndGameAsync takes a per-tile deduction from a leftover
 * reward for each remaining tile, compares the score with the level target and opens the win or
 * lose popup. The flags gameMoveinge and gameDowninge keep input off while booster animations or
 * falls are pending.
 */
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;
using DalnoRa.Game.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using FullSerializer;
using EasyExcelGenerated;
using System;
using DG.Tweening;

namespace DalnoRa.Game.Scenes
{
    /// <summary>
    /// Scene controller built on BaseScene; the members currentPopups, canvas, OpenPopup,
    /// CloseCurrentPopup and OpenGuide used below are not declared here and come from that base
    /// class.
    /// </summary>
    public class GameScene : BaseScene
    {
        /// <summary>
        /// Source of every tile, booster, ice, laser and particle object; ResetLevelData calls
        /// Reset on every ObjectPool found under it before building a new board.
        /// </summary>
        public GamePools gamePools;
        public GameUi gameUi;
        public GameObject goalPrefab;
        /// <summary>
        /// Pool for the per-tile score numbers placed on the canvas by ShowScoreText; showTextPool
        /// below serves the "+score" text from ShowRedAnim.
        /// </summary>
        public ObjectPool scoreTextPool;
        public ObjectPool showTextPool;
        /// <summary>
        /// Tween duration in seconds used by ApplyGravity for each falling tile, and the base
        /// duration in FallDown before the per-row stagger and jitter are added.
        /// </summary>
        public float blockFallSpeed;
        /// <summary>
        /// Added to the sprite width (and verticalSpacing to the sprite height) to get the distance
        /// between neighbouring cell centres.
        /// </summary>
        public float horizontalSpacing;
        public float verticalSpacing;
        /// <summary>
        /// Only the y coordinate of this transform is used, as a vertical offset for the whole
        /// board after it is centred.
        /// </summary>
        public Transform levelLocation;
        /// <summary>
        /// Sprite and tint used by CreateBackgroundTiles for the one background square it places
        /// behind each cell.
        /// </summary>
        public Sprite backgroundSprite;
        public Color backgroundColor;
        /// <summary>
        /// Registered with SoundManager in Start and removed again in OnDestroy, so PlaySound calls
        /// by name can find these clips while the scene exists.
        /// </summary>
        public List<AudioClip> gameSounds;
        /// <summary>
        /// Board contents in row-major order: index = x + y * width, with row 0 at the top of the
        /// screen. A null entry marks an empty cell; falls, boosters and clears write into this
        /// list directly.
        /// </summary>
        [HideInInspector]
        public List<GameObject> tileEntities = new List<GameObject>();
        /// <summary>
        /// Chosen by SetLevelConfig; its block1 to block6 counts decide which tile types appear,
        /// and its value is the base score target.
        /// </summary>
        [HideInInspector]
        public LevelConfig levelConfig;
        /// <summary>
        /// Looked up with the same cell index as tileEntities; a non-null entry is an ice object
        /// that DestroyIce returns to its pool and scores.
        /// </summary>
        public readonly List<GameObject> blockers = new List<GameObject>();
        /// <summary>
        /// World position of each cell, computed once in ResetLevelData in the same order as
        /// tileEntities; every tween that lands a tile in a cell targets one of these.
        /// </summary>
        [HideInInspector]
        public List<Vector2> tilePositions = new List<Vector2>();
        /// <summary>
        /// Overlay shown while a booster is being placed; its CanvasGroup alpha and raycast
        /// blocking are driven by the fade-in and fade-out tweens.
        /// </summary>
        public Image ingameBoosterPanel;
        public Text ingameBoosterText;
        /// <summary>
        /// Grid size; every index calculation (x = index % width, y = index / width) depends on
        /// these two values staying fixed for the life of a board.
        /// </summary>
        public int width = 10;
        public int height = 10;
        /// <summary>
        /// Starting value of the end-of-level bonus; EndGameAsync subtracts one deductScore per
        /// leftover tile and adds what remains, if positive, to the score.
        /// </summary>
        public int rewardScore = 1000;//残余方块消除奖励分数

        /// <summary>
        /// Loaded from the "game_configuration" JSON in Awake; supplies booster thresholds, ice and
        /// tile scores, camera zoom and the red tile schedule.
        /// </summary>
        private GameConfiguration gameConfig;
        /// <summary>
        /// Holds the running score, seeded from MyGameInfo.GameScore so the score carries across
        /// levels until ReStartGame zeroes it.
        /// </summary>
        private readonly GameState gameState = new GameState();

        /// <summary>
        /// Group currently playing the hint animation; the guide steps reuse the same list to lift
        /// and point at the tiles the player should tap.
        /// </summary>
        private readonly List<GameObject> suggestedMatchBlocks = new List<GameObject>();

        private bool gameStarted = false;// 游戏开始?
        /// <summary>
        /// Set by EndGame once no group remains; Update ignores input and CheckEndGame stops
        /// checking while it is true, until ResetLevelData clears it.
        /// </summary>
        public bool gameFinished;
        private const float timeBetweenMatchSuggestions = 5.0f;// 提示消除块间隔时间
        private const float endGamePopupDelay = 1.5f;// 游戏胜利失败弹窗延时
        private float accTime;// 累计时间
        private float blockWidth;// 方块宽度
        private float blockHeight;// 方块高度
        /// <summary>
        /// True while a hint is showing; HighlightRandomMatch and HighlightMatch return at once
        /// while it is set, and any tap clears it.
        /// </summary>
        private bool suggestedMatch;
        private bool applyingPenalty;

        /// <summary>
        /// Decremented once per second by StartCountdown until it reaches zero.
        /// </summary>
        private int currentLimit;
        /// <summary>
        /// While true, Update ignores taps and DestroyBoosterRecursive does not follow chains into
        /// other boosters.
        /// </summary>
        private bool currentlyAwardingBoosters;
        /// <summary>
        /// Handle of the most recent CheckEndGame coroutine; ApplyGravityAsync stops the earlier
        /// one by name before starting another, so only the newest check runs.
        /// </summary>
        private Coroutine countdownCoroutine;

        private bool boosterMode;
        private BuyBoosterButton currentBoosterButton;
        /// <summary>
        /// Id of the running fade-in tween, kept so FadeOutInGameBoosterOverlay can cancel it
        /// before fading out.
        /// </summary>
        private int ingameBoosterBgTweenId;

        /// <summary>
        /// Counts Collectable blocks created while building the board; reset to zero with
        /// neededCollectables at the start of ResetLevelData.
        /// </summary>
        private int generatedCollectables;
        private int neededCollectables;

        /// <summary>
        /// Cached in Start; used for tap raycasts, world-to-viewport conversion of score texts and
        /// the board-fitting orthographic size.
        /// </summary>
        private Camera mainCamera;
        private GameObject backgroundTiles;

        /// <summary>
        /// Type of the block whose group was last tapped; CreateBooster uses it to set the colour
        /// of a newly placed ColorBomb.
        /// </summary>
        private BlockType blockType;

        /// <summary>
        /// Smallest group size in gameConfig.boosterNeededMatches, filled in Start.
        /// </summary>
        public int minBoosterCount = 0;
        /// <summary>
        /// Step actions for the active tutorial, run one per call by NextStep in list order, with
        /// currSteps as the position.
        /// </summary>
        [HideInInspector]
        private List<Action> guideSteps;
        public UIGuidePanel guidePopup;
        private bool isGuide;//是否打开指引
        /// <summary>
        /// When true, the next tap during the guide only advances to the next step and does not
        /// touch the board.
        /// </summary>
        private bool isClickGoon;
        private bool isEndGuide;
        /// <summary>
        /// Board-space dimming sprite for the guide; steps switch it on, set its colour and switch
        /// it off again.
        /// </summary>
        public GameObject guidePanel;

        /// <summary>
        /// Set while booster combinations, colour sweeps and the opening fall run; Update, settings
        /// and pause all wait until it is cleared.
        /// </summary>
        private bool gameMoveinge = false;
        /// <summary>
        /// Set by a tap that found a group and cleared by ApplyGravityAsync after the fall has been
        /// applied.
        /// </summary>
        private bool gameDowninge = false;
        private int addInterval;
        /// <summary>
        /// Zeroed in ResetLevelData and decremented each time ClickRedTile opens its popup.
        /// </summary>
        private int haveRed;
        private int levelConfigCount;
        /// <summary>
        /// How many levels the saved level is past the last configured one; each one adds 1200 to
        /// the score target.
        /// </summary>
        private int overlayLevel;
        /// <summary>
        /// Laser and head particle objects handed out by StartOneLaser; StartColor and
        /// StartColorCome return them all to their pools after a sweep and then clear the list.
        /// </summary>
        private List<GameObject> lasersObj = new List<GameObject>();
        /// <summary>
        /// Per-pop score table read by position: entry k gives addScore for the k-th tile of a
        /// tapped group and deductScore for the k-th leftover tile at level end, so it needs at
        /// least as many rows as the largest group.
        /// </summary>
        private List<ScoreConfig> listScore;
        private int currSteps;

        /// <summary>
        /// levelConfigCount must be read before SetLevelConfig, which compares the saved level
        /// against it; the score is taken over from MyGameInfo so it continues from the last level.
        /// </summary>
        private void Awake()//初始化游戏数据
        {
            fsSerializer serializer = new fsSerializer();
            // Reads the configuration file through a FullSerializer fsSerializer via
            // FileUtils.LoadJsonFile.
            this.gameConfig = FileUtils.LoadJsonFile<GameConfiguration>(serializer, "game_configuration");

            levelConfigCount = ConfigMgr.Instance.levelConfigs.Count;
            SetLevelConfig();

            this.gameState.score = MyGameInfo.instance.GameScore;
        }

        /// <summary>
        /// Runs after Awake, so gameConfig and levelConfig are set. ResetLevelData builds the board
        /// at its final positions, then UpTiles lifts and hides every tile so that FallDown,
        /// started from StartGame, can drop them in.
        /// </summary>
        private void Start()
        {
            mainCamera = Camera.main;
            listScore = ConfigMgr.Instance.scoreConfigs;

            ResetLevelData();//重置全部游戏数据
            UpTiles();//一行一行的实现方块的掉落
            SoundManager.instance.AddSounds(this.gameSounds);

            // Registers this scene with PuzzleMatchManager so other components can reach it
            // through that singleton.
            PuzzleMatchManager.instance.scene = this;
            // Enumerable.Min throws on an empty sequence, so boosterNeededMatches must hold at
            // least one entry.
            minBoosterCount = gameConfig.boosterNeededMatches.Min(x => x.Value);
        }
       
        /// <summary>
        /// Levels 1 to levelConfigCount use config index level - 1; later levels reuse the last
        /// config and count the overflow. Example: 30 configs and saved level 33 give index 29 and
        /// overlayLevel 3, so the target becomes value + 3600.
        /// </summary>
        private void SetLevelConfig()
        {
            int pref_level = PlayerPrefs.GetInt("next_level", 1);
            if (pref_level > levelConfigCount)
            {
                overlayLevel = pref_level - levelConfigCount;
                levelConfig = ConfigMgr.Instance.levelConfigs[levelConfigCount - 1];
            }
            else
            {
                overlayLevel = 0;
                levelConfig = ConfigMgr.Instance.levelConfigs[pref_level - 1];
            }
            // levelAndTurn joins the saved level and the restart count, as in "5_2"; it is the
            // label sent with most UmengDisMgr counters in this class.
            MyGameInfo.instance.levelAndTurn = string.Format("{0}_{1}", pref_level, MyGameInfo.instance.ReStartGameTimes);
            if (MyGameInfo.instance.HaveClickRed > 0)
            {
                UmengDisMgr.Instance.CountOnPeoples("jd_hb_available", string.Format("{0}_{1}", MyGameInfo.instance.levelAndTurn, MyGameInfo.instance.HaveClickRed));
            }
        }

        /// <summary>
        ///  下一关
        /// </summary>
        public void NextLevel()
        {
            // Re-reads the saved level, which EndGameAsync has already advanced on a win, then
            // rebuilds and hides the board; gameStarted stays false until StartGame runs again.
            SetLevelConfig();
            ResetLevelData();//重置全部游戏数据
            UpTiles();//一行一行的实现方块的掉落
            MyGameInfo.instance.isFirstRed = 1;
        }

        /// <summary>
        /// Waits endGamePopupDelay (1.5 s) before moving on, so the end-of-level effects can finish
        /// first.
        /// </summary>
        private IEnumerator NextLevelAnys()
        {
            yield return new WaitForSeconds(endGamePopupDelay);
            NextLevel();
        }

        private void OnDestroy()
        {
            SoundManager.instance.RemoveSounds(this.gameSounds);
        }

        private void Update()
        {
            // Input is ignored before StartGame, after the level ended, while boosters are awarded
            // and while tiles are moving or falling.
            if (!gameStarted || gameFinished || currentlyAwardingBoosters || gameMoveinge||gameDowninge
               )
                return;

            if (currentPopups.Count > 0)
                return;//打开弹窗则等待重新开始，不接受玩家点击

            // Guide mode: on a "continue" step any tap advances, otherwise the tap must hit a
            // block; an ice-covered cell is ignored, and any tap that reaches a block advances the
            // guide after clearing it.
            if (isGuide)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (isClickGoon)
                    {
                        NextStep();
                        return;
                    }
                    // Clears the hint state the same way as normal play so the tapped group and
                    // any old hint stop their highlight animation.
                    suggestedMatch = false;
                    accTime = 0;
                    foreach (var tile in suggestedMatchBlocks)
                    {
                        if (tile.activeSelf)
                        {
                            var animator = tile.GetComponent<Animator>();
                            animator.SetTrigger("Reset");
                        }
                    }
                    // A raycast with a zero direction only tests the point under the cursor,
                    // converted from screen to world space.
                    var hit = Physics2D.Raycast(this.mainCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null && hit.collider.gameObject.CompareTag("Block"))
                    {
                        var index = tileEntities.FindIndex(x => x == hit.collider.gameObject);
                        var blockToDestroy = hit.collider.gameObject.GetComponent<TileEntity>();
                        // FindIndex returns -1 for an object that is not on the board, so the
                        // tapped block is expected to be in tileEntities here.
                        if (blockers[index] != null)
                        {
                            return;
                        }

                        // Boosters resolve through ClickDestroyBooster; ordinary blocks go through
                        // DestroyBlock.
                        if (IsBoosterBlock(blockToDestroy))
                        {
                            ClickDestroyBooster(blockToDestroy);
                        }
                        else
                        {
                            DestroyBlock(blockToDestroy);
                        }
                        NextStep();
                    }
                }
                return;
            }

            // The timer is reset by every tap, so a hint appears only after 5 seconds without a
            // tap and then again every 5 seconds.
            this.accTime += Time.deltaTime;
            if (this.accTime >= timeBetweenMatchSuggestions)
            {
                this.accTime = 0;
                this.HighlightRandomMatch();
            }

            // A tap cancels the hint: the timer restarts and every hint tile still active gets the
            // "Reset" trigger before the tap is resolved.
            if (Input.GetMouseButtonDown(0))
            {
                this.suggestedMatch = false;
                this.accTime = 0;
                foreach (var tile in this.suggestedMatchBlocks)
                {
                    if (tile.activeSelf)
                    {
                        var animator = tile.GetComponent<Animator>();
                        animator.SetTrigger("Reset");
                    }
                }
                var hit = Physics2D.Raycast(this.mainCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null && hit.collider.gameObject.CompareTag("Block"))
                {
                    var index = this.tileEntities.FindIndex(x => x == hit.collider.gameObject);
                    var blockToDestroy = hit.collider.gameObject.GetComponent<TileEntity>();
                    
                    // In normal play every tapped block is handled by the DestroyBlockAsync
                    // coroutine, which staggers the pops over several frames.
                    StartCoroutine(DestroyBlockAsync(blockToDestroy));
                }
            }
        }

        /// <summary>
        /// Opens the popup chain for a red tile unless another popup is showing. reward_temp is
        /// doubled while isFirstRed is 0 and GetRed did not return newRed: a value of 0.3 becomes
        /// 0.6. That value is stored with AddSchdule, and the second popup shows my_reward = 0 +
        /// videoReward under the same doubling rule.
        /// </summary>
        private void ClickRedTile()//红包交互限制
        {
            if (currentPopups.Count > 0)
                return;
            haveRed--;
            UmengDisMgr.Instance.CountOnNumber("xc_hb_show", MyGameInfo.instance.levelAndTurn.ToString());
            string openId = "xc_hb_video";
            int reward = 0;
            float videoReward = MyGameInfo.instance.GetRed2();
            float reward_temp = MyGameInfo.instance.GetRed();
            if (MyGameInfo.instance.isFirstRed == 0 &&
                reward_temp != MyGameInfo.instance.newRed)
            {
                reward_temp = reward_temp + reward_temp;
            }

            // The first callback opens RedTwoPopup and counts "xc_hb_get"; the second callback
            // only sets isFirstRed to 1.
            OpenPopup<OpenRedPopup3>("Popups/OpenRedPopup3", popup =>
            {
                popup.OnOpen(openId, reward, videoReward, () =>
                {
                    // 领取红包弹窗  
                    OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", popup2 =>
                    {
                        // 保存红包存储
                        RedSchduleInfoMgr.RedSchdule.AddSchdule(reward_temp);

                        float my_reward = reward + videoReward;
                        if (MyGameInfo.instance.isFirstRed == 0 && my_reward != MyGameInfo.instance.newRed)
                        {
                            my_reward = my_reward + my_reward;
                        }
                        // 显示弹窗
                        popup2.OnOpen(my_reward, "", () =>
                        {
                            MyGameInfo.instance.isFirstRed = 1;
                            // 显示插屏
                            if (PuzzleMatchManager.instance.HaveIntAd("xc_hb_half_int", MyGameInfo.instance.Alllevel))
                            {
                                // An interstitial is shown only when HaveIntAd allows it for the
                                // current overall level.
                                AdControl.Instance.ShowIntAd("xc_hb_half_int",null,null);
                            }
                        }, null);
                    }, true);
                    UmengDisMgr.Instance.CountOnNumber("xc_hb_get", MyGameInfo.instance.levelAndTurn.ToString());

                }, () =>
                {
                    MyGameInfo.instance.isFirstRed = 1;
                }, 0.0f);
                
            }, true);
        }

        /// <summary>
        /// Calls Spawn on the pooled object's TileEntity and returns the same object, so callers
        /// can chain placement.
        /// </summary>
        private GameObject CreateBlock(GameObject go)
        {
            go.GetComponent<TileEntity>().Spawn();
            return go;
        }

        /// <summary>
        /// Main tap handler. GetMatches fills the group only when the tapped tile has at least one
        /// same-type neighbour, so a lone tile gives an empty list and takes the no-match branch.
        /// The score is the sum of listScore[0..n-1].addScore: a three-tile group scores
        /// listScore[0] + listScore[1] + listScore[2].
        /// </summary>
        private IEnumerator DestroyBlockAsync(TileEntity blockToDestroy)
        {
            var index = tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
            List<GameObject> blocksToDestroy = new List<GameObject>();
            // Remembered for CreateBooster, which tints a ColorBomb with this type.
            blockType = blockToDestroy.GetComponent<Block>().type;
            GetMatches(blockToDestroy.gameObject, blocksToDestroy);

            int score = 0;
            float inv = 0.1F;
            if (blocksToDestroy.Count > 0)
            {
                // Taps wait until ApplyGravityAsync has refilled the cells.
                gameDowninge = true;
                // Every cell of the group is set to null before the pops start, so the board
                // already sees them as empty while the staggered animation runs.
                int times = 0;
                int totalPops = 0;
                foreach (var block in blocksToDestroy)
                {
                    block.transform.Find("HLight").gameObject.SetActive(true);
                    score += listScore[totalPops].addScore;
                    totalPops++;
                    var b = tileEntities.FindIndex(x => x == block);
                    tileEntities[b] = null;
                }
                // The whole group is scored once, with the group size passed to the UI, before the
                // tiles are destroyed one by one.
                AddScore(score, totalPops);
                ShowRedAnim(blockToDestroy.transform.position, score);//显示加分  

                // Red tiles are reset to their normal look and open their popup as they pop; each
                // tile then gets particles, sound and its own score text from listScore at its
                // position in the group.
                foreach (var block in blocksToDestroy)
                {
                    var c = block.GetComponent<ColorTile>();
                    if (c.isRed)
                    {
                        c.SetDefule();
                        ClickRedTile();//显示红包弹窗
                    }
                    DestroyTileEntity(block.GetComponent<TileEntity>());
                    ShowScoreText(listScore[times].addScore, block.transform.position);
                    
                    times++;
                    // Pops are 0.1 s apart for the first ten and 0.01 s apart after that: a
                    // 15-tile group takes 10 × 0.1 + 5 × 0.01 = 1.05 s.
                    if (times >= 10)
                    {
                        inv = 0.01F;
                    }
                    yield return new WaitForSeconds(inv);
                }
                // times now equals the group size, which ShowPraise uses for the combo text.
                ShowPraise(times);
                PerformMove(true);
                StartCoroutine(ApplyGravityAsync());
            }
            else
            {
                // No group: the tile plays its "NoMatches" animation and the error sound, and
                // nothing on the board changes.
                blockToDestroy.GetComponent<Animator>().SetTrigger("NoMatches");
                SoundManager.instance.PlaySound("CubePressError");
                ApplyPenalty();
            }
        }

        /// <summary>
        /// Combo text appears only for groups of five or more tiles.
        /// </summary>
        private void ShowPraise(int num)//显示连击文字
        {
            if(num < 5)
            {
                return;
            }
            gameUi.ShowPraise(num);
        }

        /// <summary>
        /// Adds to the running score and passes the new total, the increment and the number of pops
        /// to the score display.
        /// </summary>
        private void AddScore(int add,int times)
        {
            gameState.score += add;
            gameUi.UpdateScore(gameState.score,add,times);// 更新显示分数
        }

        /// <summary>
        /// Guide-path tap handler: finds the group with the same GetMatches rule as
        /// DestroyBlockAsync, lights HLight on every member, sets gameDowninge and hands over to
        /// ApplyGravityAsync; a tap with no group gets the same error feedback.
        /// </summary>
        private void DestroyBlock(TileEntity blockToDestroy)
        {
            var index = this.tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
            List<GameObject> blocksToDestroy = new List<GameObject>();
            blockType = blockToDestroy.GetComponent<Block>().type;
            GetMatches(blockToDestroy.gameObject, blocksToDestroy);

            int score = 0;
            
            if (blocksToDestroy.Count > 0)
            {
                gameDowninge = true;
                foreach(var block in blocksToDestroy)
                {
                    block.transform.Find("HLight").gameObject.SetActive(true);
                }

                foreach (var block in blocksToDestroy)
                {
                    var i = tileEntities.FindIndex(x => x == block);
                }
                ShowScoreText(score, blockToDestroy.transform.position);//显示消除分数文字
                UpdateScore(score);
                PerformMove(true);
                StartCoroutine(ApplyGravityAsync());//下落重新生成方块
            }
            else
            {
                blockToDestroy.GetComponent<Animator>().SetTrigger("NoMatches");
                SoundManager.instance.PlaySound("CubePressError");
                ApplyPenalty();
            }
        }

        private void ApplyPenalty()
        {
        }

        /// <summary>
        /// Resolves one booster and every booster it reaches through DestroyBoosterRecursive,
        /// scores DestroyIce for each affected cell that holds a blocker, then starts the fall.
        /// StartColorCome calls it repeatedly to set off the boosters it created.
        /// </summary>
        private void DestroyBooster(TileEntity blockToDestroy)
        {
            var score = 0;
            var blocksToDestroy = new List<GameObject>();
            var usedBoosters = new List<GameObject>();
            DestroyBoosterRecursive(blockToDestroy, blocksToDestroy, usedBoosters);
            foreach (var block in blocksToDestroy)
            {
                var index = tileEntities.FindIndex(x => x == block);
                if (blockers[index] != null)
                {
                    score += DestroyIce(block, index);
                }
            }
            ShowScoreText(score, blockToDestroy.transform.position);
            UpdateScore(score);
            PerformMove(true);
            StartCoroutine(ApplyGravityAsync());
        }

        /// <summary>
        /// Attaches AutoKillPooled with the given lifetime, moves the effect to pos and plays every
        /// ParticleSystem under it.
        /// </summary>
        private void PlayParticles(GameObject obj,float time,Vector3 pos)
        {
            
            obj.AddComponent<AutoKillPooled>().time = time;
            obj.transform.position = pos;
            
            var sys = obj.GetComponentsInChildren<ParticleSystem>();
            foreach(var s in sys)
            {
                s.Play();
            }
        }

        /// <summary>
        /// Booster.ClickResolve fills blocksToDestroy and usedBoosters and reports a combination
        /// type. A colour bomb combined with a bomb or dynamite goes to StartColorCome, a double
        /// colour bomb to StarDoubleColor, and other combinations resolve recursively after 0.5 s.
        /// Without a combination, a lone ColorBomb runs the StartColor laser sweep and any other
        /// booster resolves at once.
        /// </summary>
        private void ClickDestroyBooster(TileEntity blockToDestroy)
        {
            int score = 0;
            List<GameObject> blocksToDestroy = new List<GameObject>();
            var usedBoosters = new List<GameObject>();

            ComeBoosterType combetype = ComeBoosterType.None;
            var  index = tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
            var booster = blockToDestroy.GetComponent<Booster>();
            
            booster.ClickResolve(this, index, blocksToDestroy, out combetype,usedBoosters);

            // Taps stay blocked from here until the chosen branch clears gameMoveinge at its end.
            gameMoveinge = true;
            if (combetype != ComeBoosterType.None)
            {
                booster.comeType = combetype;
                for (int i = 0; i < usedBoosters.Count; i++)
                {
                    // Every booster taking part slides onto the tapped booster over 0.5 s.
                    LeanTween.move(usedBoosters[i], blockToDestroy.transform.position, 0.5f);
                }
                if (combetype == ComeBoosterType.BombHColorBomb || combetype == ComeBoosterType.BombVColorBomb || combetype == ComeBoosterType.DynamiteColorBomb)
                {
                    GameObject particles = gamePools.assimilateParticlesPool.GetObject();
                    PlayParticles(particles, 3.00F, blockToDestroy.transform.position);
                    LeanTween.move(blockToDestroy.gameObject, blockToDestroy.transform.position,2.00F).setOnComplete(() => {
                        for (int i = 0; i < usedBoosters.Count; i++)
                        {
                           var b = tileEntities.FindIndex(x => x == usedBoosters[i].gameObject);
                        }

                        var g = tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
                    });
                    // Runs alongside the 2 s tween above; the coroutine does the target conversion
                    // on its own schedule.
                    StartCoroutine(StartColorCome(combetype, blocksToDestroy, blockToDestroy.gameObject));
                }
                else if(combetype == ComeBoosterType.ColorBombDouble)
                {
                    GameObject particles = gamePools.doubleColorParticlesPool.GetObject();
                    PlayParticles(particles, 1.5F, blockToDestroy.transform.position);
                    // Tweening to its own position acts as a 0.5 s delay. The callback then
                    // empties the cells of the used boosters and sorts the targets nearest first,
                    // so StarDoubleColor clears them outward from the tapped tile.
                    LeanTween.move(blockToDestroy.gameObject, blockToDestroy.transform.position, 0.5f).setOnComplete(() => {
                        var f = tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
                        for (int i = 0; i < usedBoosters.Count; i++)
                        {
                            var b = tileEntities.FindIndex(x => x == usedBoosters[i].gameObject);
                            tileEntities[b] = null;//NULL为空位！！！
                        }
                        blocksToDestroy.Sort((x, y) => {
                            return (Vector3.Distance(x.transform.position, blockToDestroy.transform.position)) < (Vector3.Distance(y.transform.position, blockToDestroy.transform.position)) ? -1 : 1;
                        });
                        StartCoroutine(StarDoubleColor(blocksToDestroy));
                    });
                }
                else
                {
                    // A 0 to 1 value tween over 0.5 s serves as a timer so the merge animation
                    // finishes before the recursive resolve and the fall.
                    LeanTween.value(0, 1, 0.5F).setOnComplete(() => {
                        DestroyBoosterRecursive(blockToDestroy, blocksToDestroy, usedBoosters);
                        foreach (var block in blocksToDestroy)
                        {
                            var blockIndex = tileEntities.FindIndex(x => x == block);
                            if (blockers[blockIndex] != null)
                            {
                                score += DestroyIce(block, blockIndex);
                            }
                        }
                        gameMoveinge = false;
                        ShowScoreText(score, blockToDestroy.transform.position);
                        UpdateScore(score);
                        PerformMove(true);
                        StartCoroutine(ApplyGravityAsync());
                    });
                    
                }
            }
            else if (blockToDestroy.GetComponent<Booster>().type == BoosterType.ColorBomb)
            {
                GameObject particles = gamePools.assimilateParticlesPool.GetObject();
                PlayParticles(particles, 3.00F, blockToDestroy.transform.position);
                // For a lone ColorBomb, Resolve returns the target list that the laser sweep then
                // walks.
                blocksToDestroy = blockToDestroy.GetComponent<Booster>().Resolve(this, index);
                StartCoroutine(StartColor(blocksToDestroy, blockToDestroy.gameObject));
            }
            else
            {
                // Any other lone booster is resolved at once through the same recursive chain as
                // DestroyBooster.
                DestroyBoosterRecursive(blockToDestroy, blocksToDestroy, usedBoosters);
                foreach (var block in blocksToDestroy)
                {
                    var i = tileEntities.FindIndex(x => x == block);
                    if (blockers[i] != null)
                    {
                        score += DestroyIce(block, i);
                    }
                }
                gameMoveinge = false;
                ShowScoreText(score, blockToDestroy.transform.position);
                UpdateScore(score);
                PerformMove(true);
                StartCoroutine(ApplyGravityAsync());
            }
            
        }

        /// <summary>
        /// Walks the distance-sorted targets, handling ice on the way and yielding one frame after
        /// every second target: 20 targets take 10 frames plus one final frame. The fall is started
        /// only after the last target.
        /// </summary>
        private IEnumerator StarDoubleColor(List<GameObject> blocksToDestroy)
        {
            
            SoundManager.instance.PlaySound("CleanAll");
            int times = 0;
            foreach (var block in blocksToDestroy)
            {
                var index = tileEntities.FindIndex(x => x == block);
                if (blockers[index] != null)
                {
                    DestroyIce(block, index);
                }
                times++;
                if(times >= 2)
                {
                    times = 0;
                    yield return new WaitForEndOfFrame();
                }
                
            }
            yield return new WaitForEndOfFrame();
            
            gameMoveinge = false;
            PerformMove(true);
            StartCoroutine(ApplyGravityAsync());
        }

        private IEnumerator StartColor(List<GameObject> blocksToDestroy,GameObject block)
        {
            int score = 0;
            // The whole laser sweep takes about 1.5 s in total, whatever the number of targets;
            // for example, 30 targets gives 0.05 s each. An empty list waits 1.5 s once.
            var inv = 1.5f / Mathf.Max(blocksToDestroy.Count, 1);
            // Each target gets a laser from the bomb and its "NoMatchesLoop" animation, one
            // interval apart; after one more interval all lasers go back to their pools, ice is
            // handled and the fall starts.
            Vector3 startpos = block.transform.position;
            SoundManager.instance.PlaySound("Star1");
            foreach (var target in blocksToDestroy)
            {
                StartOneLaser(startpos, target.transform.position, inv);
                yield return new WaitForSeconds(inv);
                if (target != null)
                {
                    Animator animator = target.GetComponent<Animator>();
                    animator.SetTrigger("NoMatchesLoop");
                }
            }
            yield return new WaitForSeconds(inv);
            // Each laser and head object is returned through its PooledObject's pool before the
            // list is emptied, so the next sweep starts with no leftovers.
            for (int i = 0; i < lasersObj.Count; i++)
            {
                lasersObj[i].GetComponent<PooledObject>().pool.ReturnObject(lasersObj[i]);
            }
            lasersObj.Clear();
            foreach (var b in blocksToDestroy)
            {
                var t = tileEntities.FindIndex(x => x == b);
                // t is -1 for a target that is no longer on the board; such targets are skipped
                // before blockers is indexed.
                if (t >= 0 && blockers[t] != null)
                {
                    score+= DestroyIce(b, t);
                }
            }
            
            gameMoveinge = false;
            ShowScoreText(score, block.transform.position);
            UpdateScore(score);
            PerformMove(true);
            StartCoroutine(ApplyGravityAsync());
            gameMoveinge = false;
        }

       /// <summary>
       /// Takes a LineRenderer laser and a head particle, starts the line with both ends on the
       /// origin, then tweens the head to endPos over time while the line's second point follows it
       /// each update. Both objects go into lasersObj so the caller can return them later.
       /// </summary>
       private void StartOneLaser(Vector3 straPos,Vector3 endPos,float time)
        {
            GameObject laserP = gamePools.laserParticlesPool.GetObject();
            GameObject headP = gamePools.headPathParticlesPool.GetObject();
            headP.GetComponent<ParticleSystem>().Play();
            lasersObj.Add(laserP);
            lasersObj.Add(headP);
            headP.transform.position = straPos;
            LineRenderer laser = laserP.GetComponent<LineRenderer>();
            laser.SetPosition(0, straPos);
            laser.SetPosition(1, straPos);

            LeanTween.move(headP, endPos, time).setOnUpdateVector3((pos)=>{
                laserP.GetComponent<LineRenderer>().SetPosition(1, pos);
            }).setOnComplete(()=> {
            });
        }

        /// <summary>
        /// Turns each target cell into a booster, one laser interval apart, then sets off the
        /// boosters one at a time. Bomb combinations alternate by target order, starting
        /// horizontal: four targets give H, V, H, V. The dynamite combination gives dynamite for
        /// every target.
        /// </summary>
        private IEnumerator StartColorCome(ComeBoosterType type, List<GameObject> blocksToDestroy, GameObject block)
        {
            var inv = 1.5f / blocksToDestroy.Count;
            yield return new WaitForSeconds(inv);
            SoundManager.instance.PlaySound("Star1");
            BoosterType awardType;
            if (type == ComeBoosterType.BombHColorBomb)
            {
                awardType = BoosterType.HorizontalBomb;
            }
            else if (type == ComeBoosterType.BombVColorBomb)
            {
                awardType = BoosterType.VerticalBomb;
            }
            else
            {
                awardType = BoosterType.Dynamite;
            }

            Vector3 startpos = block.transform.position;
            int times = 0;
            foreach (var target in blocksToDestroy)
            {
                StartOneLaser(startpos, target.transform.position, 0.25F);
                yield return new WaitForSeconds(inv);
                if(type == ComeBoosterType.BombHColorBomb || type == ComeBoosterType.BombVColorBomb )
                {
                    if (times % 2 == 0)
                    {
                        awardType = BoosterType.HorizontalBomb;
                    }
                    else
                    {
                        awardType = BoosterType.VerticalBomb;
                    }
                }
                // The target's cell is emptied and its object returned to the pool before
                // CreateBooster writes a booster into the same index.
                var i = tileEntities.FindIndex(x => x == target);
                tileEntities[i] = null;//NULL为空位！！！
                if (target != null)
                {
                    target.GetComponent<PooledObject>().pool.ReturnObject(target.gameObject);
                }
                this.CreateBooster(awardType, i);
                SoundManager.instance.PlaySound("BoosterAward");

                times++;
            }

            yield return new WaitForSeconds(0.25F);
            for (int i = 0; i < lasersObj.Count; i++)
            {
                lasersObj[i].GetComponent<PooledObject>().pool.ReturnObject(lasersObj[i]);
            }
            lasersObj.Clear();
            int times2 = 0;
            // Every 0.5 s the first booster found on the board is set off. times2 is tested inside
            // the Find predicate, so after 82 passes the predicate is false for every tile and the
            // loop stops even if boosters remain.
            do {
                times2++;
                GameObject boosterTile = null;
                foreach (var t in tileEntities)
                {
                    if (t != null && t.GetComponent<Booster>() != null)
                    {
                        boosterTile = t;
                        break;
                    }
                }

                if (boosterTile != null)
                {
                    DestroyBooster(boosterTile.GetComponent<Booster>());
                    yield return new WaitForSeconds(0.5F);
                }
            }
            while (tileEntities.Find(x => x != null && IsBoosterBlock(x.GetComponent<TileEntity>()) && times2 < 82) != null);
            
            
            gameMoveinge = false;
            PerformMove(true);
        }

        /// <summary>
        /// Resolves this booster's affected cells, records it in usedBoosters and plays its effect.
        /// Unless boosters are being awarded, each affected tile that is itself a booster and not
        /// yet used is resolved the same way. The union of all affected tiles is added to
        /// blocksToDestroy without duplicates.
        /// </summary>
        private void DestroyBoosterRecursive(TileEntity blockToDestroy, List<GameObject> blocksToDestroy, List<GameObject> usedBoosters)
        {
            var index = tileEntities.FindIndex(x => x == blockToDestroy.gameObject);
            var blocks = blockToDestroy.GetComponent<Booster>().Resolve(this, index);
            // Recording the booster before recursing means two boosters that reach each other
            // resolve only once each instead of recursing forever.
            usedBoosters.Add(blockToDestroy.gameObject);
            blockToDestroy.GetComponent<Booster>().ShowFx(gamePools, this, index);
            if (!currentlyAwardingBoosters)
            {
                foreach (var b in blocks)
                {
                    if (b.GetComponent<Booster>() != null && !usedBoosters.Contains(b.gameObject))
                    {
                        usedBoosters.Add(b.gameObject);
                        DestroyBoosterRecursive(b.GetComponent<TileEntity>(), blocksToDestroy, usedBoosters);
                    }
                }
            }
            foreach (var block in blocks)
            {
                if (!blocksToDestroy.Contains(block))
                    blocksToDestroy.Add(block);
            }
        }

        /// <summary>
        /// Expects blockers[idx] to be non-null: returns the ice to its pool, clears the slot,
        /// plays ice particles at the tile and the break sound, and returns the configured ice
        /// score.
        /// </summary>
        private int DestroyIce(GameObject tile, int idx)
        {
            var score = this.gameConfig.GetBlockerScore(BlockerType.Ice);
            blockers[idx].GetComponent<PooledObject>().pool.ReturnObject(blockers[idx]);
            this.blockers[idx] = null;
            var particles = this.gamePools.iceParticlesPool.GetObject();
            if (particles != null)
            {
                particles.transform.position = tile.transform.position;
                particles.GetComponent<TileParticles>().fragmentParticles.Play();
            }
            SoundManager.instance.PlaySound("IceBreak");
            return score;
        }

        /// <summary>
        /// Turns HLight off, gets the tile's configured score, plays its particles when isParticles
        /// is set, and picks a sound: Stone and Ball always play their own sound, and playSound
        /// only affects other blocks. Block1 to Block4 removals are counted in MyGameInfo. The
        /// object goes back to its pool, but its tileEntities entry is not touched here; callers
        /// clear it.
        /// </summary>
        private int DestroyTileEntity(TileEntity tileEntity, bool playSound = true,bool isParticles= true)
        {
            var block = tileEntity.GetComponent<Block>();
            if(block != null)
            {
                block.transform.Find("HLight").gameObject.SetActive(false);
            }
            
            var score = gameConfig.GetScore(tileEntity);
            if (isParticles)
            {
                var particles = this.gamePools.GetParticles(tileEntity);
                if (particles != null)
                {
                    particles.transform.position = tileEntity.transform.position;
                    particles.GetComponent<TileParticles>().fragmentParticles.Play();
                }
            }

            if (block != null)
            {
                
                if (block.type == BlockType.Stone)
                {
                    SoundManager.instance.PlaySound("Stone");
                }
                else if(block.type == BlockType.Ball)
                {
                    SoundManager.instance.PlaySound("Ball");
                }
                else if (playSound)
                {
                    SoundManager.instance.PlaySound("CubePress");
                }
                if (block.type == BlockType.Block1)
                {
                    MyGameInfo.instance.RemoveTile1 += 1;
                }
                if (block.type == BlockType.Block2)
                {
                    MyGameInfo.instance.RemoveTile2 += 1;
                }
                if (block.type == BlockType.Block3)
                {
                    MyGameInfo.instance.RemoveTile3 += 1;
                }
                if (block.type == BlockType.Block4)
                {
                    MyGameInfo.instance.RemoveTile4 += 1;
                }
            }
            tileEntity.Explode();
            tileEntity.GetComponent<PooledObject>().pool.ReturnObject(tileEntity.gameObject);
            return score;
        }

        private void UpdateScore(int score)
        {
        }
        

        /// <summary>
        /// StopAllCoroutines runs first so pending falls, end checks or sweeps from the previous
        /// board cannot act on the new one; then every pool is reset and the three board lists are
        /// cleared before rebuilding.
        /// </summary>
        public void ResetLevelData()
        {
            StopAllCoroutines();
            this.gameStarted = false;
            this.gameFinished = false;
            this.currentlyAwardingBoosters = false;
            this.generatedCollectables = 0;
            this.neededCollectables = 0;
            haveRed = 0;
            var level_now = PlayerPrefs.GetInt("next_level", 1);
            gameUi.levelText.text = string.Format("第{0}关", level_now);
            foreach (var pool in this.gamePools.GetComponentsInChildren<ObjectPool>())
            {
                pool.Reset();
            }
            this.tileEntities.Clear();
            this.blockers.Clear();
            this.tilePositions.Clear();
            var availableTypes = GetTileTypes();
            for (var i = 0; i < this.height; i++)
            {
                for (var j = 0; j < this.width; j++)
                {
                    // Each cell draws a tile from the pools using only the type indices
                    // GetTileTypes allows for this level.
                    var t = gamePools.GetTileEntity(availableTypes);
                    var go = CreateBlock(t.gameObject);
                    var sprite = go.GetComponent<SpriteRenderer>();
                    // The cell pitch is taken from the sprite bounds of the tile just created, so
                    // every tile sprite is expected to have the same size.
                    this.blockWidth = sprite.bounds.size.x;
                    this.blockHeight = sprite.bounds.size.y;
                    // Column j goes right and row i goes down: with a 1.0 sprite and 0.1 spacing,
                    // cell (2, 3) is placed at (2.2, -3.3) before centring.
                    go.transform.position = new Vector2(j * (blockWidth + horizontalSpacing), -i * (blockHeight + verticalSpacing));

                    this.tileEntities.Add(go);
                    // Upper rows draw in front of lower ones: row 0 gets sortingOrder height and
                    // the bottom row gets 1.
                    sprite.sortingOrder = this.height - i;

                    var block = go.GetComponent<Block>();
                    if (block != null && block.type == BlockType.Collectable)
                    {
                        this.generatedCollectables++;
                    }
                }
            }

            // Distances between the first and last cell centres, used to centre the board and size
            // the camera.
            var boardWidth = (this.width - 1) * (this.blockWidth + this.horizontalSpacing);
            var boardHeight = (this.height - 1) * (this.blockHeight + this.verticalSpacing);

            // Shifts every tile left by half the board width and up by half its height, then up by
            // levelLocation's y: with width 10 and pitch 1.1, boardWidth is 9.9 and the left
            // column lands at x = -4.95.
            for (int z = 0; z < tileEntities.Count; z++)
            {
                var go = tileEntities[z];
                var pos = go.transform.position;
                pos.x -= boardWidth / 2f;
                pos.y += boardHeight / 2f;

                pos.y += levelLocation.position.y;
                go.transform.position = pos;
                
                // Added in the same order as tileEntities, so tilePositions[i] is always the home
                // position of cell i.
                this.tilePositions.Add(pos);

                go.GetComponent<ColorTile>().SetDefule();
            }
            var zoom = gameConfig.GetZoomLevel();
            // orthographicSize is half the visible height and visible width is 2 × size × width /
            // height, so this size makes the view exactly boardWidth × zoom wide: zoom 1.2 shows
            // 1.2 times the board width.
            this.mainCamera.orthographicSize = boardWidth * zoom * Screen.height / Screen.width * 0.5f;

            // The goals popup opens after 0.25 s.
            this.StartCoroutine(this.OpenLevelGoalsPopupAsync());
            gameUi.UpdateRed();
            // The UI is given the target value + overlayLevel × 1200 and the carried-over score.
            gameUi.SetGoals(this.levelConfig.value + overlayLevel * 1200, this.gameState.score);

            // Red tiles are marked only after the full board exists, since CheckReplaceRed picks
            // random indices into tileEntities.
            CheckReplaceRed();

            UmengDisMgr.Instance.CountOnPeoples("level_inp", MyGameInfo.instance.Alllevel.ToString());
            UmengDisMgr.Instance.CountOnNumber("level_inu", MyGameInfo.instance.Alllevel.ToString());
        }

        /// <summary>
        /// Returns the zero-based type index for each of block1 to block6 whose count in the level
        /// config is above zero: block1 = 5 and block3 = 2 give [0, 2].
        /// </summary>
        private List<int> GetTileTypes()
        {
            List<int> availableTypes = new List<int>();
            if (this.levelConfig.block1 > 0)
            {
                availableTypes.Add(0);
            }
            if (this.levelConfig.block2 > 0)
            {
                availableTypes.Add(1);
            }
            if (this.levelConfig.block3 > 0)
            {
                availableTypes.Add(2);
            }
            if (this.levelConfig.block4 > 0)
            {
                availableTypes.Add(3);
            }
            if (this.levelConfig.block5 > 0)
            {
                availableTypes.Add(4);
            }
            if (this.levelConfig.block6 > 0)
            {
                availableTypes.Add(5);
            }
            return availableTypes;
        }

        /// <summary>
        /// Moves every tile up by the first tile's y plus 10 and hides it: if the top-left tile is
        /// at y = 4, each tile rises by 14. It assumes a full board with no null cells, as right
        /// after ResetLevelData.
        /// </summary>
        private void UpTiles()
        {
            float moveOffset = tileEntities[0].transform.position.y;
            for (var i = 0; i < this.height; i++)
            {
                for (var j = 0; j < this.width; j++)
                {
                    var index = j + i * this.width;
                    tileEntities[index].transform.position += new Vector3(0, moveOffset + 10, 0);
                    tileEntities[index].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Drops the board from the bottom row up: each row above adds 0.05 s to the tween, and
        /// each tile adds 0 to 0.04 s of random jitter from Next(0, 5) / 100. With 10 rows the top
        /// row takes blockFallSpeed + 0.45 s plus jitter. gameMoveinge is cleared by a UniRx timer
        /// after addTime, which ends at height × 0.05 s.
        /// </summary>
        private void FallDown()
        {
            gameMoveinge = true;
            System.Random rand = new System.Random();
            float addTime = 0;
            for (var i = this.height - 1; i >= 0; i--)
            {
                for (var j = 0; j < this.width; j++)
                {
                    var index = j + i * this.width;
                    var tile = tileEntities[index];
                    var ir = rand.Next(0, 5)/100f;
                    if (tile != null)
                    {
                        tileEntities[index].SetActive(true);
                        var tween = LeanTween.move(tile, tilePositions[index], blockFallSpeed + addTime+ir);
                        tween.setEase(LeanTweenType.easeInQuad);
                        tween.setOnComplete(() =>
                        {
                        });
                    }
                }
                addTime += 0.05f;
            }
            Observable.Timer(TimeSpan.FromSeconds(addTime)).Subscribe(_ =>
            {
                gameMoveinge = false;
            });
        }

        /// <summary>
        /// Builds one background sprite per cell under a shared parent, at the tile's current
        /// position and at sortingOrder -2 behind the tiles; on a rebuild the old children are
        /// destroyed first, which Unity carries out at the end of the frame.
        /// </summary>
        private void CreateBackgroundTiles()
        {
            if (backgroundTiles == null)
            {
                backgroundTiles = new GameObject("BackgroundTiles");
            }
            else
            {
                for (var i = 0; i < backgroundTiles.transform.childCount; i++)
                {
                    Destroy(backgroundTiles.transform.GetChild(i).gameObject);
                }
            }
            for (var i = 0; i < this.height; i++)
            {
                for (var j = 0; j < this.width; j++)
                {
                    var index = j + i * this.width;
                    var backgroundGo = new GameObject("Background");
                    backgroundGo.transform.parent = backgroundTiles.transform;
                    var sprite = backgroundGo.AddComponent<SpriteRenderer>();
                    sprite.sprite = backgroundSprite;
                    sprite.color = backgroundColor;
                    sprite.sortingLayerName = "Game";
                    sprite.sortingOrder = -2;
                    backgroundGo.transform.position = tileEntities[index].transform.position;
                }
            }
        }

        //1、随机获取一个块，然后查询和该块相邻的块是否可以消除，如果可以则提示，否则重复这个过程
        private void HighlightRandomMatch()
        {
            // While a hint is already showing nothing new is chosen; the 5-second timer in Update
            // calls this again later.
            if (suggestedMatch)
                return;
            suggestedMatchBlocks.Clear();
            int iterator = 0;
            // Picks random cells until one yields a group; only colour blocks are tried, and after
            // 100 non-empty picks the loop gives up even if nothing was found.
            do
            {
                var block = this.tileEntities[Random.Range(0, this.tileEntities.Count)];
                if (block != null)
                {
                    iterator++;
                    if (iterator >= 100) break; 
                    if (IsColorBlock(block.GetComponent<TileEntity>()))
                    {
                        this.GetMatches(block, suggestedMatchBlocks);
                    }
                }
            } while (suggestedMatchBlocks.Count == 0);
            // A found group plays "SuggestedMatch" and sets suggestedMatch; if nothing was found,
            // the regenerate popup opens and RegenerateLevel starts.
            if (suggestedMatchBlocks.Count > 0)
            {
                foreach (var tile in suggestedMatchBlocks)
                {
                    var animator = tile.GetComponent<Animator>();

                    animator.SetTrigger("SuggestedMatch");
                }
                this.suggestedMatch = true;
            }
            else
            {
                //重新生成
                this.OpenPopup<RegenLevelPopup>("Popups/RegenLevelPopup", null, true);
                StartCoroutine(RegenerateLevel());
            }
        }


        /// <summary>
        /// Same search as HighlightRandomMatch but only groups of the given type count, and a group
        /// is thrown away unless at least one member has no blocker.
        /// </summary>
        private void HighlightMatch( BlockType type)
        {
            if (suggestedMatch)
                return;
            suggestedMatchBlocks.Clear();
            int iterator = 0;
            do
            {
                var b = Random.Range(0, this.tileEntities.Count);
                var block = this.tileEntities[b];
                if (block != null)
                {
                    iterator++;
                    if (iterator >= 100) break;
                    if (block.GetComponent<Block>() != null && block.GetComponent<Block>().type == type)
                    {
                        this.GetMatches(block, suggestedMatchBlocks);
                    }
                    bool flag = false;
                    foreach(var tile in suggestedMatchBlocks)
                    {
                        var i = tileEntities.FindIndex(x => x == tile);
                        if (blockers[i] == null)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        suggestedMatchBlocks.Clear();
                    }
                }
            } while (suggestedMatchBlocks.Count == 0);
            if (suggestedMatchBlocks.Count > 0)
            {
                foreach (var tile in suggestedMatchBlocks)
                {
                    var animator = tile.GetComponent<Animator>();

                    animator.SetTrigger("SuggestedMatch");
                }
                this.suggestedMatch = true;
            }
        }

        private IEnumerator RegenerateLevel()
        {
            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Recursive flood fill. The cell's x and y come from the row-major index, and the four
        /// neighbours are bounds-checked. A tile is added only if at least one neighbour has its
        /// type, so a lone tile adds nothing. Otherwise it is added and each same-type neighbour
        /// not yet in the list is visited. Three Block1 tiles in a row yield all three. The tile
        /// passed in must carry a Block component.
        /// </summary>
        private void GetMatches(GameObject go, List<GameObject> matchedTiles)
        {
            var index = tileEntities.FindIndex(x => x == go);
            var x = index % this.width;
            var y = index / this.width;
            var top = new TileDef(x, y - 1);
            var bottom = new TileDef(x, y + 1);
            var left = new TileDef(x - 1, y);
            var right = new TileDef(x + 1, y);
            List<TileDef> neighbours = new List<TileDef>()
            {
                top, bottom, left, right
            };
            var hasMatchingNeighbour = false;
            foreach (var tile in neighbours)
            {
                if (!IsValidTileEntity(tile))
                    continue;
                // Converts the neighbour's coordinates back to a list index with the same
                // row-major rule.
                var neighbourIndex = this.width * tile.y + tile.x;
                var neighbour = tileEntities[neighbourIndex];
                if (neighbour != null)
                {
                    var block = neighbour.GetComponent<Block>();
                    if (block != null && block.type == go.GetComponent<Block>().type)
                    {
                        hasMatchingNeighbour = true;
                    }
                }
            }
            if (!hasMatchingNeighbour)
                return;

            // The Contains checks let several starting tiles share one list, as UpdateHint does,
            // without repeats.
            if (!matchedTiles.Contains(go))
            {
                matchedTiles.Add(go);
            }
            foreach (var tile in neighbours)
            {
                if (!IsValidTileEntity(tile))
                    continue;
                var neighbourIndex = this.width * tile.y + tile.x;
                var neighbour = tileEntities[neighbourIndex];
                if (neighbour != null)
                {
                    var block = neighbour.GetComponent<Block>();
                    if (block != null && block.type == go.GetComponent<Block>().type)
                    {
                        if (!matchedTiles.Contains(neighbour))
                            GetMatches(neighbour, matchedTiles);
                    }
                }
            }
        }


        /// <summary>
        /// Same flood fill as GetMatches, but two cells connect when the neighbour carries any
        /// Booster, whatever its type.
        /// </summary>
        private void GetBoosterMatches(GameObject go, List<GameObject> matchedTiles)
        {
            var index = tileEntities.FindIndex(x => x == go);
            var x = index % this.width;
            var y = index / this.width;
            var top = new TileDef(x, y - 1);
            var bottom = new TileDef(x, y + 1);
            var left = new TileDef(x - 1, y);
            var right = new TileDef(x + 1, y);
            List<TileDef> neighbours = new List<TileDef>()
            {
                top, bottom, left, right
            };
            var hasMatchingNeighbour = false;
            foreach (var tile in neighbours)
            {
                if (!IsValidTileEntity(tile))
                    continue;
                var neighbourIndex = this.width * tile.y + tile.x;
                var neighbour = tileEntities[neighbourIndex];
                if (neighbour != null && neighbour.GetComponent<Booster>() != null)
                {
                    hasMatchingNeighbour = true;
                }
            }
            if (!hasMatchingNeighbour)
                return;

            if (!matchedTiles.Contains(go))
            {
                matchedTiles.Add(go);
            }
            foreach (var tile in neighbours)
            {
                if (!IsValidTileEntity(tile))
                    continue;
                var neighbourIndex = this.width * tile.y + tile.x;
                var neighbour = tileEntities[neighbourIndex];
                if (neighbour != null && neighbour.GetComponent<Booster>() != null)
                {
                    if (!matchedTiles.Contains(neighbour))
                        GetBoosterMatches(neighbour, matchedTiles);
                }
            }
        }

        //2、根据本次消除的块的数目，判断是否需要创建特殊道具
        private void CreateBooster(int numMatchedBlocks, int blockIdx)
        {
            // Keeps every booster whose match threshold is met, then only those with the highest
            // threshold, and picks one of those at random. With thresholds H = 5, V = 5, Dynamite
            // = 7 and ColorBomb = 9, a group of 7 gives Dynamite and a group of 6 gives H or V. A
            // group below every threshold creates nothing.
            List<KeyValuePair<BoosterType, int>> possibleTypes = new List<KeyValuePair<BoosterType, int>>();
            foreach (var boosterType in gameConfig.boosterNeededMatches)
            {
                if (numMatchedBlocks >= boosterType.Value)
                {
                    possibleTypes.Add(boosterType);
                }
            }

            if (possibleTypes.Count > 0)
            {
                var maxValue = possibleTypes.Max(x => x.Value);
                possibleTypes.RemoveAll(x => x.Value != maxValue);
                
                var v = Random.Range(0, possibleTypes.Count);
                var type = possibleTypes[v];
                this.CreateBooster(GetBoosterPool(type.Key).GetObject(), blockIdx);
                // Compound counters in MyGameInfo count ColorBomb and Dynamite separately and
                // every other booster as a bomb.
                if (type.Key == BoosterType.ColorBomb)
                {
                    MyGameInfo.instance.CompoundColorBomb += 1;
                }
                else if (type.Key == BoosterType.Dynamite)
                {
                    MyGameInfo.instance.CompoundDynamite += 1;
                }
                else
                {
                    MyGameInfo.instance.CompoundBomb += 1;
                }
            }
        }

        /// <summary>
        /// Maps the four booster types to their pools and returns null for any other type.
        /// </summary>
        private ObjectPool GetBoosterPool(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.HorizontalBomb:
                    return gamePools.horizontalBombPool;

                case BoosterType.VerticalBomb:
                    return gamePools.verticalBombPool;

                case BoosterType.Dynamite:
                    return gamePools.dynamitePool;

                case BoosterType.ColorBomb:
                    return gamePools.colorBombPool;



                default:
                    return null;
            }
        }

        /// <summary>
        /// Takes a booster object from the pool for this type, spawns it through CreateBlock and
        /// places it in the given cell.
        /// </summary>
        private void CreateBooster(BoosterType type, int blockIdx)
        {
            ObjectPool pool = null;
            switch (type)
            {
                case BoosterType.HorizontalBomb:
                    pool = this.gamePools.horizontalBombPool;
                    break;

                case BoosterType.VerticalBomb:
                    pool = this.gamePools.verticalBombPool;
                    break;

                case BoosterType.Dynamite:
                    pool = this.gamePools.dynamitePool;
                    break;

                case BoosterType.ColorBomb:
                    pool = this.gamePools.colorBombPool;
                    break;



                default:
                    break;
            }

           


            var booster = CreateBlock(pool.GetObject());
            this.CreateBooster(booster, blockIdx);
        }

        /// <summary>
        /// Moves the booster to its cell's home position and writes it into tileEntities, replacing
        /// whatever that cell held; it gets the same sort order as a tile in that row, a spawn
        /// effect, and, for a ColorBomb, the colour of the last tapped block type.
        /// </summary>
        private void CreateBooster(GameObject booster, int blockIdx)
        {
            booster.transform.position = tilePositions[blockIdx];
            this.tileEntities[blockIdx] = booster;
            // Indices are row-major, so the row is the index divided by the width.
            var rowNum = blockIdx / this.width;
            booster.GetComponent<SpriteRenderer>().sortingOrder = this.height - rowNum;
            var particles = this.gamePools.boosterSpawnParticlesPool.GetObject();
            particles.AddComponent<AutoKillPooled>();
            particles.transform.position = booster.transform.position;
            var parts = particles.GetComponentsInChildren<ParticleSystem>();
            foreach (var part in parts)
            {
                part.Play();
            }

            if (booster.GetComponent<Booster>().type == BoosterType.ColorBomb)
            {
                booster.GetComponent<ColorBomb>().SetColor(blockType);
            }
        }

        //3、重新填充空白的块
        private IEnumerator ApplyGravityAsync()
        {
            //开始消除特效等待
            yield return new WaitForSeconds(0.10f);
            // After a 0.1 s pause for the clear effects, tiles are moved down and taps are allowed
            // again.
            ApplyGravity();
            gameDowninge = false;
            // StopCoroutine by name only stops coroutines started by name, which is why
            // CheckEndGame is always started with a string here.
            if (countdownCoroutine != null)
            {
                StopCoroutine("CheckEndGame");
            }
            countdownCoroutine = StartCoroutine("CheckEndGame");
        }

        /// <summary>
        /// Checks for the end of the level 0.6 s after a fall, skipped once the level has ended;
        /// UpdateDayTasks is called either way.
        /// </summary>
        private IEnumerator CheckEndGame()
        {
            yield return new WaitForSeconds(0.60f);
            if (!this.gameFinished)
            {
                this.UpdateHint();
            }
            MyGameInfo.instance.UpdateDayTasks();
        }

        /// <summary>
        /// Works column by column from the bottom row up. Null, Empty-type and Stone cells are
        /// skipped; dist counts them, and holes, which is not reset between columns, grows when a
        /// whole column was skipped and is subtracted from every later offset.
        /// </summary>
        private void ApplyGravity()
        {
            var holes = 0;
            for (var j = 0; j < this.width; j++)
            {
                var dist = 0;
                var foundBlockers = 0;
                for (var i = this.height - 1; i >= 0; i--)
                {
                    var index = j + i * this.width;
                    if (tileEntities[index] == null || IsEmptyBlock(tileEntities[index].GetComponent<TileEntity>()) || IsStoneBlock(tileEntities[index].GetComponent<TileEntity>()))
                    {
                        dist++;
                        if (dist >= this.height)
                        {
                            holes++;
                        }
                        continue;
                    }
                    else
                    {
                        //let blocks fall
                        var firsEmptyPositionIdx = -1;
                        // Scans from the tile down to the bottom and keeps the lowest null cell
                        // seen, stopping at a Stone so tiles never fall through stones. In a
                        // four-row column with row 3 empty, the tile in row 2 finds k = 3 and
                        // moves down one row.
                        for (var k = i; k < this.height; k++)
                        {
                            var auxIndex = j + k * this.width;
                            if (tileEntities[auxIndex] == null)
                            {
                                firsEmptyPositionIdx = k;
                            }
                            else
                            {
                                var block = tileEntities[auxIndex].GetComponent<Block>();
                                if (block != null && block.type == BlockType.Stone)
                                {
                                    break;
                                }
                            }
                        }

                        var offset = 0;
                        if (firsEmptyPositionIdx != -1)
                        {
                            // The offset is the number of rows to fall times width, so index +
                            // offset stays in the same column.
                            offset = (firsEmptyPositionIdx - i - foundBlockers) * this.width;
                        }

                        offset -= holes;

                        if (offset != 0)
                        {
                            var fallingGo = tileEntities[index];
                            if (fallingGo != null)
                            {
                                //施加重力
                                tileEntities[index + offset] = tileEntities[index];
                                // The list entry moves first and the tween follows, so the board
                                // state is already final while the tile is still sliding.
                                var tween = LeanTween.move(fallingGo, tilePositions[index + offset], this.blockFallSpeed);
                                tween.setEase(LeanTweenType.easeInQuad);
                                tween.setOnComplete(() =>
                                {
                                });
                                tileEntities[index] = null;
                            }

                            if (holes > 0)
                            {
                                foundBlockers++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers every tile of every group on the board into one list; if no ColorTile has a
        /// same-type neighbour, the level ends and EndGameAsync starts.
        /// </summary>
        private void UpdateHint()
        {
            List<GameObject> matches = new List<GameObject>();
            for (var i = 0; i < tileEntities.Count; i++)
            {
                if (tileEntities[i] != null && tileEntities[i].GetComponent<ColorTile>() != null)
                {
                    GetMatches(tileEntities[i], matches);
                }
            }
            if (matches.Count <= 0)
            {
                EndGame();
                StartCoroutine(EndGameAsync());
            }
        }

        /// <summary>
        /// Collects every tile still on the board, shows the leftover count and bonus, highlights
        /// them, then clears them one by one, taking listScore[k].deductScore off the bonus for
        /// each. Example: bonus 1000 and three leftovers deducting 100, 150 and 200 leave 550,
        /// which is added to the score. An empty board gets the full bonus.
        /// </summary>
        private IEnumerator EndGameAsync()
        {
            List<GameObject> residueBlocks = new List<GameObject>();
            for (var i = 0; i < tileEntities.Count; i++)
            {
                if (tileEntities[i] != null)
                {
                    residueBlocks.Add(tileEntities[i]);
                }
            }
            int reward = rewardScore;
            gameUi.ShowEndGame(reward, residueBlocks.Count);
            yield return new WaitForSeconds(0.2f);
            if (residueBlocks.Count > 0)
            {
                foreach (var block in residueBlocks)
                {
                    block.transform.Find("HLight").gameObject.SetActive(true);
                    block.GetComponent<Animator>().SetTrigger("SuggestedMatch");
                }
                yield return new WaitForSeconds(0.5f);
                float inv = 0.2f;
                int times = 0;
                foreach (var block in residueBlocks)
                {
                    block.GetComponent<Animator>().SetTrigger("Reset");
                    DestroyTileEntity(block.GetComponent<TileEntity>());
                    reward -= listScore[times].deductScore;
                    gameUi.UpdateRewardScore(reward);
                    times++;
                    // Once the bonus has reached zero the remaining tiles clear at 0.01 s
                    // intervals instead of 0.2 s.
                    if (reward <= 0)
                    {
                        inv = 0.01f;
                    }
                    yield return new WaitForSeconds(inv);
                }
                // A bonus reduced to zero or below adds nothing; it never lowers the score.
                if (reward > 0)
                {
                    gameState.score += reward;
                    gameUi.txtAllSocres.text = gameState.score.ToString();
                }
            }
            else
            {
                gameState.score += reward;
                gameUi.txtAllSocres.text = gameState.score.ToString();
            }
            var level = PlayerPrefs.GetInt("next_level", 1);
            // The target is the same value + overlayLevel × 1200 shown in the goals popup. A win
            // saves the next level and the score before opening the win popup after the delay; a
            // loss only updates the best score and opens the fail popup.
            if (gameState.score >= levelConfig.value + overlayLevel * 1200)
            {
                gameUi.ShowWin();
                StartCoroutine(OpenWinPopupAsync());
                PlayerPrefs.SetInt("next_level", level + 1);
                MyGameInfo.instance.Alllevel += 1;
                MyGameInfo.instance.GameScore = gameState.score;
                UmengDisMgr.Instance.CountOnPeoples("level_win", MyGameInfo.instance.levelAndTurn.ToString());
            }
            else
            {
                if (MyGameInfo.instance.GameMaxScore < gameState.score)
                {
                    MyGameInfo.instance.GameMaxScore = gameState.score;
                }
                gameUi.ShowFaild();
                OpenLosePopup();
                UmengDisMgr.Instance.CountOnPeoples("level_fail", MyGameInfo.instance.levelAndTurn.ToString());
            }
        }

        /// <summary>
        /// Starts over from level 1 with a zero score; the restart count goes up, which changes
        /// levelAndTurn for later counters.
        /// </summary>
        public void ReStartGame()
        {
            MyGameInfo.instance.ReStartGameTimes += 1;
            MyGameInfo.instance.GameScore = 0;
            gameState.score = 0;
            PlayerPrefs.SetInt("next_level", 1);
            NextLevel();
        }

        /// <summary>
        /// Restores the score saved at the last win and rebuilds the level stored in "next_level".
        /// </summary>
        public void ResurgenceGame()
        {
            gameState.score = MyGameInfo.instance.GameScore;
            NextLevel();
        }

        private void CreateNewBlock()
        {
        }

        //消除背景块监测，过关-》恭喜获奖界面
        private void CheckForCollectables()
        {
            // For each column, finds the lowest tile that is not Empty, stopping at the first tile
            // without a Block component. If that tile is Collectable, its cell is emptied and it
            // is cleared with a score text of 100, particles and sound. The fall starts only if at
            // least one was collected.
            List<Block> collectableBlocks = new List<Block>();
            for (var j = 0; j < this.width; j++)
            {
                Block lastBlock = null;
                int idx = 0;
                for (var i = this.height - 1; i >= 0; i--)
                {
                    idx = j + i * this.width;
                    if (tileEntities[idx] != null)
                    {
                        var block = tileEntities[idx].GetComponent<Block>();
                        if (block == null)
                        {
                            break;
                        }
                        else if (block.type != BlockType.Empty)
                        {
                            lastBlock = block;
                            break;
                        }
                    }
                }
                if (lastBlock != null && lastBlock.type == BlockType.Collectable)
                {
                    collectableBlocks.Add(lastBlock);
                    tileEntities[idx] = null;
                }
            }

            if (collectableBlocks.Count > 0)
            {
                foreach (var block in collectableBlocks)
                {
                    this.ShowScoreText(100, block.transform.position);
                    var particles = this.gamePools.GetParticles(block);
                    if (particles != null)
                    {
                        particles.transform.position = block.transform.position;
                        particles.GetComponent<TileParticles>().fragmentParticles.Play();
                    }
                    SoundManager.instance.PlaySound("Collectable");
                    block.Explode();
                    block.GetComponent<PooledObject>().pool.ReturnObject(block.gameObject);
                }
                PerformMove(false);
                StartCoroutine(ApplyGravityAsync());
            }
        }

        private void PerformMove(bool updateLimits)
        {
        }

        /// <summary>
        /// Drops the hidden board in and sets gameStarted so Update starts taking taps; also checks
        /// popups, shows the banner and counts the level start.
        /// </summary>
        public void StartGame()
        {
            FallDown();
            UpdateLimitText();
            this.gameStarted = true;
            gameUi.CheckPopup();
            AdControl.Instance.ShowBanner();
            UmengDisMgr.Instance.CountOnPeoples("level_startp", MyGameInfo.instance.levelAndTurn);
            UmengDisMgr.Instance.CountOnNumber("level_startu", MyGameInfo.instance.levelAndTurn);
        }

        /// <summary>
        /// 创建红包
        /// </summary>
        private void CheckReplaceRed()
        {
            // Red tiles appear from level startCreate on, on every level divisible by
            // createInvterval: startCreate 3 with interval 2 gives levels 4, 6, 8 and so on. The
            // initNum random indices may repeat, so fewer distinct tiles than initNum can be
            // marked.
            var level = MyGameInfo.instance.Alllevel;// 当前关卡
            Debug.Log("level:" + level);
            if (level >= gameConfig.startCreate)
            {
                if (level % gameConfig.createInvterval == 0)
                {
                    List<int>initRedIndex=new List<int>();
                    
                    
                    for (int i = 0; i < gameConfig.initNum; i++)
                    {
                        initRedIndex.Add(UnityEngine.Random.Range(0, tileEntities.Count));
                    }
                    
                    for (int i = 0; i < gameConfig.initNum; i++)
                    {
                        Debug.Log("CreateRed:"+i);
                        CreateRedTile(initRedIndex[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the cell's ColorTile to show its red look; DestroyBlockAsync checks isRed when that
        /// tile pops.
        /// </summary>
        private void CreateRedTile(int index)
        {
            var ct = tileEntities[index].GetComponent<ColorTile>();
            ct.ShowRed();
        }

        /// <summary>
        /// Marks the level finished so Update ignores taps and CheckEndGame stops checking.
        /// </summary>
        private void EndGame()
        {
            gameFinished = true;
        }

        /// <summary>
        /// Restores the saved score and rebuilds the board without reading the level config again
        /// and without calling UpTiles.
        /// </summary>
        public void RestartGame()
        {
            gameState.score = MyGameInfo.instance.GameScore;
            this.ResetLevelData();
        }

        /// <summary>
        /// Counts currentLimit down by one each second until it reaches zero, refreshing the limit
        /// text each time.
        /// </summary>
        private IEnumerator StartCountdown()
        {
            while (currentLimit > 0)
            {
                currentLimit--;
                UpdateLimitText();
                yield return new WaitForSeconds(1);
            }
        }

        private void CheckEndGames()
        {
        }

        /// <summary>
        /// Stops every running coroutine on this scene before opening the win popup, so pending
        /// falls or checks cannot start after it.
        /// </summary>
        public void EndAwardBoosters()
        {
            StopAllCoroutines();
            this.OpenWinPopup();
        }

        private IEnumerator AwardBoosters()
        {
            yield return new WaitForSeconds(1);
        }

        private IEnumerator OpenWinPopupAsync()
        {
            yield return new WaitForSeconds(endGamePopupDelay);
            this.OpenWinPopup();
        }

        private IEnumerator OpenNoMovesOrTimePopupAsync()
        {
            yield return new WaitForSeconds(endGamePopupDelay);
            this.OpenNoMovesOrTimePopup();
        }

        private IEnumerator OpenLevelGoalsPopupAsync()
        {
            yield return new WaitForSeconds(0.25f);
            // The popup gets the same target value + overlayLevel × 1200 that EndGameAsync
            // compares the score with.
            this.OpenPopup<LevelGoalsPopup>("Popups/LevelGoalsPopup", popup =>
            {
                popup.SetGoals(this.levelConfig.value + overlayLevel * 1200);
            });
        }

        /// <summary>
        /// Closes every open popup, then runs the same reward rule as ClickRedTile. Claiming opens
        /// RedTwoPopup, whose close moves on to NextLevel at once; the other path waits through
        /// NextLevelAnys. Each path may show an interstitial depending on HaveIntAd.
        /// </summary>
        private void OpenWinPopup()
        {
            if (currentPopups.Count > 0)
            {
                // CloseCurrentPopup shrinks the list, so the loop counts down from its size.
                for (int i = currentPopups.Count; i > 0; i--)
                {
                    CloseCurrentPopup();
                }
            }
           
            string openid = "level_up_hb_video";
            string openid2 = "level_up_double_video";
            int reward = 0;
            float videoReward = MyGameInfo.instance.GetRed2();
            float reward_temp= MyGameInfo.instance.GetRed();
            if (MyGameInfo.instance.isFirstRed == 0 &&
                reward_temp != MyGameInfo.instance.newRed)
            {
                reward_temp = reward_temp + reward_temp;
            }
            OpenPopup<OpenRedPopup3>("Popups/OpenRedPopup3", popup =>
            {
                //红包展示数
                UmengDisMgr.Instance.CountOnPeoples("level_hb_show", MyGameInfo.instance.levelAndTurn.ToString());
                popup.OnOpen(openid, reward, videoReward, () =>
                {
                    // 领取红包弹窗  
                    OpenPopup<RedTwoPopup>("Popups/RedTwoPopup", popup2 =>
                    {
                        // 保存红包存储
                        RedSchduleInfoMgr.RedSchdule.AddSchdule(reward_temp);

                        float my_reward = reward + videoReward;
                        if (MyGameInfo.instance.isFirstRed == 0 && my_reward != MyGameInfo.instance.newRed)
                        {
                            my_reward = my_reward + my_reward;
                        }
                        // 显示弹窗
                        popup2.OnOpen(my_reward, openid2,() =>
                        {
                            NextLevel();
                            // 显示插屏
                            if (PuzzleMatchManager.instance.HaveIntAd("level_up_half_int", MyGameInfo.instance.Alllevel))
                            {
                                AdControl.Instance.ShowIntAd("level_up_half_int",null,null);
                            }
                        }, null);
                        //红包领取
                        UmengDisMgr.Instance.CountOnPeoples("level_hb_get", MyGameInfo.instance.levelAndTurn.ToString());
                    }, true);
                }, () =>
                {
                    StartCoroutine(NextLevelAnys());
                    // 显示插屏
                    if (PuzzleMatchManager.instance.HaveIntAd("level_up_int", MyGameInfo.instance.Alllevel))
                    {
                        AdControl.Instance.ShowIntAd("level_up_int", null, null);
                    }
                });
            }, true);
        }

        private void OpenNoMovesOrTimePopup()
        {
            Debug.Log("OpenNoMovesOrTimePopup");
            // The popup receives this scene so its buttons can call back into it.
            this.OpenPopup<NoMovesOrTimePopup>("Popups/NoMovesOrTimePopup", popup =>
            { popup.SetGameScene(this); }, true);
        }

        public void OpenLosePopup() {
            // The fail popup is given the current score.
            this.OpenPopup<FailedPopup>("Popups/FailedPopup", popup =>
            {
                popup.SetScore(this.gameState.score);
            }, true);
        }

        public void Continue()
        {
        }

        /// <summary>
        /// Bounds check on both axes. The x test matters: without it, the left neighbour of a cell
        /// in column 0 would map to the last cell of the row above.
        /// </summary>
        public bool IsValidTileEntity(TileDef tileEntity)
        {
            return (tileEntity.x >= 0 && tileEntity.x < this.width) &&
                   (tileEntity.y >= 0 && tileEntity.y < this.height);
        }

        /// <summary>
        /// Only Block1 to Block6 count; boosters, Stone, Empty, Ball and Collectable are never
        /// offered as hints.
        /// </summary>
        private bool IsColorBlock(TileEntity tileEntity)
        {
            var block = tileEntity as Block;
            return block != null && (
                block.type == BlockType.Block1 || block.type == BlockType.Block2 || block.type== BlockType.Block3 ||
                block.type == BlockType.Block4 || block.type == BlockType.Block5 || block.type == BlockType.Block6
                );
        }

        /// <summary>
        /// Type checks on the TileEntity subclass; a null argument gives false for every one of
        /// these helpers.
        /// </summary>
        private bool IsBoosterBlock(TileEntity tileEntity)
        {
            return tileEntity is Booster;
        }

        private bool IsRedBlock(TileEntity tileEntity)
        {
            return tileEntity is RedTile;
        }


        private bool IsEmptyBlock(TileEntity tileEntity)
        {
            var block = tileEntity as Block;
            return block != null && block.type == BlockType.Empty;
        }

        private bool IsStoneBlock(TileEntity tileEntity)
        {
            var block = tileEntity as Block;
            return block != null && block.type == BlockType.Stone;
        }

        //创建爆炸分数
        private void ShowScoreText(int score, Vector2 pos)
        {
            // Converts the world position to viewport coordinates (0 to 1) and then to an offset
            // from the canvas centre: on a 1080 × 1920 canvas, viewport (0.5, 0.5) gives (0, 0)
            // and (1, 1) gives (540, 960).
            GameObject canvasObj = this.canvas.gameObject;//获取Canvas;
            RectTransform canvasRec = canvas.GetComponent<RectTransform>();//获取Canvas的矩形
            GameObject obj = this.scoreTextPool.GetObject();
            obj.transform.SetParent(canvasObj.transform, false); //设置物体的父对象，不需要本地转换  
            obj.GetComponent<Text>().text = string.Format("{0}", score);// 显示文字
            Vector3 temp = mainCamera.WorldToViewportPoint(pos);
            Vector2 tempPos = new Vector2(temp.x * canvasRec.sizeDelta.x - canvasRec.sizeDelta.x * 0.5f,
                temp.y * canvasRec.sizeDelta.y - canvasRec.sizeDelta.y * 0.5f);
            obj.GetComponent<RectTransform>().anchoredPosition = tempPos;  //设置物体的anchoredPosition属性
            obj.GetComponent<ScoreText>().StartAnimation(false);
        }

        /// <summary>
        /// Same placement as ShowScoreText, but the text comes from showTextPool with a "+" prefix
        /// and plays the ShowText animation.
        /// </summary>
        public void ShowRedAnim(Vector2 pos, int score)
        {
            GameObject canvasObj = this.canvas.gameObject;//获取Canvas;
            RectTransform canvasRec = canvas.GetComponent<RectTransform>();//获取Canvas的矩形
            GameObject obj = this.showTextPool.GetObject();
            obj.transform.SetParent(canvasObj.transform, false); //设置物体的父对象，不需要本地转换  
            obj.GetComponent<Text>().text = string.Format("+{0}", score);// 显示文字
            Vector3 temp = mainCamera.WorldToViewportPoint(pos);
            Vector2 tempPos = new Vector2(temp.x * canvasRec.sizeDelta.x - canvasRec.sizeDelta.x * 0.5f,
                temp.y * canvasRec.sizeDelta.y - canvasRec.sizeDelta.y * 0.5f);
            obj.GetComponent<RectTransform>().anchoredPosition = tempPos;  //设置物体的anchoredPosition属性
            obj.GetComponent<ShowText>().StartAnimation();
        }

        private void UpdateLimitText()
        {
        }

        /// <summary>
        /// Settings and pause only open when no popup is showing and no booster or fall animation
        /// is running.
        /// </summary>
        public void OnSettingsButtonPressed()
        {
            if (this.currentPopups.Count == 0 && !this.gameMoveinge)
            {
                this.OpenPopup<SettingPopup>("Popups/SettingPopup");
            }
        }

        public void OnPauseButtonPressed()
        {
            if (this.currentPopups.Count == 0 && !this.gameMoveinge)
            {
                this.OpenPopup<PausePopup>("Popups/PausePopup");
            }
        }

        private void SetPurchasableBoostersData()
        {
        }

        public void OnBooster1ButtonPressed()
        {
        }

        public void OnBooster2ButtonPressed()
        {
        }

        public void OnBooster3ButtonPressed()
        {
        }

        public void OnBooster4ButtonPressed()
        {
        }

        /// <summary>
        /// Reads the stock from PlayerPrefs key num_boosters_ plus the type's integer value,
        /// defaulting to 3. With stock left, booster mode starts. At zero, a rewarded ad is shown,
        /// and after it the stock is set back to 3 and AcquirePopup opens.
        /// </summary>
        private void OnBoosterButtonPressed(BuyBoosterButton button)
        {
            if (currentlyAwardingBoosters || gameFinished) {
                return;
            }
            var playerPrefsKey =  string.Format("num_boosters_{0}", (int)button.boosterType);
            var numBoosters = PlayerPrefs.GetInt(playerPrefsKey,3);

            string openid = "";
            if (button.boosterType == BoosterType.HorizontalBomb)
            {
                openid = "dj_yh_video";
            }
            if (button.boosterType == BoosterType.VerticalBomb)
            {
                openid = "dj_yl_video";
            }
            if (button.boosterType == BoosterType.Dynamite)
            {
                openid = "dj_zd_video";
            }
            if (button.boosterType == BoosterType.ColorBomb)
            {
                openid = "dj_xx_video";
            }
            if (numBoosters == 0)
            {
                AdControl.Instance.ShowRwAd(openid, () =>
                {
                    OpenPopup<AcquirePopup>("Popups/AcquirePopup", popup =>
                    {
                        popup.SetBooster(button.boosterType, 3);
                    }, true);
                    PlayerPrefs.SetInt(playerPrefsKey, 3);
                    button.UpdateAmount(3);
                }, null, null);
            }
            else
            {
                EnableBoosterMode(button);
            }
          
        }

        /// <summary>
        /// Remembers the button and fades the overlay in.
        /// </summary>
        public void EnableBoosterMode(BuyBoosterButton boosterButton)
        {
            boosterMode = true;
            currentBoosterButton = boosterButton;
            FadeInInGameBoosterOverlay();
        }

        /// <summary>
        /// Fades the panel and text in over 0.4 s; the panel only starts blocking raycasts once the
        /// fade completes, and the tween id is kept for cancelling.
        /// </summary>
        private void FadeInInGameBoosterOverlay()
        {
            var tween = LeanTween.value(ingameBoosterPanel.gameObject, 0.0f, 1.0f, 0.4f).setOnUpdate(
                (float value) =>
                {
                    ingameBoosterPanel.GetComponent<CanvasGroup>().alpha = value;
                    ingameBoosterText.GetComponent<CanvasGroup>().alpha = value;
                });
            tween.setOnComplete(() =>
            {
                ingameBoosterPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            });
            ingameBoosterBgTweenId = tween.id;
        }

        /// <summary>
        /// Cancels any fade-in still running so the two tweens do not fight over the alpha, then
        /// fades out over 0.2 s and stops blocking raycasts at the end.
        /// </summary>
        private void FadeOutInGameBoosterOverlay()
        {
            LeanTween.cancel(this.ingameBoosterBgTweenId, false);
            var tween2 = LeanTween.value(ingameBoosterPanel.gameObject, 1, 0.0f, 0.2f).setOnUpdate(
                (float value) =>
                {
                    ingameBoosterPanel.GetComponent<CanvasGroup>().alpha = value;
                    ingameBoosterText.GetComponent<CanvasGroup>().alpha = value;
                });
            tween2.setOnComplete(() =>
            {
                ingameBoosterPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            });
        }

        public void OnWD()
        {
            // Opens WithdrawPopup.
            this.OpenPopup<WithdrawPopup>("Popups/WithdrawPopup", null, true);
        }

        /// <summary>
        /// Three-step tutorial run in order by NextStep; StartGuide opens the guide panel and runs
        /// the first step once it exists.
        /// </summary>
        private void Level1Guide()
        {
            guideSteps = new List<Action>();
            guideSteps.Add(Step1);
            guideSteps.Add(Step2);
            guideSteps.Add(Step3);
            currSteps = 0;
            StartGuide();
        }

        /// <summary>
        /// Two-step tutorial for Collectable tiles, set up the same way as Level1Guide.
        /// </summary>
        private void BottonPropGuide()
        {
            guideSteps = new List<Action>();
            guideSteps.Add(StepBottonProp);
            guideSteps.Add(StepBottonProp2);
            currSteps = 0;
            StartGuide();
        }

        /// <summary>
        /// Runs the current step and advances; once past the last step it ends the guide. With
        /// Level1Guide, opening the panel runs Step1, the tap on the group runs Step2, a continue
        /// tap runs Step3, and the next board tap ends the guide.
        /// </summary>
        private void NextStep()
        {
            if (guideSteps == null || currSteps >= guideSteps.Count)
            {
                EndGuide();
                return;
            }
            guideSteps[currSteps]();
            currSteps++;
        }

        /// <summary>
        /// isGuide is set at once so Update switches to guide input even before the panel callback
        /// has run the first step.
        /// </summary>
        private void StartGuide()
        {
            CloseCurrentPopup();
            this.OpenGuide<UIGuidePanel>("Popups/UIGuidePanel", popup =>
            {
                guidePopup = popup;
                NextStep();
            });
            isGuide = true;
        }

        /// <summary>
        /// Destroys the guide panel object and switches guide input off, so the next tap goes back
        /// to normal play.
        /// </summary>
        private void EndGuide()
        {
            Destroy(guidePopup.gameObject);
            isGuide = false;
            isClickGoon = false;
            guidePanel.SetActive(false);
        }

        /// <summary>
        /// Dims the board, picks a hint group and lifts its sprites to sortingOrder 2500 and 2501
        /// and z -2 so they show above the dim panel, then points the finger at the first tile. A
        /// group must be found, since index 0 is read.
        /// </summary>
        private void Step1()
        {
            guidePopup.ShowGuideView(guidePopup.defultRect);
            guidePopup.guideView.SetAllTransparency();
            guidePopup.clickGoOn.SetActive(false);
            guidePanel.SetActive(true);
            guidePanel.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.47058824f);
            HighlightRandomMatch();
            foreach (var b in suggestedMatchBlocks)
            {
                b.GetComponent<SpriteRenderer>().sortingOrder = 2500;
                b.transform.Find("GameObject").GetComponent<SpriteRenderer>().sortingOrder = 2501;
                b.transform.position = b.transform.position + new Vector3(0, 0, -2);
            }
            guidePopup.StartFingerAnim(suggestedMatchBlocks[0].transform);
        }

        /// <summary>
        /// Turns on continue-by-tap, shows the goal text, hides the finger, makes the dim panel
        /// transparent and moves the hint sprites back to the "Game" sorting layer.
        /// </summary>
        private void Step2()
        {
            isClickGoon = true;
            guidePopup.guideView.SetDefultTransparency();
            guidePopup.SetText("收集目标元素通关游戏");
            guidePopup.clickGoOn.SetActive(true);
            guidePopup.hintObj.transform.localPosition = Vector3.zero;
            guidePopup.CloseFingerAnim();
            guidePanel.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            foreach (var b in suggestedMatchBlocks)
            {
                b.GetComponent<SpriteRenderer>().sortingLayerName = "Game";
                b.transform.Find("GameObject").GetComponent<SpriteRenderer>().sortingLayerName = "Game";
            }
        }

        /// <summary>
        /// Clears continue mode, hides the dim panel, points the finger at a newly picked hint
        /// group and closes the hint text and guide view.
        /// </summary>
        private void Step3()
        {
            
            isClickGoon = false; 
            guidePanel.SetActive(false);
            HighlightRandomMatch();
            guidePopup.StartFingerAnim(suggestedMatchBlocks[0].transform);
            guidePopup.hintObj.SetActive(false);
            guidePopup.CloseGuideView();
        }

        /// <summary>
        /// Like Step1, but the hint is limited to a Block1 group with at least one ice-free tile;
        /// the first Collectable tile is lifted to the "UI" layer, and without one the guide ends
        /// at once.
        /// </summary>
        private void StepBottonProp()
        {
            guidePopup.ShowGuideView(guidePopup.defultRect);
            
            guidePopup.SetText("消除该元素下方的方块，使其掉落至底部并收集。");
            guidePopup.guideView.SetAllTransparency();
            guidePopup.clickGoOn.SetActive(false);
            guidePanel.SetActive(true);
            guidePanel.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.47058824f);
            HighlightMatch(BlockType.Block1);
            foreach (var b in suggestedMatchBlocks)
            {
                b.GetComponent<SpriteRenderer>().sortingOrder = 2500;
                b.transform.Find("GameObject").GetComponent<SpriteRenderer>().sortingOrder = 2501;
                b.transform.position = b.transform.position + new Vector3(0, 0, -2);
            }
            guidePopup.StartFingerAnim(suggestedMatchBlocks[0].transform);

            var door = tileEntities.Find(x => x.GetComponent<Block>() != null && x.GetComponent<Block>().type == BlockType.Collectable);
            if (door != null)
            {
                door.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
            }
            else
            {
                EndGuide();
            }
        }

        /// <summary>
        /// Puts the hint tiles and the Collectable back on the "Game" layer, then ends the guide.
        /// </summary>
        private void StepBottonProp2()
        {
            isClickGoon = true;
            foreach (var b in suggestedMatchBlocks)
            {
                b.GetComponent<SpriteRenderer>().sortingLayerName = "Game";
                b.transform.Find("GameObject").GetComponent<SpriteRenderer>().sortingLayerName = "Game";
            }

            var door = tileEntities.Find(x => x.GetComponent<Block>() != null && x.GetComponent<Block>().type == BlockType.Collectable);
            if (door != null)
            {
                door.GetComponent<SpriteRenderer>().sortingLayerName = "Game";
            }
            EndGuide();
        }


        /// <summary>
        /// Hides the finger and dim panel, moves the first booster on the board back to the "Game"
        /// layer and ends the guide.
        /// </summary>
        private void StepBottonProp3()
        {
            guidePopup.CloseFingerAnim();
            guidePanel.SetActive(false);
            var d = tileEntities.Find(x => x.GetComponent<Booster>() != null);
            if (d != null)
            {
                d.GetComponent<SpriteRenderer>().sortingLayerName = "Game";
            }
            EndGuide();
        }
    }
}
