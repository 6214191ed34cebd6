// Stand-in for the publishing SDK's services that come with its ready call: remote (persistent)
// configuration and native campaigns, both answered from the SDK_CONFIG_FILE JSON (default
// ./sdk-config.json, read at each request through JsonOrg):
// {"configurations": {"<test key>": {...}}, "nativeCampaigns": {"<location>": {"id": "...",
// "video": "<path, relative to the file's folder>"}}}. The stand-in has no social sign-in.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Psdk
{
    public class RemoteConfigService
    {
        public void Request(string key, Action<Dictionary<string, object>> onData, Action<string> onError)
        {
            var config = SdkConfigFile.Read("configurations", key);
            Debug.Log($"Psdk configuration: {key} " + (config == null ? "not found" : "answered"));
            if (config == null) onError($"no configuration for {key}");
            else onData(config);
        }
    }

    public class NativeCampaignService
    {
        public class Campaign
        {
            public string Id;
            public string VideoPath;
        }

        public bool Register(string location)
        {
            Debug.Log($"Psdk native campaign: video player registered for {location}");
            return true;
        }

        public Campaign Show(string location)
        {
            var entry = SdkConfigFile.Read("nativeCampaigns", location);
            if (entry == null)
            {
                Debug.Log($"Psdk native campaign: nothing to show at {location}");
                return null;
            }
            var campaign = new Campaign { Id = (string)entry["id"], VideoPath = Path.Combine(SdkConfigFile.Folder, (string)entry["video"]) };
            Debug.Log($"Psdk native campaign: showing {campaign.Id} at {location} (video {campaign.VideoPath})");
            return campaign;
        }
    }

    public class SocialService
    {
    }

    static class SdkConfigFile
    {
        static string FilePath => Environment.GetEnvironmentVariable("SDK_CONFIG_FILE") is { Length: > 0 } p ? p : "sdk-config.json";
        public static string Folder => Path.GetDirectoryName(Path.GetFullPath(FilePath));

        // The file's top-level object; null when there is no file.
        public static Dictionary<string, object> Root() =>
            File.Exists(FilePath) ? JsonOrg.Json.Deserialize(File.ReadAllText(FilePath)) as Dictionary<string, object> : null;

        public static Dictionary<string, object> Read(string section, string key) =>
            (Root()?.GetValueOrDefault(section) as Dictionary<string, object>)?.GetValueOrDefault(key) as Dictionary<string, object>;
    }
}
