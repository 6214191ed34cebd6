using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Enums;
using CoinRush.Skins;
using CoinRush.UIComponents;
using HyperCasual.PsdkSupport;
using HyperCasualCore.Components.DebugComponents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// What a player does and sees, through the scene the start builds; then the rules that play rests on.
public class GameTests : GameFixture
{
    /// <summary>
    /// The coin's resting spot before a run; launch, retry, restart and revive all return it here.
    /// </summary>
    static readonly Vector3 CoinStart = new Vector3(0, 0.5f, -1);

    /// <summary>
    /// The virtual camera on target i of the level camera manager; an index past its targets
    /// throws.
    /// </summary>
    static CinemachineVirtualCamera Camera(int i) => Run.GetComponent<LevelCamaraManager>().Targets[i].GetComponent<CinemachineVirtualCamera>();
    /// <summary>
    /// Searches inactive children too; First throws when no text of that name exists, so the test
    /// fails at once.
    /// </summary>
    static string Tmp(GameObject screen, string name) => screen.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == name).text;

    // Rolls on and steers into the block at x -3.5..-0.5 of the Blocks segment; it dies there.
    static void HitBlock()
    {
        // Tap starts the run. The touch at 540 anchors the stick, and the one at 510, 30 px to its
        // left, steers left into the block. After at most 4 s the finger lifts even if the coin
        // still lives.
        Tap();
        Touch(540);
        Touch(510);
        WaitFor(() => !Coin.alive, 4);
        Release();
    }

    /// <summary>
    /// Fails the test unless the completed menu opens within 15 s of frames.
    /// </summary>
    static void Finish() => Assert.True(WaitFor(() => Ui.LevelCompletedMenu.activeSelf, 15));

    [Fact]
    public void Launch_ReadsSavedLevel_BuildsItsLayout_ShowsBanner_WaitsPausedAtStartMenu()
    {
        // Level index 1 is saved, and the fixture's SDK file answers funnel B, so the run uses
        // LevelListB.
        Saved(1);
        Start();
        var funnel = Run.GetComponent<LevelFunnelManager>();
        Assert.Equal(1, funnel.CurrentLevel);
        Assert.Equal("LevelListB", funnel.LevelList.name);
        // A second copy of the level-list config (the scene loaded again) keeps the answer's list.
        new GameObject("ABTest").AddComponent<LevelOptimizationConfig>();
        Assert.Equal("LevelListB", LevelOptimizationConfig.Instance.LevelsList.name);
        // Funnel B's first generator: two segments of the easy list, then the end.
        Assert.Equal(3, Layout.LayoutTemplate.Count);
        Assert.All(Layout.LayoutTemplate.Take(2), s => Assert.Contains(s.name, new[] { "Blocks", "Mover", "Plain" }));
        Assert.NotNull(Layout.Layout[0].GetComponent<LevelNewStartSegment>());
        Assert.Equal("End", Layout.EndSegment.name);
        Assert.Equal("Dusk", Layout.ColorScheme.name);
        Assert.Equal(Layout.ColorScheme.BackgroundColor, UnityEngine.Camera.main.backgroundColor);
        Assert.Equal(CoinStart, Coin.transform.position);
        Assert.True(Has("Psdk ads: banner shown"));
        Assert.True(Ui.StartRunMenu.activeSelf);
        Assert.Empty(Ui.activeScreens);
        // Time stands still at the start menu until the first touch.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Touch_ClosesStartMenu_OpensHudAndTutorial_RollsTheCoin()
    {
        Start(Plain);
        Tap();
        Wait(0.5f);
        Assert.False(Ui.StartRunMenu.activeSelf);
        Assert.Same(Ui.LevelHud, Top);
        Assert.True(Ui.TutorialHud.activeSelf);
        Assert.True(Coin.alive);
        Assert.True(Coin.transform.position.z > 2);
        Assert.True(Joystick.Instance.Connected);
        Assert.Equal(1, Time.timeScale);
        // Saved level 0 is reported as mission 1: the ids are one-based.
        Assert.Contains("\"missionID\":\"1\",\"missionName\":\"1\",\"missionStartedType\":\"new\"", Line("missionStarted"));
    }

    [Fact]
    public void SidewaysDrag_TurnsTheCoinThatWay_ReleaseKeepsTheHeading()
    {
        Start(Plain);
        Tap();
        Touch(540);
        Touch(585);
        Wait(0.8f);
        var heading = Coin.transform.eulerAngles.y;
        // 45 px right of the anchor turns the coin to 13.5°, and 75 px left turns it to 337.5°,
        // which is 22.5° left as eulerAngles wraps at 360: 0.3° per pixel either way.
        Assert.Equal(13.5f, heading, 1);
        Assert.True(Coin.transform.position.x > 1);
        Release();
        // With the finger up the heading holds, to two decimal places.
        Wait(0.3f);
        Assert.Equal(heading, Coin.transform.eulerAngles.y, 2);
        Touch(540);
        Touch(465);
        Wait(0.8f);
        Assert.Equal(337.5f, Coin.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void SegmentEntries_AreCounted_ProgressRises_DebugViewShowsThem()
    {
        DevelopmentBuild();
        Start(Plain, Blocks);
        Tap();
        var slider = Ui.LevelHud.GetComponent<LevelProgressDisplay>().Slider;
        Wait(1.5f);
        var early = slider.value;
        WaitFor(() => Coin.transform.position.z > 33);
        Assert.True(Has("Coin::Entering Segment::Blocks"));
        // Past z 33 the coin is in Blocks, the second package on the track; the run counts it as 2
        // and the layout index stands at 3.
        Assert.Equal(2, Run.GetSegmentIndex());
        Assert.Equal(3, Layout.CurrentSegmentIndex);
        Assert.InRange(early, 0.1f, 0.3f);
        // The bar reads the coin's z over the level size, to one decimal place.
        Assert.Equal(Coin.transform.position.z / Layout.LevelSize, slider.value, 1);
        var display = Run.GetComponent<LevelDebugManager>().DebugView.GetComponent<LevelDebugDisplay>();
        Assert.Equal("Blocks", display.SegmentNameDisplay.text);
        Assert.Equal("3/3", display.SegmentCountDisplay.text);
        Assert.Equal("LevelListB", display.LevelNameDisplay.text);
    }

    [Fact]
    public void HittingAnEnemy_KillsTheCoin_ReportsIt_OffersRevivePast30Percent()
    {
        Start(Blocks);
        Tap();
        Touch(540);
        Touch(530);
        Assert.True(WaitFor(() => !Coin.alive, 4));
        var hit = Coin.transform.position;
        // One more frame lets the hit's sound, camera shake, freed rigidbody and particles follow
        // the death.
        Engine.Frame();
        Assert.True(Has("AudioSource AdditionalSfx: play HitObstacle"));
        Assert.True(CameraController.Instance.noise.m_AmplitudeGain > 0);
        Assert.Equal(RigidbodyConstraints.None, Coin.Body.constraints);
        Assert.NotNull(Find("HitParticles"));
        Wait(0.6f);
        var face = Coin.GetComponent<CoinFace>();
        // By 0.6 s the face's renderer holds the stressed material itself as its shared material.
        Assert.Same(face.StressedMaterial, face.ChangeTarget.sharedMaterial);
        // The failure report carries the segment died in, the one before it, its number and the
        // obstacle hit.
        Assert.Contains("\"segmentName\":\"Blocks\",\"lastSegmentName\":\"StartSegment\",\"segmentNumber\":2,\"obstacleName\":\"Block\"", Line("missionFailed"));
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 3));
        Assert.Same(Ui.LevelReviveHud, Top);
        // Knocked toward the block's centre (x -2), the coin stops against the face it hit, near it.
        Assert.InRange(hit.x - Coin.transform.position.x, 0.1f, 0.5f);
        Assert.Equal(hit.z, Coin.transform.position.z, 1);
        Assert.Equal(1, Count("missionFailed"));
        Assert.False(Has("missionCompleted"));
    }

    [Fact]
    public void ReviveScreen_CountsDown_ShowsRetryAfter2s_TimesOutToFailedMenu()
    {
        Start(Blocks);
        HitBlock();
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 3));
        var revive = Ui.LevelReviveHud.GetComponent<ReviveScreen>();
        Engine.Frame();
        // The countdown starts at 5 with only revive offered. After 2.1 s it reads 3 and retry
        // appears, and it runs out into the failed menu within 4.5 s more.
        Assert.Equal("5", revive.counter.text);
        Assert.True(revive.reviveButton.activeSelf);
        Assert.False(revive.retryButton.activeSelf);
        Wait(2.1f);
        Assert.True(revive.retryButton.activeSelf);
        Assert.Equal("3", revive.counter.text);
        Assert.True(WaitFor(() => Ui.LevelFailedMenu.activeSelf, 4.5f));
        Assert.Same(Ui.LevelFailedMenu, Top);
    }

    [Fact]
    public void RetryFromTheFailedMenu_StartsTheSameLevelAgain()
    {
        Start(Blocks);
        HitBlock();
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 3));
        Wait(2.1f);
        Click("Retry");
        Assert.Same(Ui.LevelFailedMenu, Top);
        // The failed menu shows progress cut to a whole percent: a progress of 0.257 gives 25%.
        Assert.Equal((int)(Run.currentLevelProgress * 100) + "%", Tmp(Ui.LevelFailedMenu, "Percentage"));
        Click("RetryLevel");
        Assert.True(WaitFor(() => Ui.StartRunMenu.activeSelf, 1));
        Assert.Equal(RunStartType.Retry, Run.StartType);
        Assert.Equal(CoinStart, Coin.transform.position);
        Tap();
        Wait(0.3f);
        Assert.True(Coin.alive);
        Assert.Contains("\"missionID\":\"1\",\"missionName\":\"1\",\"missionStartedType\":\"retry\"", Line("missionStarted"));
        Touch(540);
        Touch(510);
        Assert.True(WaitFor(() => !Coin.alive, 4));
        Wait(2);
        // Both runs died in segment 2, so the fail line appears twice.
        Assert.Equal(2, Count("+coin fail segment: 2"));
    }

    [Fact]
    public void SteeringOffTheTrack_TheCoinFallsDies_AndTheRunFails()
    {
        Start(Plain, Plain, Plain, Plain);
        Tap();
        Touch(540);
        // 150 px left steers the coin off the track's left side; it falls there, dies, and the
        // first level camera stops following it.
        Touch(390);
        Assert.True(WaitFor(() => Has("Coin::Free Falling"), 3));
        Assert.False(Coin.alive);
        Assert.True(Coin.transform.position.x < -4);
        Assert.Null(Camera(0).Follow);
        Assert.True(WaitFor(() => Ui.LevelFailedMenu.activeSelf, 3));
        // A fall hits no obstacle, so the report names none.
        Assert.Contains("\"obstacleName\":\"\"", Line("missionFailed"));
    }

    [Fact]
    public void Finish_PlaysTheSequence_SavesLevelAndHighest_OpensCompletedMenu()
    {
        // Level 2 is saved with 1 as highest completed. The level is reported as mission 3, and
        // finishing saves current_level 3 and highest 2.
        Saved(2, 1);
        Start(Plain);
        Tap();
        Finish();
        foreach (var line in new[] { "RunManager::Handling Run Completed", "LevelFinishManager::Player Jumped", "play Tunnel",
            "LevelFinishManager::Performing Landing", "play EnterRegister", "LevelFinishManager::Sequence Completed" })
            Assert.True(Has(line), line);
        // Three trigger entries are logged for the coin on its way through the finish.
        Assert.Equal(3, Count("PlayerTrigger::TriggerEnter::Coin"));
        Assert.True(Run.GetComponent<LevelFinishManager>().TunnelCamera.activeSelf);
        Assert.NotNull(Find("Confetti"));
        Assert.Contains("\"missionID\":\"3\"", Line("missionCompleted"));
        Assert.Same(Ui.LevelCompletedMenu, Top);
        Assert.Equal(3, SavedInt("current_level"));
        Assert.Equal(2, SavedInt("highest_completed_level"));
    }

    [Fact]
    public void NextLevel_ContinuesFromTheEndSegment()
    {
        Start(Plain);
        Tap();
        Finish();
        var end = Layout.EndSegment;
        // Rate-us shown and closed on the completed menu brings the menu back; the next run then
        // holds only its HUD, so Back before the first segment leaves it there.
        Run.ShowRateUs();
        Back();
        Click("Next");
        Wait(0.2f);
        Back();
        Assert.True(Has("Loading Next Level"));
        Assert.Equal(1, Run.ConsecutiveRuns);
        Assert.False(Ui.StartRunMenu.activeSelf);
        Assert.Same(Ui.LevelHud, Top);
        Assert.False(Ui.LevelCompletedMenu.activeSelf);
        // The next level starts from the old end segment, not from a fresh start segment.
        Assert.Same(end, Layout.PreviousEndSegment);
        Assert.Null(Layout.Layout[0].GetComponent<LevelNewStartSegment>());
        Assert.Equal("2", Tmp(Ui.LevelHud, "CurrentLevel"));
        Assert.Contains("\"missionID\":\"2\"", Line("missionStarted"));
        // Two entries into Plain mean one in each level.
        Assert.True(WaitFor(() => Count("Coin::Entering Segment::Plain") == 2, 5));
        Assert.True(Coin.alive);
    }

    [Fact]
    public void Pause_Resume_RestartFromPause_AndTheBackgroundPauses()
    {
        Start(Plain, Plain);
        Tap();
        Wait(0.5f);
        Click("Pause");
        Assert.Same(Ui.PauseHud, Top);
        Assert.Equal(0, Time.timeScale);
        var z = Coin.transform.position.z;
        Wait(0.5f);
        // With time scale 0 the coin does not move through 0.5 s of frames.
        Assert.Equal(z, Coin.transform.position.z);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Same(Ui.LevelHud, Top);
        Assert.False(Ui.PauseHud.activeSelf);
        // The app going to the background opens the pause screen, as the button does.
        Engine.ApplicationPause(true);
        Assert.Same(Ui.PauseHud, Top);
        Assert.Equal(0, Time.timeScale);
        Engine.ApplicationPause(false);
        Click("Restart");
        Assert.True(WaitFor(() => Ui.StartRunMenu.activeSelf, 1));
        Assert.Equal(RunStartType.Retry, Run.StartType);
        Assert.Equal(CoinStart, Coin.transform.position);
    }

    [Fact]
    public void BackKey_QuitScreen_ClosesIt_PausesAndResumes_RetriesAfterAFail()
    {
        Start(Blocks);
        // At the start menu, Back opens the quit screen and a second Back closes it; during a run
        // Back pauses, then resumes.
        Back();
        Assert.Same(Ui.QuitHud, Top);
        Back();
        Assert.False(Ui.QuitHud.activeSelf);
        Tap();
        Back();
        Assert.Same(Ui.PauseHud, Top);
        Assert.Equal(0, Time.timeScale);
        Back();
        Assert.Same(Ui.LevelHud, Top);
        Assert.Equal(1, Time.timeScale);
        Touch(540);
        Touch(510);
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 5));
        Release();
        // One press, one step: the revive screen gives way to the failed menu, the next retries.
        Back();
        Wait(0.5f);
        Assert.Same(Ui.LevelFailedMenu, Top);
        Assert.False(Ui.LevelReviveHud.activeSelf || Ui.StartRunMenu.activeSelf);
        Back();
        Assert.True(WaitFor(() => Ui.StartRunMenu.activeSelf, 1));
        Assert.Equal(RunStartType.Retry, Run.StartType);
        // From the start menu, Back opens the quit screen again, and its Quit asks the engine to
        // quit.
        Back();
        Click("Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Settings_SoundToggle_IsSavedAndAppliedToTheSources()
    {
        Start();
        Click("Settings");
        Assert.Same(Ui.SettingsMenu, Top);
        var sound = SoundManager.Instance;
        Click("Sound");
        // Turning sound off saves 0 and mutes all three sources; the icon swaps from SoundOn to
        // SoundOff.
        Assert.Equal(0, PlayerPrefs.GetInt("is_sound_enabled"));
        Assert.True(sound.sfxSource.mute && sound.additionalSfxSource.mute && sound.overlappingSfxSource.mute);
        Assert.True(Find("SoundOff") != null && Find("SoundOn") == null);
        Click("Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("is_sound_enabled"));
        Assert.False(sound.sfxSource.mute || sound.additionalSfxSource.mute || sound.overlappingSfxSource.mute);
        Click("Close");
        Assert.False(Ui.SettingsMenu.activeSelf);
        Assert.True(Ui.StartRunMenu.activeSelf);
    }

    [Fact]
    public void Skins_CardsAndCounter_UnlockedCardSelects_LockedCardShowsItsCondition()
    {
        // Highest completed level 1 unlocks two of the three skins; Ruby still needs level 5.
        Saved(0, 1);
        Start();
        Click("Skins");
        Assert.Same(Ui.SkinsScreen, Top);
        Assert.True(Ui.StartRunMenu.activeSelf);
        var cards = Ui.SkinsScreen.GetComponentsInChildren<SkinView>();
        Assert.Equal(new[] { "NorsaNoMint", "Silver", "Ruby" }, cards.Select(c => c.name));
        Assert.Equal("2", Tmp(Ui.SkinsScreen, "Unlocked"));
        Assert.True(cards[2].lockImage.gameObject.activeSelf);
        Assert.Equal("Complete level 5", cards[2].lockText.text);
        Assert.Equal("TAP TO PLAY", cards[0].lockText.text);
        // With the default skin the face's change target is hidden; choosing Silver shows it.
        Assert.False(Coin.GetComponent<CoinFace>().ChangeTarget.gameObject.activeSelf);
        Click("Ruby");
        Assert.Same(Ui.SkinConditionScreen, Top);
        Assert.Equal("Complete level 5", Tmp(Ui.SkinConditionScreen, "Message"));
        // A locked card shows only its condition and selects nothing.
        Assert.False(PlayerPrefs.HasKey("selected_screen"));
        Click("Close");
        Assert.Same(Ui.SkinsScreen, Top);
        Click("Silver");
        Assert.Equal("Silver", PlayerPrefs.GetString("selected_screen"));
        Assert.Equal("TAP TO PLAY", cards[1].lockText.text);
        // The selected card reads TAP TO PLAY and the other unlocked card goes blank.
        Assert.Equal("", cards[0].lockText.text);
        var model = Coin.MaterialAndMeshHolder;
        // Selecting a skin swaps the coin's mesh and shared material, and the spinning preview's
        // mesh, to the skin's.
        Assert.Equal("Silver", model.GetComponent<MeshFilter>().mesh.name);
        Assert.Equal("Silver", model.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal("Silver", Ui.SkinsScreen.GetComponent<SkinsManager>().spinningCoin.GetComponent<MeshFilter>().mesh.name);
        Assert.True(Coin.GetComponent<CoinFace>().ChangeTarget.gameObject.activeSelf);
    }

    [Fact]
    public void RateUs_ShownByRunManager_BackClosesAndReportsIt_SettingsAsksOnlineOnly()
    {
        Start(Plain, Plain);
        Click("Settings");
        System.Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", "NotReachable");
        // Offline, the rate button asks for nothing; online, it asks with large satisfaction point
        // False.
        Click("Rate");
        Assert.False(Has("Psdk: rate-us requested"));
        System.Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", null);
        Click("Rate");
        Assert.True(Has("Psdk: rate-us requested (large satisfaction point: False)"));
        Click("Close");
        Tap();
        Run.ShowRateUs(true);
        Assert.Same(Ui.RateUsHud, Top);
        Back();
        Assert.False(Ui.RateUsHud.activeSelf);
        Assert.Same(Ui.LevelHud, Top);
        // Closing rate-us with Back is reported with its location and the result back.
        Assert.Contains("\"popUpLocation\":\"levelCompleted\",\"popupResult\":\"back\",\"popUpName\":\"rateUs\"", Line("Psdk analytics: popUp"));
    }

    [Fact]
    public void Ads_BannerAtEachRun_InterstitialsSettleWhenClosedOrFailed_SessionStartOnce()
    {
        Start(Plain);
        Assert.Equal(1, Count("Psdk ads: banner shown"));
        Tap();
        Click("Pause");
        Click("Restart");
        Wait(0.2f);
        // Each new run shows the banner again, so a restart makes two.
        Assert.Equal(2, Count("Psdk ads: banner shown"));
        bool? closed = null, failed = null;
        // The post-level interstitial settles true about a frame after it is shown. A retry
        // interstitial asked for right after another settles false at once.
        PSDKWrapper.Instance.ShowInterstitialPostLevel().Done(r => closed = r);
        Assert.Null(closed);
        Wait(0.1f);
        Assert.True(closed);
        PSDKWrapper.Instance.ShowInterstitialRetry();
        PSDKWrapper.Instance.ShowInterstitialRetry().Done(r => failed = r);
        Assert.False(failed);
        Wait(1);
        // sessionStart is shown once, though two runs started.
        Assert.Equal(1, Count("Psdk ads: location sessionStart shown"));
    }

    [Fact]
    public void Purchases_PriceShown_BuyingAnswersUnpaid_RestoreReportsBack()
    {
        // A button that wakes before billing is ready waits disabled; billing's ready call
        // enables it with the price.
        Engine.Reset();
        new GameObject("PSDKWrapper").AddComponent<PSDKWrapper>();
        var early = new GameObject("NoAds");
        early.SetActive(false);
        early.AddComponent<Button>();
        var waiting = early.AddComponent<NoAdsButton>();
        waiting.noAdsId = "noads";
        waiting.uiText = new GameObject("Price").AddComponent<Text>();
        waiting.cg = early.AddComponent<CanvasGroup>();
        early.SetActive(true);
        Assert.False(waiting.cg.interactable);
        Engine.Frame();
        Assert.True(waiting.cg.interactable);
        // The price $1.99 comes from the products entry the fixture writes into the SDK file.
        Assert.Equal("$1.99", waiting.uiText.text);

        Start();
        Click("Settings");
        var noAds = Ui.SettingsMenu.GetComponentInChildren<NoAdsButton>();
        Assert.Equal("$1.99", noAds.uiText.text);
        Click("NoAdsButton");
        Assert.True(Has("Psdk billing: purchase of noads failed (unpaid)"));
        Assert.True(noAds.GetComponent<Button>().interactable);
        Assert.False(PSDKWrapper.Instance.IsPurchased("noads"));
        Click("RestorePurchases");
        Assert.True(Has("Psdk billing: purchases restored (user requested: True), nothing owned"));
        Assert.NotNull(Find("RestorePurchases"));
        // Neither the failed purchase nor the restore hides the banner.
        Assert.False(Has("Psdk ads: banner hidden"));
    }

    [Fact]
    public void MoreApps_ShowsItsLocationOnline_TheNoInternetMessageOffline()
    {
        Start();
        var button = Find("MoreApps").GetComponent<Button>();
        button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.True(Has("Psdk ads: location moreApps shown"));
        // After a click the button stays disabled briefly and is usable again within 0.1 s.
        Assert.False(button.interactable);
        Wait(0.1f);
        Assert.True(button.interactable);
        System.Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", "NotReachable");
        Click("MoreApps");
        // Offline there is no second show; the no-internet panel opens instead, and Back closes
        // it.
        Assert.Equal(1, Count("location moreApps shown"));
        Assert.NotNull(Find("NoInternetPanel"));
        Back();
        Assert.Null(Find("NoInternetPanel"));
    }

    [Fact]
    public void PrivacyPanel_OpensItsLinks_AndThePrivacySettings()
    {
        Start();
        Click("Settings");
        var privacy = Ui.SettingsMenu.GetComponentInChildren<PrivacySettingsManager>();
        // With privacy settings in the SDK file, the panel shows the settings button and hides the
        // policy links.
        Assert.True(privacy.privacySettingsHolder.activeSelf);
        Assert.False(privacy.privacyPolicyHolder.activeSelf);
        Click("PrivacySettingsButton");
        Assert.True(Has("Psdk: privacy settings shown"));
        // Without the SDK's privacy settings, the panel shows the policy and terms links.
        Sdk(FunnelB, privacySettings: false);
        Start();
        Click("Settings");
        Click("PolicyLink");
        Click("TermsLink");
        Assert.True(Has("Application.OpenURL: https://example.com/privacy"));
        Assert.True(Has("Application.OpenURL: https://example.com/terms"));
    }

    [Fact]
    public void NativeCampaign_PlaysTheCampaignVideo_OnlyWhenTheSdkHasOne()
    {
        Sdk(FunnelB, campaign: true);
        Start();
        var player = Ui.StartRunMenu.GetComponentInChildren<PsdkNativeCampaignVideoPlayer>();
        Assert.NotNull(player);
        Assert.Equal("ad1", player.VideoId);
        // With a campaign video in the SDK file, the start menu holds a player that is playing the
        // video and an image with a texture. Without one, nothing is shown and the log says so.
        Assert.True(player.GetComponent<VideoPlayer>().isPlaying);
        Assert.NotNull(player.GetComponent<RawImage>().texture);
        Sdk(FunnelB);
        Start();
        Assert.True(Has("Psdk native campaign: nothing to show at homeScreen"));
        Assert.Null(Ui.StartRunMenu.GetComponentInChildren<PsdkNativeCampaignVideoPlayer>());
    }

    [Fact]
    public void AbTest_FirstRunRequestsAndSavesTheGroup_LaterRunsReuseIt()
    {
        Sdk(FunnelA);
        Start();
        // The first start asks the SDK once, logs needGLD once and saves the group it answered.
        Assert.Equal(1, Count("Psdk configuration: Update2_LevelFunnelOptimization answered"));
        Assert.Equal(1, Count("Psdk analytics: needGLD"));
        Assert.Equal(FunnelA, PlayerPrefs.GetString("Update2_LevelFunnelOptimization_group"));
        Assert.Equal("LevelListA", Run.GetComponent<LevelFunnelManager>().LevelList.name);
        Sdk(FunnelB);
        Start();
        // The second start reads the cached group A although the SDK now answers B, and asks
        // nothing.
        Assert.True(Has("State is Included, Loading cached configuration::" + FunnelA));
        Assert.Equal(1, Count("Psdk configuration: Update2_LevelFunnelOptimization answered"));
        Assert.Equal("LevelListA", Run.GetComponent<LevelFunnelManager>().LevelList.name);
    }

    [Fact]
    public void AbTest_NoConfiguration_EndsTheRequestInTheControlGroup()
    {
        Sdk(null);
        Start();
        // With no configuration, the request ends Included in the control group, which plays list
        // A.
        Assert.Equal("Included", PlayerPrefs.GetString("Update2_LevelFunnelOptimization_state"));
        Assert.Equal("control", PlayerPrefs.GetString("Update2_LevelFunnelOptimization_group"));
        Assert.Equal("LevelListA", Run.GetComponent<LevelFunnelManager>().LevelList.name);
    }

    [Fact]
    public void AbTest_ExcludedPlayer_SendsRemoveUsersOnce()
    {
        System.Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", "NotReachable");
        Start();
        // Offline, the player is excluded and plays list A, and nothing is sent. Of the next two
        // online starts, only the first sends removeUsers.
        Assert.True(Has("Setting State::Excluded"));
        Assert.False(Has("Psdk analytics: removeUsers"));
        Assert.Equal("LevelListA", Run.GetComponent<LevelFunnelManager>().LevelList.name);
        System.Environment.SetEnvironmentVariable("NETWORK_REACHABILITY", null);
        Start();
        Start();
        Assert.Equal(1, Count("Psdk analytics: removeUsers"));
        Assert.True(Has("ShouldSendRemoveUsers::No, event already sent"));
    }

    [Fact]
    public void DebugMenu_EveryControl()
    {
        Start();
        Assert.Null(Find("AdsToggle"));
        DevelopmentBuild();
        Start();
        var debug = Run.GetComponent<LevelDebugManager>();
        Assert.True(debug.DebugMenu.activeSelf && debug.DebugView.activeSelf);
        Assert.StartsWith("60fps", debug.DebugView.GetComponent<FPSCounter>().Display.text);
        Assert.StartsWith("60fps", Find("Framerate").GetComponent<Text>().text);

        var level = debug.DebugMenu.GetComponentInChildren<DebugLevelSelection>();
        level.LevelInput.text = "3";
        Click("SetLevel");
        // The level box takes a 1-based number: 3 saves index 2 and loads that level at once.
        Assert.Equal(2, PlayerPrefs.GetInt("current_level"));
        Assert.Equal(2, Run.GetComponent<LevelFunnelManager>().CurrentLevel);
        Assert.Equal("Current Level: 3", level.CurrentLevelDisplay.text);
        // Level 3 is funnel B's second generator: four segments, then the end.
        Assert.Equal(5, Layout.LayoutTemplate.Count);

        Click("Night");
        Assert.Equal("Night", ColorSchemeSelection.Scheme.name);
        Assert.Equal(new Color(0.1f, 0.1f, 0.3f), UnityEngine.Camera.main.backgroundColor);
        // A second press of the same scheme clears the choice, and the level's own scheme returns.
        Click("Night");
        Assert.Null(ColorSchemeSelection.Scheme);
        Assert.Equal(Layout.ColorScheme.BackgroundColor, UnityEngine.Camera.main.backgroundColor);

        Click("Blocks");
        // A package button adds its index to the test track; CreateLayout builds that track
        // followed by the end.
        Assert.Equal(new[] { Blocks }, Layout.TestIndexes);
        Assert.Equal("Blocks [0]", Find("Blocks").GetComponentInChildren<Text>().text);
        Click("CreateLayout");
        Assert.Equal(new[] { "Blocks", "End" }, Layout.LayoutTemplate.Select(s => s.name));

        Click("CameraToggle");
        // The camera toggle saves 1 and switches from the near camera to the far one.
        Assert.Equal(1, PlayerPrefs.GetInt("level_camera"));
        Assert.True(Find("Far Camera") != null && Find("Near Camera") == null);
        Assert.Equal("Far Camera", Find("CameraToggle").GetComponentInChildren<Text>().text);

        var fadeText = debug.DebugMenu.GetComponentsInChildren<Text>(true).First(t => t.name == "FadeText");
        Click("FadeToggle");
        Assert.False(fadeText.gameObject.activeSelf);
        Assert.Equal("Show\nDebug Toggle", Find("FadeToggle").GetComponentInChildren<Text>().text);
        Click("DebugViewToggle");
        Assert.False(debug.DebugView.activeSelf);

        Click("AdsToggle");
        // With ads turned off by the debug toggle, an interstitial settles false at once.
        Assert.True(PSDKWrapper.DebugDisableAds);
        Assert.Equal("Ads On", Find("AdsToggle").GetComponentInChildren<Text>().text);
        bool? shown = null;
        PSDKWrapper.Instance.ShowInterstitialPostLevel().Done(r => shown = r);
        Assert.False(shown);

        Click("ABToggle");
        // The A/B toggle switches the level list to A.
        Assert.Equal("LevelListA", LevelOptimizationConfig.Instance.LevelsList.name);
        Assert.Equal("A Funnel", Find("ABToggle").GetComponentInChildren<Text>().text);

        Click("SkinsToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedAllSkins"));
        // Unlocking all skins saves the flag and counts all three as unlocked; a second press
        // clears it.
        Assert.Equal(3, Ui.SkinsScreen.GetComponent<SkinsManager>().GetNumberOfUnlockedSkins());
        Click("SkinsToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("unlockedAllSkins"));
        Click("SkinUnlockToggle");
        Assert.True(SkinUnlockToggle.IsOn);
        Click("SkinUnlockToggle");
        Assert.False(SkinUnlockToggle.IsOn);

        Click("CameraSetupToggle");
        Assert.True(ActivateCameraSetupButtons.Active);
        // With camera setup on, the next tap hides the debug menu and shows the camera setup,
        // whose Camera1 picks the near camera.
        Tap();
        Assert.False(debug.DebugMenu.activeSelf);
        Assert.True(debug.DebugCameraSetup.activeSelf);
        Click("Camera1");
        Assert.True(Find("Near Camera") != null && Find("Far Camera") == null);
        // The setup's button is invoked directly, since the debug menu holding it is inactive by
        // now.
        debug.DebugMenu.GetComponentInChildren<ActivateCameraSetupButtons>(true).Button.onClick.Invoke();
        Assert.False(ActivateCameraSetupButtons.Active);
    }

    [Fact]
    public void Obstacles_MoveWakeRollAccelerateJump_AndPassedOnesFade()
    {
        // A first load whose collision manager the second one replaces.
        Start();
        Start(Mover, EnemyCoins, Rolling, Ramp);
        Tap();
        var mover = Find("MovingBlock").transform;
        Wait(1);
        var x = mover.localPosition.x;
        Wait(0.3f);
        Assert.NotEqual(x, mover.localPosition.x);
        WaitFor(() => Coin.transform.position.z > 31);
        Assert.True(Has("Fading::MovingBlock"));
        // Once the coin has passed it, the moving block fades to alpha 0.2.
        Assert.Equal(0.2f, mover.GetComponent<Renderer>().material.color.a, 3);

        var leader = Find("EnemyLeader").GetComponent<EnemyCoin>();
        var follower = Find("EnemyFollower").transform;
        var slalom = Find("EnemySlalom").GetComponent<EnemyCoin>();
        WaitFor(() => Coin.transform.position.z > 36);
        Assert.True(leader.alive && slalom.alive);
        // Woken, the leader is no longer kinematic and has moved below x 2 and z 50. The follower
        // keeps 1.9 to 2.5 from it, and the slalom coin faces between 183° and 200°.
        Assert.False(leader.GetComponent<Rigidbody>().isKinematic);
        Assert.True(leader.transform.position.x < 2 && leader.transform.position.z < 50);
        Assert.True(follower.position.z < 53);
        Assert.InRange(Vector3.Distance(follower.position, leader.transform.position), 1.9f, 2.5f);
        Assert.InRange(slalom.transform.eulerAngles.y, 183, 200);

        var ball = Find("RollingShape");
        WaitFor(() => Coin.transform.position.z > 70);
        // The rolling shape is spinning and stands below z 79.
        Assert.NotEqual(Vector3.zero, ball.GetComponent<Rigidbody>().angularVelocity);
        Assert.True(ball.transform.position.z < 79);

        Assert.True(WaitFor(() => Coin.currentAccelerator != null, 3));
        Wait(0.1f);
        var z = Coin.transform.position.z;
        Wait(0.1f);
        // On the accelerator the coin covers 1.6 units in 0.1 s, which is 16 units per second.
        Assert.Equal(1.6f, Coin.transform.position.z - z, 2);
        Assert.True(WaitFor(() => Has("AudioSource AdditionalSfx: play Land"), 3));
        Assert.Equal(1, Count("AudioSource AdditionalSfx: play Jump"));
        // The ramp's jump plays Jump once, and the coin lands alive at y -0.5.
        Assert.Equal(-0.5f, Coin.transform.position.y, 1);
        Assert.True(Coin.alive);

        // Steered into the pursuing leader, the coin dies there and stops against it: the run
        // fails and never completes.
        Start(EnemyCoins);
        Tap();
        Wait(1.2f);
        Touch(540);
        Touch(570);
        Assert.True(WaitFor(() => !Coin.alive, 3));
        var hit = Coin.transform.position;
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 5));
        Wait(3);
        // The coin ends within 2 units of where it died.
        Assert.InRange(Vector3.Distance(hit, Coin.transform.position), 0, 2);
        Assert.Contains("\"obstacleName\":\"EnemyLeader\"", Line("missionFailed"));
        Assert.Equal(1, Count("missionFailed"));
        Assert.False(Has("missionCompleted"));
    }

    [Fact]
    public void Sound_NamedClipsPlay_AndTheSettingSurvivesARestart()
    {
        Start(Plain);
        Tap();
        Wait(0.3f);
        // A run's start plays StartLand and loops CoinRoll on the sfx source.
        Assert.True(Has("AudioSource AdditionalSfx: play StartLand"));
        var sfx = SoundManager.Instance.sfxSource;
        Assert.Equal("CoinRoll", sfx.clip.name);
        Assert.True(sfx.isPlaying && sfx.loop);
        Start();
        Click("Settings");
        Click("Sound");
        Engine.Quit();
        Start();
        // Sound turned off is saved at quit and mutes the sources at the next start.
        Assert.True(SoundManager.Instance.sfxSource.mute);
        Assert.False(SoundManager.Instance.GetIsSoundEnabled());
        Click("Settings");
        Assert.True(Find("SoundOff") != null && Find("SoundOn") == null);
    }

    [Fact]
    public void Cameras_FollowOnRunStart_AndTheChoiceSurvivesARestart()
    {
        DevelopmentBuild();
        Start(Plain);
        // Before a run no level camera follows the coin. Once the run starts, both level cameras
        // and the finish's enter camera follow the coin's follow target.
        Assert.Null(Camera(0).Follow);
        Click("CameraToggle");
        Tap();
        Wait(0.2f);
        var finish = Run.GetComponent<LevelFinishManager>();
        foreach (var camera in new[] { Camera(0), Camera(1), finish.EnterCamera.GetComponent<CinemachineVirtualCamera>() })
            Assert.Same(Coin.FollowTarget, camera.Follow);
        Engine.Quit();
        Start();
        Assert.True(Find("Far Camera") != null && Find("Near Camera") == null);
        // The far camera chosen before quitting is restored at the next start, and its controller
        // becomes the instance.
        Assert.Same(Run.GetComponent<LevelCamaraManager>().Targets[1].GetComponent<CameraController>(), CameraController.Instance);
    }

    [Fact]
    public void Rule_AnalyticsEventReachesTheSdkOnlyWhenReady()
    {
        new GameObject("PSDKWrapper").AddComponent<PSDKWrapper>();
        // Before the wrapper's first frame the event is refused and never logged; afterwards it
        // goes out with its data as JSON.
        Assert.False(LogDNA.Send("early", new Dictionary<string, object>()));
        Engine.Frame();
        Assert.True(LogDNA.Send("late", new Dictionary<string, object> { ["level"] = 3 }));
        Assert.Equal(0, Count("Psdk analytics: early"));
        Assert.Equal(1, Count("Psdk analytics: late {\"level\":3}"));
    }

    [Fact]
    public void Rule_ReviveIsOfferedOnlyAbove30Percent()
    {
        Start(Plain, Plain, Plain);
        void FailAt(float ratio)
        {
            // Puts the coin at that share of the level size and runs the revive check to its end
            // in one go, without waiting frames.
            Coin.transform.position = new Vector3(0, 0.5f, Layout.LevelSize * ratio);
            var check = Run.CheckForRevive();
            while (check.MoveNext()) { }
        }
        // The boundary lies between 0.309 and 0.311: just under gives the failed menu, just over
        // gives the revive screen.
        FailAt(0.309f);
        Assert.Same(Ui.LevelFailedMenu, Top);
        FailAt(0.311f);
        Assert.Same(Ui.LevelReviveHud, Top);
    }

    [Fact]
    public void Rule_ReviveBuildsTheLayoutFromTheLastActiveSegment()
    {
        Start(Plain, Blocks);
        Tap();
        var slider = Ui.LevelHud.GetComponent<LevelProgressDisplay>().Slider;
        WaitFor(() => Has("Coin::Entering Segment::Blocks"));
        var entered = slider.value;
        WaitFor(() => Coin.transform.position.z > 31);
        Touch(540);
        // Past z 31 in Blocks, 150 px right of the anchor steers the coin into an obstacle there.
        Touch(690);
        Assert.True(WaitFor(() => Ui.LevelReviveHud.activeSelf, 5));
        Release();
        Assert.Equal("Blocks", Run.GetLastActiveSegment());
        Click("Revive");
        Wait(0.1f);
        Assert.Equal(RunStartType.Revive, Run.StartType);
        // Revive lays a Revive segment, then the segment the coin died in, then the end, and puts
        // the coin back at its resting spot.
        Assert.Equal(new[] { "Revive", "Blocks" }, Layout.Layout.Select(s => s.name));
        Assert.Equal("End", Layout.EndSegment.name);
        Assert.True(Ui.StartRunMenu.activeSelf);
        Assert.Equal(CoinStart, Coin.transform.position);
        Tap();
        Assert.True(WaitFor(() => Has("Coin::Entering Segment::Revive"), 1));
        Assert.Contains("\"missionStartedType\":\"revive\"", Line("missionStarted"));
        // Past the revive segment the bar stands where it stood when Blocks was first entered.
        Assert.True(WaitFor(() => Count("Coin::Entering Segment::Blocks") == 2, 4));
        Assert.Equal(entered, slider.value, 2);
    }

    [Fact]
    public void Rule_FinishNeverLowersTheHighestLevel()
    {
        Saved(0, 3);
        Start(Plain);
        Tap();
        Finish();
        // With level 0 saved and highest 3, finishing moves current_level to 1, but the highest
        // stays 3.
        Assert.Equal(1, SavedInt("current_level"));
        Assert.Equal(3, SavedInt("highest_completed_level"));
    }

    [Fact]
    public void Rule_ColourScheme_ByLevel_AMilestoneAddsOneAndKeepsIt()
    {
        Start(Plain);
        var picked = new List<string>();
        foreach (var milestone in Layout.SchemeMap.schemeChangeLevel.ToList())
        {
            // Each milestone's start picks a scheme not picked before and outside the three base
            // schemes, flags that milestone as played, and grows the saved list by one.
            Saved(milestone - 1);
            Start(Plain);
            var scheme = Layout.ColorScheme.name;
            Assert.DoesNotContain(scheme, picked.Concat(new[] { "Day", "Dusk", "Night" }));
            picked.Add(scheme);
            Assert.Equal(1, PlayerPrefs.GetInt("played_level" + milestone));
            Assert.Equal(picked.Count, PlayerPrefs.GetString("color_schemes_list").Split(',').Length);
        }
        // A start replays the saved picks, each an index into the schemes left at its pick (Neon,
        // then Desert), and a milestone played again shows its own pick.
        PlayerPrefs.SetString("color_schemes_list", "0,2");
        Saved(19);
        Start(Plain);
        Assert.Equal("Desert", Layout.ColorScheme.name);
    }

    [Fact]
    public void Rule_PackageRollFollowsTheWeights()
    {
        Saved(2);
        Start();
        var funnel = Run.GetComponent<LevelFunnelManager>();
        // Level 2's generator gives four entries per template, so 300 templates give 1200; the
        // hard packages must make up 62 to 78 percent of them.
        var names = Enumerable.Range(0, 300).SelectMany(i => funnel.GenerateLayoutTemplate()).Select(s => s.name).ToList();
        Assert.Equal(1200, names.Count);
        var hard = names.Count(n => n == "EnemyCoins" || n == "Rolling" || n == "Ramp") / 1200f;
        Assert.InRange(hard, 0.62f, 0.78f);
    }

    [Fact]
    public void Rule_PauseIsBlockedAfterTheFinish_UntilTheNextSegment()
    {
        Start(Plain);
        Tap();
        Assert.True(WaitFor(() => Has("RunManager::Handling Run Completed")));
        Click("Pause");
        Engine.ApplicationPause(true);
        Back();
        // After the run completes, the pause button, going to the background and Back all leave
        // the game running at time scale 1.
        Assert.False(Ui.PauseHud.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Finish();
        // Back on the completed menu starts the next run; once its first Plain is entered, pausing
        // works again.
        Back();
        Wait(0.1f);
        Assert.True(Has("RunManager::Starting Next Run"));
        Assert.True(WaitFor(() => Count("Coin::Entering Segment::Plain") == 2, 5));
        Click("Pause");
        Assert.Same(Ui.PauseHud, Top);
    }
}
