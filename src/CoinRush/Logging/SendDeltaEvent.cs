/*
 * Sends analytics event data for mission start, completion and failure and for a rating-popup
 * result through LogDNA.Send. The mission methods pipe one new dictionary through a chain of
 * extension methods, and each step writes its own keys and returns the same dictionary. Segment
 * and obstacle details come from static fields that LogSegmentsInfo and LogObstacleInfo must set
 * before MissionFailed reads them; otherwise their defaults are reported. Mission IDs come from
 * the LevelFunnelManager on RunManager.Instance, so that component must exist when any of these
 * methods runs.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Enums;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace CoinRush.Logging
{
    public static class SendDeltaEvent
    {
        /// <summary>
        /// Shared state that holds the most recent segment and obstacle seen; it is overwritten on
        /// each Log call and read only by the failure chain.
        /// </summary>
        private static string obstacleName; 
        private static string segmentName; 
        private static string lastSegmentName;
        private static int segmentNumber;

        private static class EventNames
        {
            /// <summary>
            /// The event and parameter names are the exact keys the analytics backend receives, so
            /// renaming a value changes the reported data.
            /// </summary>
            public const string missionFailed = "missionFailed";
            public const string missionCompleted = "missionCompleted";
            public const string missionStarted = "missionStarted";
            public const string popUp = "popUp";
        }

        private static class EventParams
        {
            public const string isTutorial = "isTutorial";
            public const string missionID = "missionID";
            public const string missionName = "missionName";
            public const string missionStartedType = "missionStartedType";
            public const string userXP = "userXP";
            public const string popupLocation = "popUpLocation";
            public const string popupResult = "popupResult";
            public const string popupName = "popUpName";
            public const string segmentName = "segmentName";
            public const string segmentNumber = "segmentNumber";
            public const string lastSegmentName = "lastSegmentName";
            public const string obstacleName = "obstacleName";
            public const string skinName = "skinName";
        }
        /// <summary>
        /// Reports the rate-us popup; missionID here is CurrentLevel as stored, with no +1 added.
        /// </summary>
        public static void PopupClosed(string location,string result)
        {
            var currentLevel = RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;

            var eventData = new Dictionary<string, object>();
            eventData[EventParams.missionID] = currentLevel.ToString();
            eventData[EventParams.popupLocation] = location;
            eventData[EventParams.popupResult] = result;
            eventData[EventParams.popupName] = "rateUs";

            LogDNA.Send(EventNames.popUp, eventData);
        }

        /// <summary>
        /// Only caches the values; nothing is sent until MissionFailed reads them through
        /// AddSegmentsInfo.
        /// </summary>
        public static void LogSegmentsInfo(string lastActiveSeg,string preLastActiveSeg,int segmentIndex)
        {
            segmentName = lastActiveSeg;
            lastSegmentName = preLastActiveSeg;
            segmentNumber = segmentIndex;
        }

        public static void LogObstacleInfo(string enemy)
        {
            obstacleName = enemy;
        }

        /// <summary>
        /// Innermost call runs first: base info, then start type, then XP, then skin; every key is
        /// distinct, so the order does not change the result.
        /// </summary>
        public static void MissionCompleted()
        {
            LogDNA.Send(EventNames.missionCompleted, AddSkinInfo(
                AddLevelScoreXP(
                    AddMissionStartType(
                        AddMissionBase(new Dictionary<string, object>())))));
        }

        /// <summary>
        /// Same chain as MissionCompleted, with segment and obstacle details added from the cached
        /// static fields.
        /// </summary>
        public static void MissionFailed()
        {
            LogDNA.Send(EventNames.missionFailed, AddSkinInfo(
                AddObstacleInfo(
                    AddSegmentsInfo(
                            AddLevelScoreXP(
                                AddMissionStartType(
                                    AddMissionBase(new Dictionary<string, object>())))))));
        }

        public static void MissionStarted(string segmentName = "")
        {
            LogDNA.Send(EventNames.missionStarted, AddSkinInfo(
                AddLevelScoreXP(
                    AddMissionStartType(
                        AddMissionBase(new Dictionary<string, object>())))));
        }



        /// <summary>
        /// Starts the string fields as empty rather than null; segmentNumber keeps its default of
        /// 0, so it is reported as 1 if LogSegmentsInfo was never called.
        /// </summary>
        static SendDeltaEvent()
        {
            obstacleName = string.Empty;
            segmentName = string.Empty;
            lastSegmentName = string.Empty;
        }

        /// <summary>
        /// Any start type other than Revive or Retry is reported as "new".
        /// </summary>
        static Dictionary<string, object> AddMissionStartType(this Dictionary<string, object> data)
        {
            var startType = "new";

            if (RunManager.Instance.StartType == RunStartType.Revive)
            {
                startType = "revive";
            }
            else if (RunManager.Instance.StartType == RunStartType.Retry)
            {
                startType = "retry";
            }

            data[EventParams.missionStartedType] = startType;
            return data;
        }


        static Dictionary<string, object> AddMissionBase(this Dictionary<string, object> data)
        {
            data[EventParams.isTutorial] = false;
            return AddMissionInfo(data);
        }

        /// <summary>
        /// CurrentLevel is zero-based, so level index 0 is reported as "1".
        /// </summary>
        public static Dictionary<string, object> AddMissionId(this Dictionary<string, object> data)
        {
            data[EventParams.missionID] =
                (RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel + 1).ToString();

            return data;
        }

        /// <summary>
        /// missionName repeats the numeric ID, so index 4 gives both fields the value "5".
        /// </summary>
        static Dictionary<string, object> AddMissionInfo(this Dictionary<string, object> data)
        {
            var currentMissionId = RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel + 1;
            data[EventParams.missionID] = currentMissionId.ToString();
            data[EventParams.missionName] = currentMissionId.ToString();
            return data;
        }

        static Dictionary<string, object> AddLevelScoreXP(this Dictionary<string, object> data)
        {
            // XP is always reported as 0.
            data[EventParams.userXP] = 0;
            return data;
        }
        
        static Dictionary<string, object> AddSegmentsInfo(this Dictionary<string, object> data)
        {
            data[EventParams.segmentName] = segmentName;
            data[EventParams.lastSegmentName] = lastSegmentName;
            // The index is shifted to count from one, so index 2 is reported as 3.
            data[EventParams.segmentNumber] = segmentNumber + 1;
            return data;
        }

        static Dictionary<string, object> AddObstacleInfo(this Dictionary<string, object> data)
        {
            // LogObstacleInfo can store null, so this keeps the field from being sent as null.
            if (obstacleName == null)
            {
                obstacleName = string.Empty;
            }

            data[EventParams.obstacleName] = obstacleName;
            return data;
        }
        
        static Dictionary<string, object> AddSkinInfo(this Dictionary<string, object> data)
        {

            // Uses the stored selection when the key exists and a fixed default name otherwise.
            var skinName = PlayerPrefs.HasKey("selected_screen")
                ? PlayerPrefs.GetString("selected_screen")
                : "NorsaNoMint";
                

            data[EventParams.skinName] = skinName;
            return data;
        }
    }
}
