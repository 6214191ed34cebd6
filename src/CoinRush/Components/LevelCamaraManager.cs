/*
 * Keeps a list of selectable virtual camera targets with only the one at Index active, and stores
 * Index in GamePrefs. Initialize subscribes to run events and to the coin's Falling event, so
 * RunManager.Instance and Coin.Instance must exist before it runs. On the first run
 * (ConsecutiveRuns of zero), cameras are reset when the run initializes and attached to the coin
 * when it starts. When the coin falls, every target and the finish manager's two cameras stop
 * following. ChangeCamera cycles through the targets and publishes the active CameraController.
 */
using System.Collections.Generic;
using System.Linq;

using Cinemachine;

using CoinRush.Data;
using CoinRush.Extensions;

using HyperCasual.Extensions;

using System;

using UnityEngine;

namespace CoinRush.Components
{
    /// <summary>
    /// Manages the level camera, allowing selection from multiple available camera angles.
    /// </summary>
    public class LevelCamaraManager : MonoBehaviour
    {
        #region Properties

        /// <summary>
        /// Must stay within 0 to Targets.Count - 1, because GetActiveTarget and ToggleCurrent index
        /// Targets with it directly.
        /// </summary>
        public int Index;

        public GameObject MainCamera;

        public List<GameObject> Targets;

        public RunManager Run
        {
            get
            {
                return RunManager.Instance;
            }
        }

        #endregion

        #region Public Methods

        // Retrieves the currently active target camera.
        public GameObject GetActiveTarget()
        {
            return this.Targets[this.Index];
        }

        // Initializes the level camera manager.
        public void Initialize()
        {
            Debug.Log("LevelCameraManager::Initializing");
            // Restores the camera choice from an earlier session before the matching target is
            // activated below.
            this.Index = GamePrefs.GetLevelCamera();
            this.Run.RunInitialized += this.HandleRunInitialize;
            this.Run.RunStarting += this.HandleRunStarting;
            Coin.Instance.Falling += this.HandleFalling;
            this.ToggleCurrent();
        }

        // Handler for the falling event, all cameras stop following the player.
        private void HandleFalling(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Falling");
            var cameras = this.GenerateFullCameraTargets();

            foreach (var target in cameras)
            {
                var camera = target.GetComponent<CinemachineVirtualCamera>();
                camera.Follow = null;
                camera.LookAt = null;
            }
        }

        // Handler for the event when the run starting.
        private void HandleRunStarting(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Run Starting");

            // Cameras are attached to the coin only when ConsecutiveRuns is zero; in other runs
            // their follow setup is left as it was.
            if (this.Run.ConsecutiveRuns == 0)
            {
                this.InitializeCameras();
            }
        }

        // Handler for the event when the run is initializing.
        private void HandleRunInitialize(object sender, EventArgs args)
        {
            Debug.Log("LevelCameraManager::Handling Run Initialized");

            if (this.Run.ConsecutiveRuns == 0)
            {
                this.ResetCamerasWithMain();
            }
        }

        // Initialize all cameras.
        public void InitializeCameras()
        {
            Debug.Log("LevelCameraManager::Initializing Cameras");
            var cameras = this.GenerateFullCameraTargets();

            foreach (var target in cameras)
            {
                var camera = target.GetComponent<CinemachineVirtualCamera>();
                camera.Follow = Coin.Instance.FollowTarget;
                camera.LookAt = Coin.Instance.FollowTarget;
                // Each camera's child TransformReset puts its transform back after the new follow
                // targets are assigned.
                target.GetComponentInChildren<TransformReset>().Reset();
            }
        }

        // Resets all virtual cameras.
        public void ResetVirtualCameras()
        {
            var cameras = this.GenerateFullCameraTargets();

            foreach (var target in cameras)
            {
                var camera = target.GetComponent<CinemachineVirtualCamera>();
                camera.Follow = null;
                camera.LookAt = null;
                target.GetComponentInChildren<TransformReset>().Reset();
            }
        }

        // Reset all virtual cameras and the main camera.
        public void ResetCamerasWithMain()
        {
            Debug.Log("LevelCameraManager::Resetting Cameras");
            this.MainCamera.GetComponentInChildren<TransformReset>().Reset();
            this.ResetVirtualCameras();
        }

        // Changes which camera the level will use for the run.
        public void ChangeCamera()
        {
            // Wraps around, e.g. with 3 targets Index 2 becomes (2 + 1) % 3 = 0.
            this.Index = (this.Index + 1) % this.Targets.Count;
            GamePrefs.SetLevelCamera(this.Index);
            this.ToggleCurrent();
        }

        // Toggles the camera target in use.
        private void ToggleCurrent()
        {
            for (var i = 0; i < this.Targets.Count; i++)
            {
                this.Targets[i].SetActiveState(this.Index == i);
            }

            // The static CameraController.Instance always points at the active target's
            // controller, so other code reaches whichever camera is selected.
            CameraController.Instance = this.Targets[this.Index].GetComponent<CameraController>();
        }

        /// <summary>
        /// ToList copies Targets, so adding the finish manager's enter and tunnel cameras leaves
        /// Targets unchanged; LevelFinishManager must sit on this same GameObject.
        /// </summary>
        private List<GameObject> GenerateFullCameraTargets()
        {
            var finish_manager = this.GetComponent<LevelFinishManager>();
            var cameras = this.Targets.ToList();
            cameras.Add(finish_manager.EnterCamera);
            cameras.Add(finish_manager.TunnelCamera);
            return cameras;
        }

        #endregion
    }
}
