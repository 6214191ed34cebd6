/*
 * Builds each run's level as a chain of segment instances laid end to end from a running position,
 * and counts the segments the coin enters. Initialize must run first, because it copies the color
 * scheme map and subscribes to the segment-entry event of Coin.Instance. InitializeForRun destroys
 * the previous layout but keeps its end segment. On new runs it also picks a color scheme and a
 * segment template. It then instantiates the start segment plus the template, sets the last
 * instance aside as EndSegment and measures the level from its finish line. Continue and revive
 * runs reuse the scheme and template from the latest new run, and a revive run skips template
 * segments until it reaches the saved one.
 */
using System.Collections.Generic;
using System.Linq;
using HyperCasual.Data;
using HyperCasual.Extensions;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using UnityEngine;

namespace CoinRush.Components
{
    /*
        * LevelLayoutManager는 Level 구조를 담당한다.
    */

    public class LevelLayoutManager : MonoBehaviour
    {
        //#region editor
        public CommonSegmentData CommonSegments;
        /// <summary>
        /// Initialize replaces this with an instantiated copy, and that copy is the one UpdateLists
        /// and GetScheme use.
        /// </summary>
        public ColorSchemeMap SchemeMap;


        //#region test-layout
        [Header("Test Layout")]
        public List<GameObject> TestSegments;
        /// <summary>
        /// CreateLayoutTemplate uses the first test source that is set, in this order:
        /// TestSegments, then TestSegmentList, then TestPackage with TestIndexes. The first two
        /// apply only in the editor, while TestPackage with TestIndexes also applies outside it.
        /// </summary>
        public SegmentListData TestSegmentList;
        public LevelSegmentListData TestPackage;
        public List<int> TestIndexes;
        //#endregion
        //#endregion
        
        //#region properties
        public int CurrentSegmentIndex
        {
            get;
            private set;
        }

        public ColorSchemeData ColorScheme
        {
            get;
            private set;
        }

        /// <summary>
        /// Only new runs rebuild this, and continue and revive runs reuse it.
        /// </summary>
        public List<GameObject> LayoutTemplate
        {
            get;
            private set;
        }    

        /// <summary>
        /// Holds the segment instances in placement order, without the end segment, which
        /// GenerateSegments moves to EndSegment.
        /// </summary>
        public List<GameObject> Layout
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the finish line's z position minus one, set by CalculateLevelSize.
        /// </summary>
        public float LevelSize
        {
            get;
            private set;
        }

        public LevelEndSegment EndSegment
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the end segment of the layout destroyed by the last InitializeForRun. It is not in
        /// Layout, so it survives that destruction.
        /// </summary>
        public LevelEndSegment PreviousEndSegment
        {
            get;
            private set;
        }


        /// <summary>
        /// The world point where the next segment's StartPos is placed, reset to the origin on each
        /// InitializeForRun.
        /// </summary>
        private Vector3 _next_position;


        //#region accessibility
        public RunManager Run
        {
            get { return RunManager.Instance; }
        }

        public RunStartType StartType
        {
            get { return Run.StartType; }
        }

        public bool TestingSegmentsEnabled
        {
            get { return TestPackage.Target != null; }
        }
        //#endregion
        //#endregion

        //#region internal
        public LevelLayoutManager SetCurrentSegmentIndex(int value)
        {
            // Each segment entry increments this index, and HandleCoinEnteredSegment acts when it
            // reaches 0 and 1. The value set here therefore decides which entries trigger those
            // actions.
            Debug.LogFormat("LevelLayoutManager::Setting Current::{0}", value);
            CurrentSegmentIndex = value;
            return this;
        }

        public LevelEndSegment FindEndSegment()
        {
            return Layout.GetLast().GetComponent<LevelEndSegment>();
        }
        //#endregion

        //#region messages

        public void Initialize()
        {
            SchemeMap = InstantiateData.Perform(SchemeMap);
            // Coin.Instance must already exist, and each call adds another subscription.
            Coin.Instance.EnteringSegment += HandleCoinEnteredSegment;

            SchemeMap.UpdateLists();
        }

