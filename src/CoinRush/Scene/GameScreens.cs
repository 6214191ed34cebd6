/*
 * The start, continued: every screen LevelInterfaceManager loads, and the debug view and menu, as
 * prefabs with the components and the named children their code looks for. Buttons are wired as
 * a scene wires them; a listener on the prefab follows each copy.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Components.UIComponents;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Skins;
using CoinRush.UIComponents;
using HyperCasual;
using HyperCasual.PsdkSupport;
using HyperCasual.RateUs;
using HyperCasualCore.Components.DebugComponents;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Scene
{
    public static partial class GameScene
    {
        /// <summary>
        /// The screens are built in a fixed order: the pause screen's component is made before the
        /// settings menu so the settings object can be handed to it once built. Each screen's
        /// component is added to the screen's root, and its handler is passed to the Button helper
        /// as the listener for the named child button.
        /// </summary>
        static void BuildScreens(LevelInterfaceManager ui, RateUsService rateUs, Levels levels)
        {
            // A new empty list, so the manager starts with no active screens left over from before
            // this build.
            ui.activeScreens = new List<GameObject>();

            ui.StartRunMenu = Prefab("StartRunMenu");
            var menu = ui.StartRunMenu;
            var touch = Child("TouchArea", menu).AddComponent<OnTouchDown>();
            // The event is created before a listener is added, so AddListener always has an
            // instance to work on, whatever the new component left in that field.
            touch.TouchDown = new UnityEngine.Events.UnityEvent();
            // A touch anywhere in the touch area hides the whole start menu.
            touch.TouchDown.AddListener(() => menu.SetActive(false));
            // The menu root carries the SettingsButton component, and its handler is passed in as
            // the listener for the "Settings" child button.
            Button(menu, "Settings", menu.AddComponent<SettingsButton>().SettingsButtonClicked);
            Button(menu, "Skins", menu.AddComponent<SkinsButton>().SkinsButtonClicked);
            // No listener is passed; the button's own object gets the MoreApps component instead.
            Button(menu, "MoreApps").gameObject.AddComponent<MoreApps>();
            // Only the named child is needed here; the returned object is not kept.
            Child("NoAdsButton", menu);
            var campaign = Child("NativeCampaignDisplay", menu).AddComponent<NativeCampaignElement>();
            // Display, and the Video child built under it, belong to the campaign component, which
            // keeps a reference to Display.
            campaign.Display = Child("Display", campaign.gameObject);
            var video = Child("Video", campaign.Display);
            video.AddComponent<RawImage>();
            video.AddComponent<Button>();
            video.AddComponent<PsdkNativeCampaignVideoPlayer>();
            // Display is deactivated only after its children are built, so the whole campaign
            // display starts hidden.
            campaign.Display.SetActive(false);

            ui.LevelHud = Prefab("LevelHud");
            var hud = ui.LevelHud;
            var progress = hud.AddComponent<LevelProgressDisplay>();
            var pause = Button(hud, "Pause", progress.PauseBtnClicked);
            // The CanvasGroup sits on the pause button, not the HUD, so the HUD's
            // EnableCanvasGroup works on the pause button's group alone.
            hud.AddComponent<EnableCanvasGroup>().Group = pause.gameObject.AddComponent<CanvasGroup>();
            progress.Slider = Child("Progress", hud).AddComponent<Slider>();
            // These display fields take the text's GameObject rather than the text component.
            progress.CurrentDisplay = Tmp(hud, "CurrentLevel").gameObject;
            progress.NextDisplay = Tmp(hud, "NextLevel").gameObject;
            hud.AddComponent<LevelNameDisplay>().Display = Tmp(hud, "LevelName").gameObject;

            ui.TutorialHud = Prefab("TutorialHud");
            var tutorial = ui.TutorialHud.AddComponent<FingerTutorial>();
            // TimeUntilFade is 2 and FadeTime is 0.5, in the units FingerTutorial reads them in;
            // the finger's Image is what fades.
            tutorial.TimeUntilFade = 2;
            tutorial.FadeTime = 0.5f;
            tutorial.FadeTarget = Child("Finger", ui.TutorialHud).AddComponent<Image>();

            ui.LevelReviveHud = Prefab("LevelReviveHud");
            var revive = ui.LevelReviveHud.AddComponent<ReviveScreen>();
            revive.counter = Tmp(ui.LevelReviveHud, "Counter");
            revive.fill = Child("Fill", ui.LevelReviveHud).AddComponent<Image>();
            // Each button calls the revive screen's own handler, and its GameObject is also stored
            // on that screen.
            revive.reviveButton = Button(ui.LevelReviveHud, "Revive", revive.ClickedRevive).gameObject;
            revive.retryButton = Button(ui.LevelReviveHud, "Retry", revive.ClickedRetry).gameObject;

            ui.LevelFailedMenu = Prefab("LevelFailedMenu");
            var failed = ui.LevelFailedMenu;
            failed.AddComponent<PercentageCompletedDisplay>().Display = Tmp(failed, "Percentage").gameObject;
            Button(failed, "RetryLevel").gameObject.AddComponent<RetryCurrentLevelOnClick>();
            // These children get no components; they are created only so objects with these names
            // exist under the menu.
            Children(failed, "NoAdsButton", "Settings", "Completed", "GameOver", "NativeCampaignDisplay", "Intersticial");

            ui.LevelCompletedMenu = Prefab("LevelCompletedMenu");
            var completed = ui.LevelCompletedMenu;
            Button(completed, "Next").gameObject.AddComponent<LoadNextLevelOnClick>();
            // RunManager.Instance is looked up when the button is clicked, not while the screen is
            // built.
            Button(completed, "RateUs", () => RunManager.Instance.ShowRateUs(true));
            Children(completed, "NoAdsButton", "Settings", "Reys2", "TextMeshPro Text", "NativeCampaignDisplay", "Intersticial");

            ui.RateUsHud = Prefab("RateUsHud");
            Label(ui.RateUsHud, "Title", "Enjoying the game?");
            Button(ui.RateUsHud, "Back", ui.RateUsHud.AddComponent<RateUsHud>().BakcButtonClicked);

            ui.PauseHud = Prefab("PauseHud");
            var pauseHud = ui.PauseHud.AddComponent<PauseHud>();
            ui.PauseHud.AddComponent<CanvasGroup>();
            // The third argument gives the text its initial content.
            Tmp(ui.PauseHud, "Title", "game paused");
            Button(ui.PauseHud, "Resume", pauseHud.ResumeClicked);
            Button(ui.PauseHud, "Restart", pauseHud.RestartClicked);
            Button(ui.PauseHud, "Settings", pauseHud.SettingsClicked);

            ui.SettingsMenu = Prefab("SettingsMenu");
            var settings = ui.SettingsMenu;
            // The settings menu created just above is given to the pause screen's component.
            pauseHud.settingsMenu = settings;
            var settingsScreen = settings.AddComponent<SettingsScreen>();
            var sound = Button(settings, "Sound", settingsScreen.OnSoundButtonClicked).gameObject;
            settingsScreen.soundsButton = sound.AddComponent<ToggleButton>();
            // The sound toggle starts in its on state; its on and off objects are the two labels
            // created under the sound button.
            settingsScreen.soundsButton.isOn = true;
            settingsScreen.soundsButton.onObject = Label(sound, "SoundOn", "on").gameObject;
            settingsScreen.soundsButton.offObject = Label(sound, "SoundOff", "off").gameObject;
            Button(settings, "Rate", rateUs.RateUsClicked);
            var noAds = Button(settings, "NoAdsButton").gameObject.AddComponent<NoAdsButton>();
            // "noads" is the product id that PSDKWrapper.IsPurchased is asked about before a
            // banner is shown and after a purchase succeeds.
            noAds.noAdsId = "noads";
            // The price label sits under the no-ads button itself.
            noAds.uiText = Label(noAds.gameObject, "Price");
            noAds.cg = noAds.gameObject.AddComponent<CanvasGroup>();
            Button(settings, "RestorePurchases").gameObject.AddComponent<RestorePurchasesButton>();
            var privacy = Child("Privacy", settings).AddComponent<PrivacySettingsManager>();
            // Two holders under Privacy: the policy and terms links go in the policy holder, the
            // privacy settings button in the settings holder.
            privacy.privacyPolicyHolder = Child("PolicyHolder", privacy.gameObject);
            privacy.privacySettingsHolder = Child("SettingsHolder", privacy.gameObject);
            privacy.btnPrivacyPolicy = Button(privacy.privacyPolicyHolder, "PolicyLink");
            privacy.btnTermsOfUse = Button(privacy.privacyPolicyHolder, "TermsLink");
            privacy.btnPrivacySettings = Button(privacy.privacySettingsHolder, "PrivacySettingsButton");
            // The addresses opened by the policy and terms links are set here as fixed strings.
            privacy.privacyPolicyURL = "https://example.com/privacy";
            privacy.termsOfUseURL = "https://example.com/terms";
            Button(settings, "Close", settings.AddComponent<PopupCloseButton>().PopupCloseClicked);
            // Plain named children with no components, made only so the names exist under the
            // settings menu.
            Children(settings, "Thanks", "NoGDPR", "PrivacyPolicy", "Line2", "TermsofUse", "Title", "Line1", "RateUs", "PrivacySettings");

            ui.QuitHud = Prefab("QuitHud");
            // Quit and Cancel each call a component added to the quit screen's root.
            Button(ui.QuitHud, "Quit", ui.QuitHud.AddComponent<QuitApplication>().OnApplicationQuit);
            Button(ui.QuitHud, "Cancel", ui.QuitHud.AddComponent<PopupCloseButton>().PopupCloseClicked);

            ui.SkinsScreen = Prefab("SkinsScreen");
            var skins = ui.SkinsScreen.AddComponent<SkinsManager>();
            skins.cardsParent = Child("Cards", ui.SkinsScreen).transform;
            skins.spinningCoin = Child("SpinningCoin", ui.SkinsScreen);
            // MeshFilter and MeshRenderer are the components Unity renders a mesh and material
            // through, so the spinning coin can show a skin.
            skins.spinningCoin.AddComponent<MeshFilter>();
            skins.spinningCoin.AddComponent<MeshRenderer>();
            skins.spinningCoinSecondFace = Child("SecondFace", skins.spinningCoin);
            skins.selectedCoinText = Tmp(ui.SkinsScreen, "SelectedCoin");
            // SkinsManager instantiates a copy of this card for each skin, subscribes to its
            // CoinClicked and activates it.
            skins.cardPrefab = SkinCard();
            var counter = Child("Counter", ui.SkinsScreen).AddComponent<SkinsCounter>();
            // The counter gets the manager, whose GetNumberOfUnlockedSkins counts the skins whose
            // Unlocked is true.
            counter.skinsManager = skins;
            counter.unlockedSkinsText = Tmp(counter.gameObject, "Unlocked");
            Button(ui.SkinsScreen, "Close", ui.SkinsScreen.AddComponent<PopupCloseButton>().PopupCloseClicked);

            ui.SkinConditionScreen = Prefab("SkinConditionScreen");
            // SkinsManager finds this view with GetComponentInChildren(true) on the condition
            // screen and calls Show with a locked card's skin.
            ui.SkinConditionScreen.AddComponent<SkinConditionView>().message = Tmp(ui.SkinConditionScreen, "Message");
            Button(ui.SkinConditionScreen, "Close", ui.SkinConditionScreen.AddComponent<PopupCloseButton>().PopupCloseClicked);
        }

        /// <summary>
        /// Builds the template card the skins screen copies, with an icon, a frame, a lock image
        /// and a lock text as named children.
        /// </summary>
        static SkinView SkinCard()
        {
            var card = Prefab("SkinCard");
            // Made inactive first, so the template's components are not enabled while it sits
            // unused; each copy is activated by SkinsManager.
            card.SetActive(false);
            card.AddComponent<Image>();
            card.AddComponent<Button>();
            var view = card.AddComponent<SkinView>();
            view.icon = Child("Icon", card).AddComponent<Image>();
            view.frame = Child("Frame", card).AddComponent<Image>();
            view.lockImage = Child("Lock", card).AddComponent<Image>();
            view.lockText = Tmp(card, "LockText");
            view.lockSprite = new Sprite { name = "Lock" };
            view.selectedFrame = new Sprite { name = "SelectedFrame" };
            return view;
        }

        /// <summary>
        /// Builds the debug view, the debug menu and the camera setup screen, with one camera
        /// button per camera node given.
        /// </summary>
        static void BuildDebug(LevelDebugManager debug, List<GameObject> cameraNodes)
        {
            debug.DebugView = Prefab("DebugView");
            var display = debug.DebugView.AddComponent<LevelDebugDisplay>();
            display.LevelNameDisplay = Label(debug.DebugView, "LevelName");
            display.SegmentNameDisplay = Label(debug.DebugView, "SegmentName");
            display.SegmentCountDisplay = Label(debug.DebugView, "SegmentCount");
            display.FPSDisplay = Label(debug.DebugView, "LevelFPS");
            // The FPSCounter on the view root writes to the "FPS" label, which is separate from
            // the "LevelFPS" label held by the display.
            debug.DebugView.AddComponent<FPSCounter>().Display = Label(debug.DebugView, "FPS");
            Label(debug.DebugView, "Framerate").gameObject.AddComponent<FramerateDisplay>();

            debug.DebugMenu = Prefab("DebugMenu");
            var menu = debug.DebugMenu;
            // In the menu with its toggle, so the copy's toggle shows and hides the copy's text.
            var fadeText = Label(menu, "FadeText", "Fade");
            var level = Child("LevelSelection", menu).AddComponent<DebugLevelSelection>();
            level.LevelInput = Child("LevelInput", level.gameObject).AddComponent<InputField>();
            level.CurrentLevelDisplay = Label(level.gameObject, "CurrentLevel");
            // The SetLevel button calls the level selection's SetLevel.
            Button(level.gameObject, "SetLevel", level.SetLevel);
            var schemes = Child("ColorSchemes", menu).AddComponent<ColorSchemeSelection>();
            // Each selection component is given a template button object under its own child.
            schemes.Template = Button(schemes.gameObject, "SchemeTemplate").gameObject;
            var segments = Child("TestSegments", menu).AddComponent<TestSegmentSelection>();
            segments.Template = Button(segments.gameObject, "SegmentTemplate").gameObject;
            Button(segments.gameObject, "CreateLayout", segments.CreateNewLayout);
            Button(menu, "CameraToggle").gameObject.AddComponent<CameraToggle>();
            var view = Button(menu, "DebugViewToggle");
            var viewToggle = view.gameObject.AddComponent<ToggleDebugView>();
            // Passing true lets GetComponentInChildren also find a Text on an inactive child.
            viewToggle.SenderText = view.GetComponentInChildren<Text>(true);
            view.onClick.AddListener(viewToggle.PerformToggle);
            var fade = Button(menu, "FadeToggle");
            var fadeToggle = fade.gameObject.AddComponent<FadeDebugToggle>();
            fadeToggle.SenderText = fade.GetComponentInChildren<Text>(true);
            // The fade toggle also gets the "Fade" label created earlier in the menu, next to the
            // toggle.
            fadeToggle.ToggleText = fadeText;
            fade.onClick.AddListener(fadeToggle.PerformFadeToggle);
            var ads = Button(menu, "AdsToggle");
            // Each toggle component is given its own Button, and GetComponent then returns the
            // same component so its Toggle can be added as the click listener.
            ads.gameObject.AddComponent<ToggleAds>().Button = ads;
            ads.onClick.AddListener(ads.GetComponent<ToggleAds>().Toggle);
            var ab = Button(menu, "ABToggle");
            ab.gameObject.AddComponent<ToggleAB>().Button = ab;
            ab.onClick.AddListener(ab.GetComponent<ToggleAB>().Toggle);
            var allSkins = Button(menu, "SkinsToggle");
            allSkins.gameObject.AddComponent<ToggleSkins>().Button = allSkins;
            allSkins.onClick.AddListener(allSkins.GetComponent<ToggleSkins>().Toggle);
            var unlock = Button(menu, "SkinUnlockToggle");
            unlock.gameObject.AddComponent<SkinUnlockToggle>().Button = unlock;
            unlock.onClick.AddListener(unlock.GetComponent<SkinUnlockToggle>().Toggle);
            Button(menu, "CameraSetupToggle").gameObject.AddComponent<ActivateCameraSetupButtons>();

            debug.DebugCameraSetup = Prefab("DebugCameraSetup");
            var setup = debug.DebugCameraSetup.AddComponent<DebugCameraSetup>();
            setup.CameraButtons = new List<Button>();
            // One button per node, named from 1: with three nodes the buttons are "Camera1",
            // "Camera2" and "Camera3"; an empty list gives none.
            for (var i = 0; i < cameraNodes.Count; i++)
            {
                setup.CameraButtons.Add(Button(debug.DebugCameraSetup, "Camera" + (i + 1)));
            }
            // The same list object passed in is stored, not a copy, so later changes to it show in
            // both places.
            debug.CameraNodes = cameraNodes;
        }

        /// <summary>
        /// Creates one child under parent for each name and discards the results; with no names it
        /// does nothing.
        /// </summary>
        static void Children(GameObject parent, params string[] names)
        {
            foreach (var name in names)
            {
                Child(name, parent);
            }
        }
    }
}
