// Stand-in for the Master Audio plug-in (Dark Tonic): the static MasterAudio API. Nothing is heard: it
// prints one line for what it plays ("MasterAudio: play sound X", "MasterAudio: playlist Y") and for a change of
// the sound or music volume or the music's mute, and keeps the volumes, mutes, buses and the playlist
// controller's current playlist, so that they can be read back.
// The playlists are scene data: the host gives the MasterAudio component its musicPlaylists.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	/// <summary>The playlists ChangePlaylistByName chooses from, by playlistName (scene data).</summary>
	public List<Playlist> musicPlaylists = new List<Playlist>();

	static readonly List<MasterAudio> instances = new List<MasterAudio>();
	static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();

	static float masterVolume = 1f;
	static float playlistVolume = 1f;
	static bool playlistsMuted;

	static MasterAudio()
	{
		// A new run starts at full volume, unmuted.
		EngineHost.OnReset += () =>
		{
			masterVolume = playlistVolume = 1f;
			playlistsMuted = MixerMuted = false;
			buses.Clear();
		};
	}

	// The sound (master) and music (playlist) volumes and the music's mute; a change is printed.
	public static float MasterVolumeLevel
	{
		get { return masterVolume; }
		set { if (value != masterVolume) Debug.Log("MasterAudio: sound volume " + value); masterVolume = value; }
	}

	public static float PlaylistMasterVolume
	{
		get { return playlistVolume; }
		set { if (value != playlistVolume) Debug.Log("MasterAudio: music volume " + value); playlistVolume = value; }
	}

	public static bool PlaylistsMuted
	{
		get { return playlistsMuted; }
		set { if (value != playlistsMuted) Debug.Log("MasterAudio: music " + (value ? "muted" : "unmuted")); playlistsMuted = value; }
	}

	public static bool MixerMuted { get; set; }

	void Awake()
	{
		instances.Add(this);
	}

	void OnDestroy()
	{
		instances.Remove(this);
	}

	/// <summary>The bus of that name; a bus starts at volume 1, unmuted.</summary>
	public static GroupBus GrabBusByName(string busName)
	{
		GroupBus bus;
		if (!buses.TryGetValue(busName, out bus))
		{
			bus = new GroupBus();
			buses[busName] = bus;
		}
		return bus;
	}

	public static void MuteBus(string busName)
	{
		GrabBusByName(busName).isMuted = true;
	}

	public static void UnmuteBus(string busName)
	{
		GrabBusByName(busName).isMuted = false;
	}

	/// <summary>Plays a variation of the sound group; returns whether one played.</summary>
	public static bool PlaySound(string soundGroupName)
	{
		Debug.Log("MasterAudio: play sound " + soundGroupName);
		return true;
	}

	/// <summary>Makes the named playlist current on the playlist controller, from its first clip if asked.</summary>
	public static void ChangePlaylistByName(string playlistName, bool playFirstClip)
	{
		Debug.Log("MasterAudio: playlist " + playlistName);
		var controller = PlaylistController.Current;
		if (controller == null)
		{
			Debug.LogError("MasterAudio: no Playlist Controller to play playlist " + playlistName);
			return;
		}
		var playlist = FindPlaylist(playlistName);
		if (playlist == null)
		{
			Debug.LogError("MasterAudio: no playlist named " + playlistName);
			return;
		}
		controller.ChangePlaylist(playlist, playFirstClip);
	}

	public static void TriggerNextPlaylistClip()
	{
		var controller = PlaylistController.Current;
		if (controller != null)
			controller.PlayNextSong();
	}

	public static void TriggerPlaylistClip(string clipName)
	{
		var controller = PlaylistController.Current;
		if (controller != null)
			controller.PlaySong(clipName);
	}

	static Playlist FindPlaylist(string playlistName)
	{
		foreach (var instance in instances)
		{
			if (instance == null)
				continue;
			var playlist = instance.musicPlaylists.Find(p => p != null && p.playlistName == playlistName);
			if (playlist != null)
				return playlist;
		}
		return null;
	}
}

/// <summary>A named bus that sound groups play through.</summary>
public class GroupBus
{
	public float volume = 1f;
	public bool isMuted;

	internal GroupBus()
	{
	}
}