        public void HandleRunFailed()
        {
            Debug.Log("LevelLayoutManager::Handling Run Failed");

            // Both end segments are destroyed, including the one kept from the previous layout.
            if (EndSegment != null)
            {
                Destroy(EndSegment.gameObject);
            }

            if (PreviousEndSegment != null)
            {
                Destroy(PreviousEndSegment.gameObject);
            }
        }

        public void InitializeInRun()
        {
            Debug.Log("LevelLayoutManager::Initializing In Run");

            if (PreviousEndSegment != null)
            {
                // Only the Wall is hidden here, and the segment itself is destroyed once the index
                // reaches 1.
                PreviousEndSegment.Wall.SetActiveState(false);
            }
        }

        public void InitializeForRun()
        {
            Debug.Log("LevelLayoutManager::Initializing For Run");

            // The order matters: the old layout must be destroyed before GenerateSegments replaces
            // Layout, HandleNewRun must set ColorScheme and LayoutTemplate before segments use
            // them, and CalculateLevelSize needs EndSegment.
            _next_position = new Vector3();

            DestroyPreviousLayout();

            HandleNewRun();

            GenerateSegments();

            CalculateLevelSize();
        }
        //#endregion

        //#region internal
        private void HandleNewRun()
        {
            // Continue and revive runs keep ColorScheme and LayoutTemplate from the last new run,
            // so a new run has to come first to create them.
            if (StartType != RunStartType.New)
            {
                return;
            }

            // A scheme in ColorSchemeSelection.Scheme overrides the one the map gives for the
            // current level.
            ColorScheme = ColorSchemeSelection.Scheme 
                ?? SchemeMap.GetScheme(Run.GetComponent<LevelFunnelManager>().CurrentLevel);

            RenderSettings.fogColor = ColorScheme.FogColor;
            Run.GetComponent<LevelCamaraManager>().MainCamera.GetComponent<Camera>().backgroundColor = ColorScheme.BackgroundColor;

            GenerateLayoutTemplate();
        }

        //레벨 진행에 따른 세그먼트 생성 및 방해물 색 적용
        private void GenerateSegments()
        {
            Debug.Log("LevelLayoutManager::Generating Layout Segments");

            // The template is copied so that PopFirst consumes the copy and LayoutTemplate stays
            // intact for later runs.
            var remaining = LayoutTemplate.ToList();
            remaining.InsertFirst(SelectStartSegment());
            Layout = new List<GameObject>();

            if (StartType == RunStartType.Revive)
            {
                var mark = false;
                //부활시 저장해 놓은 마지막 액티브 세그먼트 체크
                string _next_segment_check = RunManager.Instance.GetLastActiveSegment() ?? "NewStart";
                

                while (!remaining.IsEmpty())
                {
                    var target = remaining.PopFirst();

                    if (!mark)
                    {
                        // For example, with remaining set to Revive, A, B, C, End and a saved name
                        // of B: A is skipped, B sets mark and is kept, then C and End follow.
                        // Before the mark, the start segment is kept only if it is named Revive,
                        // and End is kept by its name check. A value of NewStart or Segment keeps
                        // everything.
                        if (target.transform.name == _next_segment_check || _next_segment_check == "NewStart" || _next_segment_check == "Segment")
                        {
                            mark = true;
                        }
                    }

                    if(mark || target.transform.name == "Revive" || target.transform.name == CommonSegments.End.name)
                    {
                        var segment = GenerateSegment(target)
                      .AddMarkers()
                      .UpdateScheme(ColorScheme);
                        Layout.Add(segment.gameObject);
                    }




                }
            }
            else
            {
                while (!remaining.IsEmpty())
                {
                    var target = remaining.PopFirst();
                    var segment = GenerateSegment(target)
                        .AddMarkers()
                        .UpdateScheme(ColorScheme);

                    Layout.Add(segment.gameObject);
                }
            }

            // The template ends with CommonSegments.End, so the last instance generated is the end
            // segment. Removing it from Layout means DestroyPreviousLayout leaves it alive as
            // PreviousEndSegment.
            EndSegment = Layout.PopLast().GetComponent<LevelEndSegment>();

            InitializeNewStartSegment();
        }
       
