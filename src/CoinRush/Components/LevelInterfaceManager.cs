/*
 * Runs the game's menus and HUDs as a stack of screens held by one shared instance. Initialize
 * must run first, because it replaces each screen prefab field with an inactive instance, and
 * every later call works on those instances. Handle methods push a screen onto activeScreens
 * through PushScreen, which hides the screen below by default, and PopScreen hides the top screen
 * and shows the one beneath it again. HandleBackButton reads the stack, the no-internet flag and
 * which screens are active to choose between opening the quit screen, popping a screen, or passing
 * the press to the revive, rate-us or run logic. Several Handle methods also hide child objects by
 * exact name after showing a screen.
 */
using System;
using System.Collections.Generic;
using HyperCasual.Data;
using HyperCasual.Extensions;
using HyperCasual.Gameplay;
using CoinRush.Components;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace CoinRush.Components
{
    public class LevelInterfaceManager : MonoBehaviour
    {
      

        //open/closing-element
        public GameObject StartRunMenu;
        public GameObject LevelCompletedMenu;
        public GameObject LevelFailedMenu;
        public GameObject LevelHud;
        public GameObject LevelReviveHud;
        public GameObject TutorialHud;

        public GameObject RateUsHud;
        public GameObject PauseHud, SettingsMenu;
        public GameObject QuitHud;
        public GameObject SkinsScreen, SkinConditionScreen;
        /// <summary>
        /// AttemptTutorial sets this when level 0 starts, and while it is true every PushScreen
        /// also hides TutorialHud.
        /// </summary>
        private bool tutorialActive;
        /// <summary>
        /// This list works as a stack whose last entry is the top screen. ArePopupsOpen and
        /// HandleBackButton decide by its count, so a screen shown through PushScreen has to leave
        /// through PopScreen or through the RemoveAll and Clear calls in InitializeForRun.
        /// </summary>
        public List<GameObject> activeScreens;
        /// <summary>
        /// This is true between ShowNoInternetConnectionMessage and NoInternetHudHidden. While it
        /// is set, ArePopupsOpen returns true even with an empty stack, and the back button only
        /// raises CloseNoInternetHUD.
        /// </summary>
        private bool noInternetHUDActive = false;
        /// <summary>
        /// This is the most recently pushed screen, the one PopScreen hides. It can still point at
        /// an already hidden screen after the stack empties.
        /// </summary>
        private GameObject currentScreen;



        //#region singleton
        public static LevelInterfaceManager Instance
        {
            get;
            private set;
        }

        public static bool Exists
        {
            get
            {
                return Instance != null;
            }
        }
        //#endregion

        public static event System.Action CloseNoInternetHUD = delegate { };

        public RunManager Run
        {
            get { return RunManager.Instance; }
        }


        /// <summary>
        /// Because this is static, the count of completed-menu displays is shared by all instances
        /// and kept across scene loads.
        /// </summary>
        public static int completeNum = 0;

        //#region lifecycle
        public void Awake()
        {
            // The first instance to wake becomes Instance, and a later one leaves it unchanged.
            if (Instance == null)
            {
                Instance = this;

            }
        }
        //#endregion

        /*
            Pop-UP Window 을 열려있는지의 여부를 묻는다.
        */
        public bool ArePopupsOpen()
        {
            // For example, with an empty stack and the no-internet message up this still returns
            // true, so the back button closes that message instead of opening the quit screen.
            return activeScreens.Count > 0 || noInternetHUDActive;
        }


        public void ShowLevelCompletedMenu()
        {
            completeNum++;

            PushScreen(LevelCompletedMenu, ScreenPushMode.DeactivatePrevious);

            Debug.Log(LevelCompletedMenu.GetComponentsInChildren<Text>().Length + "========LevelInterfaceManager");

            // Passing true includes inactive children, so the named objects are found even when
            // they or their parents are inactive. The other Handle methods omit it and only reach
            // children that are already active. The array also holds the menu's own Transform.
            Transform[] _t = LevelCompletedMenu.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < _t.Length; ++i)
            {
                Debug.Log(_t[i].name + "++++++++LevelInterfaceManager++++++++++++");
                if ("NoAdsButton" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("Settings" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
                if ("Reys2" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
                if ("TextMeshPro Text" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
                if ("NativeCampaignDisplay" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
                if ("Intersticial" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
            }
        }


        //#region internal
        /*
            * 주어진 타겟을 활성화 시킨다.
            * 선택에 따라 이전의 활성화된 화면을 비활성화 시키거나, 
            * 유지시킨 채 새로운 화면을 활성화시킨다.
        */
        private void PushScreen(GameObject target, ScreenPushMode mode = ScreenPushMode.DeactivatePrevious)
        {
            // With KeepPreviousActive the lower screen stays visible under the new one, as it does
            // for the skin screens.
            if (currentScreen != null && mode == ScreenPushMode.DeactivatePrevious)
            {
                currentScreen.SetActive(false);

            }

            if (tutorialActive)
            {
                TutorialHud.SetActive(false);
            }

            target.SetActive(true);
            // Pushing a screen that is already on the stack adds a second entry, and each
            // PopScreen removes only one of them.
            activeScreens.Add(target);

            currentScreen = target;
        }

        /*
            * 스택구조에서 마지막에 활성화된 화면을 비활성화 시킨다.
        */
        public void PopScreen()
        {

            // The stack must not be empty, because with zero entries RemoveAt(-1) throws
            // ArgumentOutOfRangeException before anything is hidden.
            activeScreens.RemoveAt(activeScreens.Count - 1);
            currentScreen.SetActive(false);

        // When nothing is left, currentScreen still refers to the screen that was just hidden.
        if (activeScreens.Count == 0) { return; }

            //이전 활성화된 화면을 다시 활성화시킨다.
            currentScreen = activeScreens[activeScreens.Count-1];

            // A screen pushed over with DeactivatePrevious was hidden when it was covered, so it
            // is shown again here, while a screen kept active needs no change.
            if (!currentScreen.activeSelf)
            {
                currentScreen.SetActive(true);
            }
        }


     


        /*
            * Rate Us 메세지를 띄운다.
            * RateUsHud 스크립트에 구현되어 있다.
        */
        public void HandleRateUs()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Rate Us"); 

            PushScreen(RateUsHud, ScreenPushMode.DeactivatePrevious);
        }


        /*
            * 게임 세팅 패널을 띄운다.
        */
        public void HandleSettings()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Settings Menu");

            PushScreen(SettingsMenu, ScreenPushMode.DeactivatePrevious);

            // Without the includeInactive argument, children that are already inactive are not
            // visited.
            Transform[] _t = SettingsMenu.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _t.Length; ++i)
            {
                Debug.Log(_t[i].name + "*************===========LevelInterfaceManager_SettingsPanel");
                if (_t[i].name == "Thanks") {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "NoGDPR")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "PrivacyPolicy")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "Line2")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "TermsofUse")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "Title")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "Line1")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "RateUs")
                {
                    _t[i].gameObject.SetActive(false);
                }
                if (_t[i].name == "PrivacySettings")
                {
                    _t[i].gameObject.SetActive(false);
                }
            }

        }

        /*
            * 정지 옵션 창을 띄운다. 
        */
        public void HandlePause()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Pause");

            PushScreen(PauseHud, ScreenPushMode.DeactivatePrevious);
        
            Transform[] _t = PauseHud.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _t.Length; ++i)
            {
                Debug.Log(_t[i].name + "++++++++LevelInterfaceManager***********+++++++");
                if ("Settings" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

            }

            // The match is on the whole text, with exact case and spacing.
            TextMeshProUGUI[] _ttmp = PauseHud.GetComponentsInChildren<TextMeshProUGUI>();
            for (int i = 0; i < _ttmp.Length; ++i)
            {
                Debug.Log(_ttmp[i].text + "88888888888888888888888");
                if ("game paused" == _ttmp[i].text)
                {
                    _ttmp[i].gameObject.SetActive(false);
                }
            }



        }
        //#endregion


        //#region messages

        public void HandleRunRevive()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Run Failed");

            PushScreen(LevelReviveHud, ScreenPushMode.DeactivatePrevious);
            // Only TutorialHud is hidden here, and tutorialActive keeps its value.
            EntitySetExtensions.SetActiveState(TutorialHud, false);
        }

        /*
            * 광고 보고 부활하기를 시청하지 않았을 때,
            * 보이는 게임오버 창을 띄운다.
        */
        public void HandleRunFailed()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Run Failed after revive counter expire");

            PushScreen(LevelFailedMenu, ScreenPushMode.DeactivatePrevious);
            EntitySetExtensions.SetActiveState(TutorialHud, false);

            Transform[] _t = LevelFailedMenu.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _t.Length; ++i)
            {
                Debug.Log(_t[i].name + "++++++++LevelInterfaceManager============+++++++");
                if ("NoAdsButton" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("Settings" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("Completed" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("GameOver" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("NativeCampaignDisplay" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

                if ("Intersticial" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }

            }
        }
        /*
            * 캐릭터 스킨을 고르는 메뉴를 띄운다.
        */
        public void HandleSkinScreen()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Skin Screen");
            Debug.Log("======");
            PushScreen(SkinsScreen, ScreenPushMode.KeepPreviousActive);
            Debug.Log("------");
            // GetComponents reads only the screen's root object, not its children.
            Component[] components = SkinsScreen.GetComponents(typeof(Component));

            foreach (Component component in components)
            {
                Debug.Log(component.GetType() + "=============");
            }
        }

        /*
            * 스킨 조건 화면을 띄운다.
        */
        public void HandleSkinConditionScreen()
        {
            Debug.LogFormat("LevelInterfaceManager::Handling Skin Condition Screen");

            PushScreen(SkinConditionScreen, ScreenPushMode.KeepPreviousActive);
        }


        /*
            * 게임 USE - 설정 
        */
        public void InitializeForRun()
        {
            Debug.LogFormat("LevelInterfaceManager::Initializing For Run");
            // StartRunMenu, LevelHud and SkinsScreen are left as they are here.
            EntitySetExtensions.SetActiveState(LevelCompletedMenu, false);
            EntitySetExtensions.SetActiveState(LevelFailedMenu, false);
            EntitySetExtensions.SetActiveState(LevelReviveHud, false);
      
            EntitySetExtensions.SetActiveState(RateUsHud, false);
            EntitySetExtensions.SetActiveState(PauseHud, false);
            EntitySetExtensions.SetActiveState(SettingsMenu, false);
            EntitySetExtensions.SetActiveState(QuitHud, false);
            EntitySetExtensions.SetActiveState(SkinConditionScreen,false);
            // The screens hidden here, and any hidden under them, leave the stack too, so a next
            // run's HUD is its only entry.
            activeScreens.RemoveAll(screen => !screen.activeSelf);



            // 최초 시작시 시작 메뉴 화면을 띄운다.
            if (Run.ConsecutiveRuns == 0)
            {
                // On a first run the current screen is hidden and forgotten, so the next
                // PushScreen has nothing below it to hide.
                if (currentScreen != null)
                {
                    currentScreen.SetActive(false);
                    currentScreen = null;
                }

                activeScreens.Clear();
                // StartRunMenu is activated directly instead of being pushed, so it never enters
                // the stack. With nothing else open, ArePopupsOpen returns false and the back
                // button opens the quit screen.
                StartRunMenu.SetActive(true);
            }

            // This loop runs on every call, whether or not the start menu was just shown.
            Transform[] _t = StartRunMenu.GetComponentsInChildren<Transform>();
            for (int i = 0; i < _t.Length; ++i)
            {
                Debug.Log(_t[i].name + "++++++++*************");
                if ("NoAdsButton" == _t[i].name)
                {
                    _t[i].gameObject.SetActive(false);
                }
                
            }
        }

        /*
            * 게임 시작 시 appear
        */
        public void InitializeInRun()
        {
            Debug.LogFormat("LevelInterfaceManager::Initializing In Run");
            // LevelHud is pushed only when it is hidden, so a HUD still active from an earlier run
            // does not get a second stack entry.
            if (!LevelHud.activeSelf){
                PushScreen(LevelHud, ScreenPushMode.DeactivatePrevious);
            }

            // The start menu is hidden directly because it was never pushed.
            StartRunMenu.SetActive(false);

            //// 튜토리얼을 띄운다.
            AttemptTutorial();
        }
        /*
            * 화면 UI 초기화
        */
        public void Initialize()
        {
            Debug.LogFormat("LevelInterfaceManager::Initializing");

            // From here on each field points at the instance, so every later use, including a
            // second Initialize call, works on the instance instead of the prefab.
            LevelReviveHud = Load(LevelReviveHud);
            LevelCompletedMenu = Load(LevelCompletedMenu);
            LevelFailedMenu = Load(LevelFailedMenu);
            StartRunMenu = Load(StartRunMenu);
            LevelHud = Load(LevelHud);
            TutorialHud = Load(TutorialHud);
            RateUsHud = Load(RateUsHud);
            PauseHud = Load(PauseHud);
            SettingsMenu = Load(SettingsMenu);
            QuitHud = Load(QuitHud);
            SkinsScreen = Load(SkinsScreen);
            SkinConditionScreen = Load(SkinConditionScreen);
        }

        private GameObject Load(GameObject target)
        {
            var entity = GameUtilities.InstantiateEntity.Perform(target);
            // The copy is returned inactive, so a screen only appears once it is pushed or
            // activated.
            return entity.InitializeAll().SetActiveState(false);
        }




        /*
            * 튜토리얼을 볼건지 맨 첫 시작을 하는지 
        */
        private void AttemptTutorial()
        {
            // This reads the LevelFunnelManager on the RunManager's GameObject, and the tutorial
            // appears only when its LevelList.CurrentLevel is 0.
            if (Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel == 0)
            {
                tutorialActive = true;
                TutorialHud.SetActive(true);
            }
        }

        /*
            * 게임 종료 창을 띄운다.
        */
        public void HandleQuitScreen()
        {
            // The default mode is used, so the screen below is hidden.
            PushScreen(QuitHud);
        }

        /*
            * 뒤로 가기 버튼을 입력으로 받았을때
        */
        public void HandleBackButton()
        {
            // With an empty stack and no no-internet message, as on the start menu, the back
            // button opens the quit screen.
            if (!ArePopupsOpen())
            {
                HandleQuitScreen();
                return;
            }
            // 인터넷을 체크할 때 떠 있는 창이다.
            if (noInternetHUDActive)
            {
                // The event starts with an empty handler, so raising it does not fail when nothing
                // subscribes. noInternetHUDActive is cleared only when NoInternetHudHidden is
                // called.
                CloseNoInternetHUD();
                return;

            } else if (activeScreens.Count == 1 && (activeScreens[0].name == this.SettingsMenu.name || activeScreens[0].name == this.QuitHud.name || activeScreens[0].name == this.SkinsScreen.name || activeScreens[0].name == this.SkinConditionScreen.name))
            {
                // A lone Settings, Quit, Skins or Skin Condition screen is closed, and the screens
                // are compared by their GameObject names.
                Instance.PopScreen();
                return;
            }
            else if (activeScreens.Count == 1)
            {
                // Any other lone screen, such as LevelHud during play, ignores the press.
                return;
            }
            // 부활창이 떠 있을 때
            if (LevelReviveHud.activeSelf)
            {
                // From this point at least two screens are stacked, and an active revive screen
                // handles the press itself.
                LevelReviveHud.GetComponent<ReviveScreen>().BackClicked();
                return;
            }

            // 레벨 끝나고 보상 받은 후 버튼이 화면에서 사라질 때
            if (LevelCompletedMenu.activeSelf && !SettingsMenu.activeSelf && !SkinsScreen.activeSelf)
            {
                // Neither this branch nor the failed-level branch returns, so after starting a
                // level or a retry the rate-us check still runs and the method ends with
                // PopScreen.
                RunManager.Instance.StartNextLevel();
            }

            // 레벨 실패 시
            if (LevelFailedMenu.activeSelf && !SettingsMenu.activeSelf)
            {
                RunManager.Instance.InitializeRetryRun();
            }

            // 평가 화면이 떠 있을 때
            if (RateUsHud.activeSelf)
            {
                RateUsHud.GetComponent<RateUsHud>().BakcButtonClicked();
                return;
            }

            // For example, a Settings screen pushed over the pause screen is hidden, and the pause
            // screen is shown again.
            Instance.PopScreen();
        }

        /*
            * 인터넷 제어 문제 창을 보여주고 hide
        */
        public void ShowNoInternetConnectionMessage()
        {
            noInternetHUDActive = true;
            NoInternetHUD.Show();
        }

        public void NoInternetHudHidden()
        {
            // This has to be called when the message closes, or ArePopupsOpen keeps returning
            // true.
            noInternetHUDActive = false;
        }

        public void EnablePauseButton()
        {
            // This expects an EnableCanvasGroup component on the LevelHud instance.
            LevelHud.GetComponent<EnableCanvasGroup>().EnableButton();
        }
        //#endregion
    }
}
