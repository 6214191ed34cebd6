/*
 * Runs the game's run loop. On Start it sets up the level managers on the same object, then
 * prepares each run, waits for the start menu to close, unpauses and activates the coin. Reaching
 * the finish or dying starts a handler coroutine that raises events, sends segment analytics and
 * passes control to the interface for the completed menu, revive offer or failure screen.
 * Segment-tracking fields are shared state: every new or retried run resets them, and the coin's
 * segment-entry event updates them. Pausing is tied to Time.timeScale, the back button and
 * application-pause signals.
 */
using System;
using System.Collections;
using CoinRush.CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Logging;
using Cinemachine;
using HyperCasual;
using HyperCasual.Data;
using HyperCasual.Extensions;
using HyperCasual.Player;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace CoinRush.Components {
    /// <summary>
    /// Manages flow of the game
    /// </summary>
    public class RunManager : MonoBehaviour {

        #region Fields

        /// <summary>
        /// Awake checks this through ValidateType; Endless throws there before Instance is
        /// assigned, so Instance stays null in that case.
        /// </summary>
        public RunType RunType;
        public RunStartType StartType;
        /// <summary>
        /// Counts levels chained through InitializeNextRun; retry and revive set it back to 0.
        /// While it is nonzero, ResetCoin leaves the coin's position and speed alone and the
        /// joystick is not reconnected.
        /// </summary>
        public int ConsecutiveRuns;

        /// <summary>
        /// Written only by UpdateCurrentLevelProgress, from
        /// LevelProgressDisplay.ReportCurrentProgress.
        /// </summary>
        public float currentLevelProgress;

        /// <summary>
        /// Chooses the start sounds in InitializeRun: StartNextLevel sets Next, and Start and
        /// HandleRunFailed set New.
        /// </summary>
        public LevelType levelType = LevelType.New;
        private bool gamePaused;

        /// <summary>
        /// Closing rate-us reopens the level completed menu only when this is false.
        /// </summary>
        private bool rateUsShownFromButton;
        /// <summary>
        /// Start position of the last entered segment, set after EnteringSegment is raised, so
        /// listeners to that event still read the previous segment's value.
        /// </summary>
        private Vector3 coinStartPos;
        private string lastActiveSegment;
        /// <summary>
        /// Name of the segment SetSegmentName last handled, used to ignore repeated entry events
        /// for it; resets empty it so the first entry after a reset is processed.
        /// </summary>
        private string segmentReseter = string.Empty;
        /// <summary>
        /// Segment before the last one, reported with failure analytics; empty while the coin is at
        /// StartSegment.
        /// </summary>
        private string preLastActiveSegment = string.Empty;

        private AdState _ad_state;

        private LevelInterfaceManager levelInterfaceManager;

        /// <summary>
        /// Set when the run completes and cleared on the next segment entry, so the back button and
        /// app pause cannot pause the finish sequence.
        /// </summary>
        private bool pauseBlocked;
        /// <summary>
        /// Count of distinct segments entered since the last reset, sent with failure analytics.
        /// </summary>
        private int segmentIndex = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Assigned in Awake; if several instances wake, the last one wins.
        /// </summary>
        public static RunManager Instance { get; private set; }
        public static bool Exist { get { return Instance != null; } }
        /// <summary>
        /// Looks up a component on the Instance's GameObject, so Instance must already be assigned.
        /// </summary>
        public static T Get<T>() where T : Component => Instance.GetComponent<T>();

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler, so ResetCoinRevive can invoke it when no one has
        /// subscribed.
        /// </summary>
        public static event Action CoinRevived = () => { };
        public event EventHandler GameInitializing;
        public event EventHandler GameInitialized;
        public event EventHandler RunInitializing;
        public event EventHandler RunInitialized;
        public event EventHandler RunStarting;
        public event EventHandler RunCompleted;
        public event EventHandler RunFailed;
        public event EventHandler RunFinished;
        public event EventHandler EnteringSegment;

        #endregion

        #region Methods

        #region Life Cycle

        /// <summary>
        /// Polls Escape every frame; Unity also reports the Android back button as Escape.
        /// </summary>
        public void Update() {
            CheckBackButtonPressed();
        }

        private void CheckBackButtonPressed() {
            if (Input.GetKeyDown(KeyCode.Escape)) HandleBackPressed();
        }

        public bool IsPauseBlocked() {
            return pauseBlocked;
        }

        /// <summary>
        /// Relies on levelInterfaceManager, which InitializeGame assigns one frame after Start. The
        /// case is picked by which UI is visible: the start menu goes to the interface, the in-run
        /// HUD pauses unless blocked, and anything else unpauses if needed and goes to the
        /// interface.
        /// </summary>
        private void HandleBackPressed() {
            if (levelInterfaceManager.StartRunMenu.activeSelf) {
                LevelInterfaceManager.Instance.HandleBackButton();
            }
            else if (levelInterfaceManager.LevelHud.activeSelf && !pauseBlocked) {
                Debug.Log("BackButtonPressed: IN GAME");
                PauseGame(true);
            }
            else {
                // With settings open over the pause HUD, back only reaches the interface and the
                // game stays paused.
                if (levelInterfaceManager.PauseHud.activeSelf && !levelInterfaceManager.SettingsMenu.activeSelf) {
                    PauseGame(false);
                }
                LevelInterfaceManager.Instance.HandleBackButton();
            }
        }

        private void HandleGamePauseBackButton() {
            gamePaused = !gamePaused;
            PauseGame(gamePaused);
        }

        /// <summary>
        /// A time scale of 0 also stops scaled waits such as the 1.6 second delay in
        /// HandleRunFailed, while yields of null, WaitWhile and WaitForSecondsRealtime keep
        /// running.
        /// </summary>
        public void PauseGame(bool shouldPause) {
            gamePaused = shouldPause;

            if (gamePaused) {
                Time.timeScale = 0;
                levelInterfaceManager.HandlePause();
                SoundManager.Instance.PauseSoundEffects();
            }
            else {
                Time.timeScale = 1;
                levelInterfaceManager.EnablePauseButton();
                SoundManager.Instance.UnPauseSoundEffects();
            }
        }

        /// <summary>
        /// Called by Unity when the app loses focus and through PSDKWrapper.PauseGameMusicEvent. It
        /// pauses only during an unblocked run and never unpauses on resume.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus) {
            if (levelInterfaceManager != null && pauseStatus == true
                && levelInterfaceManager.LevelHud.activeSelf && !pauseBlocked) {
                PauseGame(true);
            }
        }

        /// <summary>
        /// Both static subscriptions made here are removed in OnDestroy.
        /// </summary>
        public void Awake() {
            LevelProgressDisplay.ReportCurrentProgress += UpdateCurrentLevelProgress;
            Debug.LogFormat("RunManager::Waking Up");
            ValidateType();

            PSDKWrapper.PauseGameMusicEvent += OnApplicationPause;

            ConsecutiveRuns = 0;
            Instance = this;
        }

        public void Start() {
            Debug.LogFormat("RunManager::Starting");
            // StartCoroutine runs InitializeGame up to its first yield, so GameInitializing is
            // raised before levelType is set on the next line.
            StartCoroutine(InitializeGame());
            levelType = LevelType.New;
        }

        public UnityEngine.Vector3 GetLastCoinPosition() {
            return coinStartPos;
        }

        /// <summary>
        /// Rewinds the layout to segment 0 but keeps ConsecutiveRuns.
        /// </summary>
        public void InitializeNewRun() {
            Debug.LogFormat("RunManager::Starting New Run");
            StartType = RunStartType.New;
            this.GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(0);
            StartCoroutine(InitializeRun());
        }

        public void InitializeRetryRun() {
            StartCoroutine(InitializeRetryCoroutine());
        }

        /// <summary>
        /// Freezes time at once; InitializeRun unpauses after the start menu hides. The layout's
        /// segment index is not reset, so the run goes on from where the coin died.
        /// </summary>
        public void InitializeReviveRun() {
            Time.timeScale = 0;
            Debug.LogFormat("RunManager::Retrying Last Run");
            ConsecutiveRuns = 0;
            StartType = RunStartType.Revive;
            StartCoroutine(InitializeRun());
        }

        IEnumerator InitializeRetryCoroutine() {
            // Waits one frame before resetting.
            yield return null;

            Debug.LogFormat("RunManager::Retrying Last Run");
            ConsecutiveRuns = 0;
            StartType = RunStartType.Retry;
            this.GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(0);
            StartCoroutine(InitializeRun());
        }

        /// <summary>
        /// The layout's segment index is not rewound, and the higher count makes ResetCoin keep the
        /// coin where it is.
        /// </summary>
        public void InitializeNextRun() {
            Debug.LogFormat("RunManager::Starting Next Run");
            ConsecutiveRuns++;
            StartType = RunStartType.New;
            StartCoroutine(InitializeRun());
            SoundManager.Instance.PlaySound("NextLevel");
        }

        /// <summary>
        /// Fetches the interface after one frame. It subscribes the coin's finish and death events
        /// once for the whole game, with each firing starting a handler coroutine, then sets up the
        /// level managers.
        /// </summary>
        IEnumerator InitializeGame() {
            Debug.LogFormat("RunManager::Initializing Game");
            this.Raise(GameInitializing);
            yield return null;
            levelInterfaceManager = LevelInterfaceManager.Instance;

            this.LoadPlayer();

            Coin.Instance.ReachedFinishLine += (sender, args) => StartCoroutine(HandleRunCompleted());
            Coin.Instance.Died += (sender, args) => StartCoroutine(HandleRunFailed());

            levelInterfaceManager.Initialize();
            this.GetComponent<LevelFunnelManager>().Initialize();
            this.GetComponent<LevelLayoutManager>().Initialize();
            this.GetComponent<LevelCamaraManager>().Initialize();
            this.GetComponent<NativeCampaignManager>().Initialize();
            InitializeBackgroundElements();
            InitializeNewRun();
            // InitializeNewRun has already run InitializeRun up to its first yield, so the game
            // waits paused until InitializeRun unpauses it after the start menu closes.
            PauseGame(true);
            this.Raise(GameInitialized);
        }

        /// <summary>
        /// Resets the interface, funnel and layout for the run, then places the coin. It waits for
        /// the start menu, plays sounds and unpauses, and a frame later activates the coin and
        /// subscribes to segment entries.
        /// </summary>
        IEnumerator InitializeRun() {
            Debug.LogFormat("RunManager::Initializing Run");
            this.Raise(RunInitializing);
            yield return null;
            levelInterfaceManager.InitializeForRun();
            this.GetComponent<LevelFunnelManager>().InitializeForRun();
            this.GetComponent<LevelLayoutManager>().InitializeForRun();

            // A revive keeps lastActiveSegment and segmentIndex, so analytics go on counting from
            // the segment where the coin died.
            if (StartType == RunStartType.Revive) {
                ResetCoinRevive();
            }
            else {
                ResetCoin();
            }

            this.Raise(RunInitialized);
            PSDKWrapper.Instance.ShowBanner();

            var start_menu = levelInterfaceManager.StartRunMenu;
            // Checked every frame, and unaffected by the zero time scale set in InitializeGame or
            // InitializeReviveRun.
            yield return new WaitWhile(() => start_menu.activeSelf);

            if (levelType == LevelType.New) {
                SoundManager.Instance.PlayConflictingSound("StartLand");
            }
            else if (levelType == LevelType.Next) {
                SoundManager.Instance.PlayConflictingSound("NextLevel");
            }

            if (levelType == LevelType.New) {
                // Only New levels start the roll loop here; for Next levels HandleEndTunnel starts
                // it.
                SoundManager.Instance.PlayLoopSound("CoinRoll");
            }

            PauseGame(false);

            levelInterfaceManager.InitializeInRun();
            this.GetComponent<LevelLayoutManager>().InitializeInRun();
            yield return null;

            Coin.Instance.Activate();
            ConnectJoystickOnNewRun();
            this.Raise(RunStarting);
            // Every run subscribes, so the handler from an earlier run is taken off first and each
            // entry calls HandleEnteringSegment once.
            Coin.Instance.EnteringSegment -= HandleEnteringSegment;
            Coin.Instance.EnteringSegment += HandleEnteringSegment;
            SendDeltaEvent.MissionStarted();
        }

        public void LoadPlayer() {
            Coin.Instance.SetNewModelAndMaterial();
        }


        /// <summary>
        /// Clearing pauseBlocked lets pausing work again once the coin moves on after a completion.
        /// </summary>
        private void HandleEnteringSegment(object sender, ValueArgs<Segment> args) {
            pauseBlocked = false;

            var lastSegment = args.Target;
            SetSegmentName(lastSegment);

            this.Raise(EnteringSegment);
            coinStartPos = lastSegment.StartPos.position;
        }

        /// <summary>
        /// Example after a reset (last "StartSegment", previous empty, index 0): entering "A" gives
        /// index 1, previous "StartSegment", last "A". Entering "A" again is ignored. Entering "B"
        /// gives index 2, previous "A", last "B". Entering a segment named "Segment" resets last to
        /// "StartSegment", previous to empty and index to 0.
        /// </summary>
        private void SetSegmentName(Segment lastSegment) {

            if (this.segmentReseter == lastSegment.transform.name) {
                return;
            }

            this.segmentReseter = lastSegment.transform.name;

            if (this.GetLastActiveSegment() != lastSegment.transform.name) {
                segmentIndex++;
            }

            this.SetPreviousLastActiveSegment(lastSegment.transform.name);

            this.SetLastActiveSegment(lastSegment.transform.name);

            if (lastSegment.transform.name == "Segment") {
                lastActiveSegment = string.Empty;
                SetPreviousLastActiveSegment("StartSegment");
                this.SetLastActiveSegment("StartSegment");
                segmentIndex = 0;
            }

            Debug.Log("++++Last Segment ::" + lastActiveSegment);
        }

        public string GetLastActiveSegment() {
            return this.lastActiveSegment;
        }

        /// <summary>
        /// The argument is only compared with "StartSegment"; otherwise the current last name is
        /// copied, so this must be called before SetLastActiveSegment.
        /// </summary>
        public void SetPreviousLastActiveSegment(string name) {
            if (name == "StartSegment") {
                preLastActiveSegment = string.Empty;
                return;
            }

            preLastActiveSegment = this.lastActiveSegment;
        }

        public void SetLastActiveSegment(string name) {
            this.lastActiveSegment = name;
        }

        public int GetSegmentIndex() {
            return segmentIndex;
        }

        private void InitializeBackgroundElements() {
            // GetComponentsInChildren without arguments returns only active components.
            foreach (var element in GetComponentsInChildren<RandomizeTransformData>()) {
                element.Initialize();
            }
        }

        /// <summary>
        /// Only the first run of a chain reconnects the joystick, passing it a zero touch position.
        /// </summary>
        private void ConnectJoystickOnNewRun() {
            if (ConsecutiveRuns == 0) {
                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);
            }
        }

        /// <summary>
        /// Every run rewinds segment tracking to "StartSegment" and index 0, but only the first run
        /// of a chain moves the coin back to the layout's start position and resets its forward
        /// speed.
        /// </summary>
        private void ResetCoin() {
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;

            if (ConsecutiveRuns != 0) return;
            var coinStartPosition = this.GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
            Coin.Instance.ResetForwardSpeed();
            Coin.Instance.ResetTransform(coinStartPosition);
        }

        /// <summary>
        /// Unlike ResetCoin, this keeps lastActiveSegment and segmentIndex. Re-entering the death
        /// segment clears the blank segmentReseter check, but it matches lastActiveSegment, so the
        /// index does not grow. The coin is placed at the layout's common start position.
        /// </summary>
        private void ResetCoinRevive() {
            CoinRevived();
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");

            if (ConsecutiveRuns != 0) return;

            var coinStartPosition = new Vector3(coinStartPos.x, coinStartPos.y + 1f, coinStartPos.z);
            coinStartPosition = this.GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
            Coin.Instance.ResetForwardSpeed();
            Coin.Instance.ResetTransform(coinStartPosition);
        }

        public void CoinFell() {
            GameStateManager.gameStateManager.EndGame();
        }

        private void ValidateType() {
            if (RunType == RunType.Endless)
                throw new NotImplementedException("endless mode is not currently supported");
        }

        /// <summary>
        /// The order is: one frame, stop the roll sound, analytics, 1.6 scaled seconds, joystick
        /// off, events, 0.1 real seconds, the revive or failure UI, and then the layout's failure
        /// handling.
        /// </summary>
        private IEnumerator HandleRunFailed() {
            yield return null;
            SoundManager.Instance.StopSound("CoinRoll");

            // lastActiveSegment has no initializer, so it is null until the first reset.
            string last = this.GetLastActiveSegment() ?? "StartSegment";
            SendDeltaEvent.LogSegmentsInfo(last, preLastActiveSegment, segmentIndex);
            SendDeltaEvent.MissionFailed();

            levelType = LevelType.New;
            Debug.LogFormat("RunManager::Handling Run Failed");
            Debug.Log("+coin fail segment: " + this.GetComponent<LevelLayoutManager>().CurrentSegmentIndex);
            yield return new WaitForSeconds(1.6f);

            Joystick.Instance.Disconnect();

            this.Raise(RunFailed);
            this.Raise(RunFinished);

            yield return new WaitForSecondsRealtime(0.1f);
            yield return StartCoroutine(CheckForRevive());

            this.GetComponent<LevelLayoutManager>().HandleRunFailed();

            yield return null;
        }

        /// <summary>
        /// A revive is offered only if the dying run was not itself a revive and more than 30
        /// percent was covered. For example, 40 offers one, while exactly 30 goes straight to
        /// failure.
        /// </summary>
        public IEnumerator CheckForRevive() {
            if (StartType != RunStartType.Revive && CheckLevelCompletedPercentage() > 30) {
                levelInterfaceManager.HandleRunRevive();
            }
            else {
                SendRunFailed();
            }
            yield return null;
        }

        public void SendRunFailed() {
            levelInterfaceManager.HandleRunFailed();
        }

        /// <summary>
        /// The coin's z divided by LevelSize is clamped to 0 to 1 and truncated. For example, z
        /// 33.7 of 100 gives 33, z -5 gives 0, and z 250 of 200 gives 100. A zero size with
        /// positive z gives infinity and so 100, while NaN fails the comparison and gives 0.
        /// </summary>
        private int CheckLevelCompletedPercentage() {
            var playerDistance = Coin.Instance.transform.position.z;
            var levelSize = this.GetComponent<LevelLayoutManager>().LevelSize;
            float objectDistance = playerDistance / levelSize;
            objectDistance = objectDistance >= 0 ? objectDistance <= 1 ? objectDistance : 1 : 0;
            return (int) (objectDistance * 100);
        }

        /// <summary>
        /// Blocks pausing for the rest of the finish, raises the events, and waits on
        /// LevelFinishManager.HandleCoin before the funnel, trail and completed menu steps.
        /// </summary>
        private IEnumerator HandleRunCompleted() {
            pauseBlocked = true;
            SendDeltaEvent.MissionCompleted();
            Debug.LogFormat("RunManager::Handling Run Completed");
            this.Raise(RunCompleted);
            this.Raise(RunFinished);
            yield return GetComponent<LevelFinishManager>().HandleCoin();
            this.GetComponent<LevelFunnelManager>().HandleRunCompleted();
            Coin.Instance.ToggleTrailRenderer(false);
            levelInterfaceManager.ShowLevelCompletedMenu();
            yield return null;
        }

        public void ShowRateUs(bool fromButton = false) {
            rateUsShownFromButton = fromButton;
            levelInterfaceManager.HandleRateUs();

        }

        public void HandleRateUsClosed() {
            if (rateUsShownFromButton) return;
            LevelInterfaceManager.Instance.ShowLevelCompletedMenu();
        }

        /// <summary>
        /// Marks the level as Next so InitializeRun skips the roll loop, which HandleEndTunnel
        /// restarts when the coin enters the end tunnel.
        /// </summary>
        public void StartNextLevel() {
            levelType = LevelType.Next;
            StartCoroutine(PerformLoad());
            this.GetComponent<LevelLayoutManager>().EndSegment.EndTunnel.Entered += HandleEndTunnel;
        }

        private void HandleEndTunnel(object sender, EventArgs args) {
            SoundManager.Instance.PlayLoopSound("CoinRoll");
        }

        private IEnumerator PerformLoad() {
            // The end segment is moved before the next run is set up.
            yield return this.GetComponent<LevelFinishManager>().ResetEndSegmentLocation();
            InitializeNextRun();
        }

        /// <summary>
        /// StopAllCoroutines halts every coroutine on this component, including a waiting
        /// InitializeRun or failure handler, before the state is reset as in ResetCoin. Time scale
        /// is left as it is; InitializeRun unpauses once the start menu is hidden.
        /// </summary>
        public void RetryFromPause() {
            StopAllCoroutines();

            SoundManager.Instance.StopSound("CoinRoll");
            Coin.Instance.CancelInvoke();
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;
            CameraController.Instance.EndShakeCamera();

            this.GetComponent<LevelLayoutManager>().HandleRunFailed();

            InitializeRetryRun();
        }

        /// <summary>
        /// Removes the static subscriptions, so those events no longer call this destroyed
        /// instance.
        /// </summary>
        private void OnDestroy() {
            LevelProgressDisplay.ReportCurrentProgress -= UpdateCurrentLevelProgress;
            PSDKWrapper.PauseGameMusicEvent -= OnApplicationPause;
        }

        private void UpdateCurrentLevelProgress(float current_progress) {
            currentLevelProgress = current_progress;
        }
        #endregion

        #endregion
    }
}