        //**** 세그먼트 배치 역할 **//
        public Segment GenerateSegment(GameObject segment_target) {
            var instance = Utils.SpawnObject(segment_target, transform);
            var segment = instance.GetComponent<Segment>();

            // This places the instance so its StartPos lands on _next_position. For example, with
            // _next_position at z 40 and StartPos at local z -5, the instance goes to z 45, which
            // puts StartPos at 40 for an unrotated, unscaled instance. EndPos is then read in
            // world space to start the next segment.
            instance.transform.position = _next_position - segment.StartPos.localPosition;

            _next_position = segment.EndPos.position;

            return segment;
        }

        private void InitializeNewStartSegment()
        {
            // At least one instance must remain in Layout after the end segment is removed, or
            // this index throws.
            var start_segment = Layout[0].GetComponentInChildren<LevelNewStartSegment>();

            if (start_segment != null)
            {
                start_segment.InitializeForRun();
            }
        }

        private void HandleCoinEnteredSegment(object sender, ValueArgs<Segment> args)
        {
            ++CurrentSegmentIndex;

            // Reaching 0 connects the joystick and feeds it a touch at Vector3.zero.
            if(CurrentSegmentIndex == 0)
            {

                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);
            }

            //출발 지점에서 점프해서 벽에 닿지 않도록 이전 세그먼트 벽 비활성화
            if (CurrentSegmentIndex == 1 && PreviousEndSegment != null)
            {
                Destroy(PreviousEndSegment.gameObject, 0.5f);
            }
        }

        private void GenerateLayoutTemplate()
        {
            Debug.Log("LevelLayoutManager::Generating Layout Template");

            LayoutTemplate = CreateLayoutTemplate();
            // End is appended last, so it is always the final template entry.
            LayoutTemplate.InsertLast(CommonSegments.End);
        }

        private GameObject SelectStartSegment()
        {
            // A revive takes priority. Otherwise a ConsecutiveRuns of 0 picks StartNewRun, and any
            // higher count picks StartContinueRun.
            var is_new_run = RunManager.Instance.ConsecutiveRuns == 0;

            if (StartType == RunStartType.Revive)
            {
                return CommonSegments.Revive;
            }

            return is_new_run ? CommonSegments.StartNewRun
                : CommonSegments.StartContinueRun;
        }

        private void DestroyPreviousLayout()
        {
            // There is nothing to destroy on the first run, while Layout is still null.
            if (Layout.IsNullOrEmpty())
            {
                return;
            }

            Debug.Log("LevelLayoutManager::Destroying Previous Layout");
            foreach (var segment in Layout)
            {
                Destroy(segment);
            }

            // EndSegment is not in Layout, so it survives the loop above and is kept here.
            PreviousEndSegment = EndSegment;
        }

        private void CalculateLevelSize()
        {
            // The true argument finds the finish line even when it is inactive.
            var finish_line = EndSegment.GetComponentInChildren<FinishLine>(true).transform;
            // For example, a finish line at z 250 gives a LevelSize of 249.
            LevelSize = finish_line.position.z - 1;
        }

        private List<GameObject> CreateLayoutTemplate()
        {
            if (!TestSegments.IsNullOrEmpty() && Application.isEditor)
            {
                return TestSegments.ToList();   
            }
    
            if (TestSegmentList != null && Application.isEditor)
            {
                return TestUtilities.GenerateTestSegmentList.Perform(TestSegmentList);
            }

            if (TestPackage.Target != null
                && !TestIndexes.IsNullOrEmpty())
            {
                return TestUtilities.GenerateTestLayout.Perform(TestPackage, TestIndexes);
            }

            // When no test source applies, the template comes from the LevelFunnelManager on this
            // GameObject.
            return GetComponent<LevelFunnelManager>().GenerateLayoutTemplate();
        }
        //#endregion
    }
}
