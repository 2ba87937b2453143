/*
 * Plays the SoundManager's sounds locally. On start it adds one AudioSource per configured channel
 * to its own GameObject. Each SoundPlayed event starts a coroutine that loads Sounds/<name>.wav
 * from streaming assets and plays it, and AllSoundsStopped stops every source. The event handlers
 * are removed on release.
 */
using System.Collections;
using System.IO;
using LaserTag.Actor.Services;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor.Commands
{
    public sealed class SimulateGunSoundsCommand : StateCommand
    {
        private AudioSource[] _sources;

        public SimulateGunSoundsCommand()
        {

        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _sources = new AudioSource[AppConfig.Sound.MaxSoundChannels];

            for (int idx = 0; idx < AppConfig.Sound.MaxSoundChannels; idx++)
            {
                _sources[idx] = gameObject.AddComponent<AudioSource>();
            }

            SoundManager.Instance.SoundPlayed += OnSoundPlayed;
            SoundManager.Instance.AllSoundsStopped += OnAllSoundsStopped;
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            SoundManager.Instance.SoundPlayed -= OnSoundPlayed;
            SoundManager.Instance.AllSoundsStopped -= OnAllSoundsStopped;
        }

        private void OnSoundPlayed(string soundName)
        {
            MonoLog.Log (MonoLogChannel.Sound, "Play " + soundName);

            // Uses channel 0 at full volume for every sound, so a new sound replaces the clip of
            // the one before. At least one channel must exist.
            StartCoroutine(PlaySound(soundName, 0, 100));
        }

        private void OnAllSoundsStopped()
        {
            MonoLog.Log (MonoLogChannel.Sound, "StopAllSounds");

            foreach (var source in _sources)
            {
                source.Stop();
            }
        }

        IEnumerator PlaySound(string name, int channel , int volume)
        {
            string soundPath = Path.Combine(Application.streamingAssetsPath, string.Format("Sounds/{0}.wav", name));
            
            if (!soundPath.Contains("file://"))
            {
                soundPath = "file://" + soundPath;
            }
            
            WWW www = new WWW(soundPath);                                           
            yield return www;
            // Requests the clip as 2D and streamed, so it may not be loaded yet when assigned; the
            // loop below waits for it.
            _sources[channel].clip = www.GetAudioClip(false, true);

            // Polls every 0.1 seconds and gives up without playing if loading fails.
            while(_sources[channel].clip.loadState != AudioDataLoadState.Loaded)
            {
                if (_sources[channel].clip.loadState == AudioDataLoadState.Failed)
                    yield break;
                yield return new WaitForSeconds(0.1f);
            }

            // Treats volume as a 0-100 percentage, so 100 becomes 1.0.
            _sources[channel].volume = volume / 100f;
            _sources[channel].Play();
        }

        private void StopSound( int channel)
        {
            _sources[channel].Stop();
        }
    }
}
