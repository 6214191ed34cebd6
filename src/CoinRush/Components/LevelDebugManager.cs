/*
 * Creates debug UI in debug builds and switches it with each run. The debug menu is shown between
 * runs and hidden during one, while the camera setup is shown during a run only when
 * ActivateCameraSetupButtons.Active is set. Start replaces the prefab fields with the created
 * instances, so the handlers act on those copies.
 */
using HyperCasual.Extensions;
using System.Collections.Generic;
using UnityEngine;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Utilities;

namespace CoinRush.Components
{
    public class LevelDebugManager : MonoBehaviour
    {

        public GameObject DebugView;
        public GameObject DebugMenu;
        public GameObject DebugCameraSetup;

        public List<GameObject> CameraNodes;

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
        public void Start() {
            Debug.Log("LevelDebugManager::Starting");

            // Outside a debug build the handlers are never subscribed, so nothing changes when a
            // run starts or ends.
            if (!Debug.isDebugBuild)
                return;

            DebugView = Utilities.GameUtilities.InstantiateEntity.Perform(DebugView).SetActiveSelf(true);
            DebugMenu = Utilities.GameUtilities.InstantiateEntity.Perform(DebugMenu).SetActiveSelf(true);
            // The camera setup starts hidden and receives CameraNodes, and the value returned by
            // Initialize is what the field keeps.
            DebugCameraSetup = Utilities.GameUtilities.InstantiateEntity.Perform(DebugCameraSetup).SetActiveSelf(false).GetComponent<UIComponents.DebugUI.DebugCameraSetup>().Initialize(CameraNodes);

            RunManager.Instance.RunStarting += HandleRunStarted;
            RunManager.Instance.RunFinished += HandleRunFinished;
        }

        void HandleRunFinished(object sender, System.EventArgs args)
        {
            DebugMenu.SetActiveSelf(true);

            DebugCameraSetup.SetActiveSelf(false);
        }

        void HandleRunStarted(object sender, System.EventArgs args)
        {
            DebugMenu.SetActiveSelf(false);

            DebugCameraSetup.SetActiveSelf(ActivateCameraSetupButtons.Active);
        }
    }
}
