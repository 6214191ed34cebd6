/*
 * Plays a video on its RawImage. Play uses either a test clip or the bundled default file, or,
 * once Configure succeeds for location, a cached file. The LoadAndPlay coroutine prepares the
 * player, then shows its texture and plays. A VideoPlayer component is added on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System.Collections;

[RequireComponent (typeof (RawImage))]
[RequireComponent (typeof (Button))]
public partial class PsdkNativeCampaignVideoPlayer : MonoBehaviour
{												
	public string location = "homeScreen";
	public string VideoId { get; private set;}
	public VideoClip editorTestModeOnlyVideo;
			
	private bool _registered = false;
	private string _cachePath;
	private RawImage _videoRawImage;
	private VideoPlayer _videoPlayer;

	RawImage VideoRawImage
	{
		get 
		{
			// The RawImage is cached after the first lookup, and RequireComponent ensures one
			// exists.
			if (_videoRawImage == null) 
			{
				_videoRawImage = GetComponent<RawImage>();
			}

			return _videoRawImage;
		}
	}

	VideoPlayer VideoPlayer
	{
		get 
		{
			if (_videoPlayer == null) 
			{
				// The VideoPlayer is added once and kept. With looping on and no auto-play, the
				// video starts only from LoadAndPlay and repeats until Stop.
				_videoPlayer = gameObject.AddComponent<VideoPlayer> ();
				_videoPlayer.playOnAwake = false;
				_videoPlayer.isLooping = true;
			}

			return _videoPlayer;	
		}
	}

	public bool Play(bool orVideo) 
	{
		// Because || short-circuits, Configure runs only when orVideo is false. A false result
		// means nothing plays and Play returns false.
		if (orVideo || Configure (location)) 
		{
			StartCoroutine(LoadAndPlay (orVideo));
			return true;
		}
		return false;
	}

	IEnumerator LoadAndPlay(bool orVideo) 
	{
		VideoPlayer.source = VideoSource.Url;
		if (orVideo) 
		{
			if (editorTestModeOnlyVideo != null) 
			{
				VideoPlayer.source = VideoSource.VideoClip;
				VideoPlayer.clip = editorTestModeOnlyVideo;
			}
			else 
			{
				VideoPlayer.url = Application.streamingAssetsPath + "/Default.mp4";		
			}
		}
		else 
		{
			VideoPlayer.url = _cachePath;
		}
		// The handlers are attached before Prepare so a fast completion or error is not missed.
		// Both remove themselves, which keeps repeat calls from stacking them.
		VideoPlayer.prepareCompleted += OnComplete;
		VideoPlayer.errorReceived += OnError;

		VideoPlayer.Prepare ();

		// The loop checks only isPrepared, so after an error it keeps waiting every frame.
		while (!VideoPlayer.isPrepared) 
		{
			yield return new WaitForEndOfFrame ();
		}
		UnityEngine.Debug.Log ("PsdkNativeCampaignVideoPlayer::LoadAndPlay video is perpared and called to play");
		VideoRawImage.texture = VideoPlayer.texture;
		VideoPlayer.Play ();
	}

	public void Stop()
	{
		VideoPlayer.Stop();
	}
	
	private void OnComplete(VideoPlayer vp)
	{
		VideoPlayer.errorReceived -= OnError;
		VideoPlayer.prepareCompleted -= OnComplete;
		UnityEngine.Debug.Log ("PsdkNativeCampaignVideoPlayer::OnComplete");
	}

	private void OnError(VideoPlayer vp, string message)
	{
		VideoPlayer.errorReceived -= OnError;
		VideoPlayer.prepareCompleted -= OnComplete;
		UnityEngine.Debug.LogError ("PsdkNativeCampaignVideoPlayer::OnError: " + message);
	}

	private void CheckRegistration ()
	{
		if (!RegisterToNativeCampaignSerivce ()) 
		{
			UnityEngine.Debug.LogError ("PsdkNativeCampaignVideoPlayer::OnEnable: native campaign video player is implemnted, but service is not initiated.");
		}
	}
}
