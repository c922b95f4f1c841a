// Stand-in for the Master Audio plug-in (Dark Tonic): PlaylistController, the music player, with the
// playlist data it plays (Playlist, MusicSetting). Nothing is heard; it keeps the current playlist, the
// song it is at and its volume.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
	static readonly List<PlaylistController> instances = new List<PlaylistController>();

	int songIndex = -1;

	public float PlaylistVolume { get; set; } = 1f;

	public Playlist CurrentPlaylist { get; private set; }

	/// <summary>The controller MasterAudio's playlist calls act on: the first one alive.</summary>
	internal static PlaylistController Current
	{
		get
		{
			foreach (var instance in instances)
			{
				if (instance != null)
					return instance;
			}
			return null;
		}
	}

	void Awake()
	{
		instances.Add(this);
	}

	void OnDestroy()
	{
		instances.Remove(this);
	}

	internal void ChangePlaylist(Playlist playlist, bool playFirstClip)
	{
		CurrentPlaylist = playlist;
		songIndex = playFirstClip && playlist.MusicSettings.Count > 0 ? 0 : -1;
	}

	internal void PlayNextSong()
	{
		if (CurrentPlaylist == null || CurrentPlaylist.MusicSettings.Count == 0)
			return;
		songIndex = (songIndex + 1) % CurrentPlaylist.MusicSettings.Count;
	}

	internal void PlaySong(string clipName)
	{
		if (CurrentPlaylist == null)
			return;
		int index = CurrentPlaylist.MusicSettings.FindIndex(m => m != null && m.clip != null && m.clip.name == clipName);
		if (index < 0)
		{
			Debug.LogError("MasterAudio: no song " + clipName + " in playlist " + CurrentPlaylist.playlistName);
			return;
		}
		songIndex = index;
	}
}

[Serializable]
public class Playlist
{
	public string playlistName;
	public List<MusicSetting> MusicSettings = new List<MusicSetting>();
}

[Serializable]
public class MusicSetting
{
	public AudioClip clip;
}
