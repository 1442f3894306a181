/*
 * The game's sound channels, kept across scene loads: BGM, jingle, a pool of SE channels, a menu-SE
 * channel that keeps playing while the game is paused, a voice channel, and the 3D sources that
 * stage objects register. Each channel is an AudioSourceExtentions on this object. Clips are loaded
 * by name from Resources; cut-scene voices and BGM are preloaded and released per scenario. The
 * master volume goes in whole steps from 0 to 10 and scales every channel and 3D source.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RENTELIO
{
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        const string BGMPath = "Sounds/BGM/";
        const string JinglePath = "Sounds/Jingle/";
        const string SEPath = "Sounds/SE/";
        const string VoicePath = "Sounds/Voice/";

        const int SEChannelCount = 8;
        const int MaxMasterVolume = 10;

        AudioSourceExtentions bgm;
        AudioSourceExtentions jingle;
        AudioSourceExtentions menuSe;
        AudioSourceExtentions voice;
        List<AudioSourceExtentions> seList = new List<AudioSourceExtentions>();
        /// <summary>
        /// Every channel above; empty until Awake, so a volume set earlier is applied there.
        /// </summary>
        List<AudioSourceExtentions> allChannels = new List<AudioSourceExtentions>();
        /// <summary>
        /// Next SE channel to take over when all of them are busy.
        /// </summary>
        int nextSe;

        List<AudioSource> se3dList = new List<AudioSource>();

        Dictionary<string, AudioClip> voiceDict = new Dictionary<string, AudioClip>();
        Dictionary<string, AudioClip> cutSceneBgmDict = new Dictionary<string, AudioClip>();

        int masterVolumeInt = 8;

        void Awake()
        {
            if (!CheckInstance())
            {
                return;
            }
            DontDestroyOnLoad(gameObject);

            bgm = AddChannel();
            bgm.SetLoopEnable(true);
            jingle = AddChannel();
            menuSe = AddChannel();
            voice = AddChannel();
            for (int i = 0; i < SEChannelCount; i++)
            {
                seList.Add(AddChannel());
            }
            ApplyMasterVolume();
        }

        AudioSourceExtentions AddChannel()
        {
            var channel = gameObject.AddComponent<AudioSourceExtentions>();
            allChannels.Add(channel);
            return channel;
        }

        // SE

        public void PlaySE(string name, float volume = 1f)
        {
            // Doors of kind NONE pass an empty name.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            GetFreeSe().Play(Resources.Load<AudioClip>(SEPath + name), volume);
        }

        public void PlaySENoWait(string name, float volume)
        {
            GetFreeSe().PlayNoWait(Resources.Load<AudioClip>(SEPath + name), volume);
        }

        /// <summary>
        /// The first idle SE channel, else the channels in turn.
        /// </summary>
        AudioSourceExtentions GetFreeSe()
        {
            foreach (var se in seList)
            {
                if (!se.IsPlaying)
                {
                    return se;
                }
            }
            var channel = seList[nextSe];
            nextSe = (nextSe + 1) % seList.Count;
            return channel;
        }

        public void PlayMenuSE(string name)
        {
            menuSe.Play(Resources.Load<AudioClip>(SEPath + name));
        }

        public void StopSE(string name, float fadeTime)
        {
            foreach (var se in seList)
            {
                if (se.GetPlayingClipName() == name)
                {
                    se.Stop(fadeTime);
                }
            }
        }

        public void StopAllSE()
        {
            seList.ForEach(se => se.StopNoWait());
        }

        // BGM and jingle

        public void PlayBGMWithFade(AudioClip clip, float fadeTime, float volume)
        {
            bgm.Play(clip, volume, fadeTime);
        }

        public void PlayBGMWithFadeOnCutScene(string name, float fadeTime)
        {
            bgm.Play(GetClip(cutSceneBgmDict, BGMPath, name), 1f, fadeTime);
        }

        public void StopBGM()
        {
            bgm.StopNoWait();
        }

        public void StopBGMWithFade(float fadeTime)
        {
            bgm.Stop(fadeTime);
        }

        public void PlayJingle(string name)
        {
            jingle.Play(Resources.Load<AudioClip>(JinglePath + name));
        }

        /// <summary>
        /// onStopped runs even when no jingle plays. After a fade it runs a frame later, because
        /// the channel clears its clip after the callback and would cut a jingle started in it.
        /// </summary>
        public void StopJingleWithFade(float fadeTime, Action onStopped = null)
        {
            if (!jingle.IsPlaying)
            {
                if (null != onStopped)
                {
                    onStopped();
                }
                return;
            }
            jingle.Stop(fadeTime, () =>
            {
                if (null != onStopped)
                {
                    StartCoroutine(CallNextFrame(onStopped));
                }
            });
        }

        IEnumerator CallNextFrame(Action action)
        {
            yield return null;
            action();
        }

        // Cut-scene voice and BGM

        public void LoadVoiceData(string name)
        {
            voiceDict[name] = Resources.Load<AudioClip>(VoicePath + name);
        }

        public void LoadBGMData(string name)
        {
            cutSceneBgmDict[name] = Resources.Load<AudioClip>(BGMPath + name);
        }

        public void ClearCutSceneSoundData()
        {
            voiceDict.Clear();
            cutSceneBgmDict.Clear();
        }

        /// <summary>
        /// The preloaded clip, else one loaded now.
        /// </summary>
        AudioClip GetClip(Dictionary<string, AudioClip> dict, string path, string name)
        {
            AudioClip clip;
            if (!dict.TryGetValue(name, out clip))
            {
                clip = Resources.Load<AudioClip>(path + name);
            }
            return clip;
        }

        /// <summary>
        /// onFinished runs when the voice ends, or at once when the clip is missing, so the cut
        /// scene always goes on.
        /// </summary>
        public void PlayVoice(string voiceFileName, Action onFinished)
        {
            AudioClip clip = GetClip(voiceDict, VoicePath, voiceFileName);
            if (null == clip)
            {
                onFinished();
                return;
            }
            voice.PlayWithCompCallback(clip, 1f, onFinished);
        }

        // Pause and stop

        /// <summary>
        /// Every channel but the menu SE, which plays while the menu is open.
        /// </summary>
        public void OnPause()
        {
            foreach (var channel in allChannels)
            {
                if (channel != menuSe)
                {
                    channel.Pause();
                }
            }
            se3dList.ForEach(s => s.Pause());
        }

        public void OnResume()
        {
            foreach (var channel in allChannels)
            {
                if (channel != menuSe)
                {
                    channel.UnPause();
                }
            }
            se3dList.ForEach(s => s.UnPause());
        }

        public void OnBGMPause()
        {
            bgm.Pause();
        }

        public void OnBGMResume()
        {
            bgm.UnPause();
        }

        public void StopAllSound()
        {
            allChannels.ForEach(channel => channel.StopNoWait());
            se3dList.ForEach(s => s.Stop());
        }

        /// <summary>
        /// Called just before the stage is destroyed. Nothing moves the listener in this port,
        /// so only this object's position, where it would sit, goes back to the origin.
        /// </summary>
        public void ClearAudioListenerPos()
        {
            transform.position = Vector3.zero;
        }

        // 3D sources of stage objects

        public void AddSe3dList(AudioSource source)
        {
            source.volume = (float)masterVolumeInt / MaxMasterVolume;
            se3dList.Add(source);
        }

        public void RemoveSe3dList(AudioSource source)
        {
            se3dList.Remove(source);
        }

        public void RemoveSe3dListAll()
        {
            se3dList.Clear();
        }

        // Master volume

        /// <summary>
        /// False, with nothing changed, when the step would leave 0 to 10.
        /// </summary>
        public bool AddMasterVolumeInt(int delta)
        {
            int next = masterVolumeInt + delta;
            if (next < 0 || next > MaxMasterVolume)
            {
                return false;
            }
            SetMasterVolumeInt(next);
            return true;
        }

        public int GetCurrentMasterVolumeInt()
        {
            return masterVolumeInt;
        }

        /// <summary>
        /// Used by SaveDataFileIO to apply the saved volume.
        /// </summary>
        public void SetMasterVolumeInt(int value)
        {
            masterVolumeInt = value;
            ApplyMasterVolume();
        }

        void ApplyMasterVolume()
        {
            float volume = (float)masterVolumeInt / MaxMasterVolume;
            allChannels.ForEach(channel => channel.SetMasterVolume(volume));
            se3dList.ForEach(s => s.volume = volume);
        }
    }
}
