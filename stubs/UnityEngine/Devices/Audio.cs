// Stand-in for the phone's sound (AudioSource, AudioClip, WWW.GetAudioClip): a played clip is logged; sound files are missing art, so clips are blank.
using System.IO;

namespace UnityEngine
{
	public enum AudioDataLoadState { Loaded = 2, Failed = 3 }

	public sealed partial class AudioClip : Object
	{
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
	}

	public sealed partial class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		public void Play() { Debug.Log("sound " + (clip == null ? "(none)" : clip.name)); }
		public void Stop() { }
	}

	public partial class WWW
	{
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url) };
		}
	}
}
