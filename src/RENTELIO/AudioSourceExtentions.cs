/*
 * Creates its own AudioSource and drives it, keeping the heard volume at master volume times a
 * per-play element volume. Play starts a clip silent and a FadeInTo coroutine raises it. Stop,
 * DuckFadeOut and Pause lower it with FadeOutTo. Only one fade is tracked in currentFadeCoroutine,
 * and Play and the duck methods stop it before starting another. Update counts elapsed time to fire the
 * callback given to PlayWithCompCallback. Force mute holds the source at zero while volume writes
 * still update the stored local volume.
 */
using UnityEngine;
using System.Collections;

namespace RENTELIO
{
    public class AudioSourceExtentions : MonoBehaviour
    {
        private AudioSource audioSource;
        /// <summary>
        /// The tracked fade, kept so it can be stopped or restarted by UnPause; each fade sets it
        /// back to null when it finishes.
        /// </summary>
        private IEnumerator currentFadeCoroutine;
        /// <summary>
        /// The tracked fade that Pause stopped, kept apart because the pause fade clears
        /// currentFadeCoroutine when it ends; UnPause puts it back.
        /// </summary>
        private IEnumerator pausedFadeCoroutine;

        /// <summary>
        /// While set, Play, Stop and StopNoWait return at once, and Update stops counting.
        /// </summary>
        private bool isPaused = false;

        /// <summary>
        /// Seconds counted by Update toward the clip length; it is zeroed when PlayWithCompCallback
        /// starts a clip and when the completion callback fires.
        /// </summary>
        private float playTimeCounter = 0;
        private System.Action playCompleteCallback;

        private bool forceMute = false;

        private float elementVolume = 1;
        private float masterVolume = 1;
        /// <summary>
        /// Last value written through AudioSourceVolume, kept even while force-muted.
        /// </summary>
        private float localVolume = 1;

        public bool IsPlaying { get { return audioSource.isPlaying; } }

        /// <summary>
        /// Read straight from the source, so it is zero while force-muted even when localVolume is
        /// not.
        /// </summary>
        public float RealVolume { get { return audioSource.volume; } }

        void Awake()
        {

            // The source is created here, so every other member needs Awake to have run first.
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
            audioSource.loop = false;
        }

        /// <summary>
        /// All fades read and write through this property, so a fade keeps moving localVolume while
        /// muted and the result is heard once ResumeForceMute restores it.
        /// </summary>
        private float AudioSourceVolume
        {
            get
            {
                return localVolume;
            }
            set
            {
                localVolume = value;

                if (!forceMute)
                {
                    audioSource.volume = localVolume;
                }
            }
        }

        public void OnForceMute()
        {
            forceMute = true;
            audioSource.volume = 0;
        }

        public void ResumeForceMute()
        {
            forceMute = false;
            audioSource.volume = localVolume;
        }

        public void SetLoopEnable(bool value)
        {
            audioSource.loop = value;
        }

        public void PlayNoWait(AudioClip clip, float volume = 1)
        {
            elementVolume = volume;
            // No fade: the target is applied at once, e.g. masterVolume 0.5 and volume 0.8 give
            // 0.4.
            AudioSourceVolume = masterVolume * elementVolume;

            audioSource.clip = clip;
            audioSource.Play();
        }

        public void PlayWithCompCallback(AudioClip clip, float volume, System.Action compCallback)
        {
            elementVolume = volume;
            AudioSourceVolume = masterVolume * elementVolume;

            audioSource.clip = clip;
            audioSource.Play();
            // Update fires this callback once the counter passes the clip length.
            playTimeCounter = 0;
            playCompleteCallback = compCallback;
        }

        void Update()
        {
            // Counting happens only while unpaused with a clip and a pending callback, so pausing
            // holds the counter. With a 2-second clip at 60 frames per second the callback fires
            // on about the 121st frame.
            if (isPaused ||
                null == audioSource.clip ||
                null == playCompleteCallback)
            {
                return;
            }

            playTimeCounter += Time.deltaTime;

            if (playTimeCounter > audioSource.clip.length)
            {
                playCompleteCallback();
                playCompleteCallback = null;
                playTimeCounter = 0;
            }
        }

        public void Play(
            AudioClip clip,
            float volume = 1,
            float fadeTime = 0.01f,
            System.Action callback = null)
        {
            if (isPaused)
            {
                return;
            }

            if (null != currentFadeCoroutine)
            {
                StopCoroutine(currentFadeCoroutine);
            }

            // Starting from zero lets FadeInTo rise to the target; the default fadeTime of 0.01
            // adds 100 per second, so the target is reached in one frame.
            AudioSourceVolume = 0;

            audioSource.clip = clip;
            audioSource.Play();

            elementVolume = volume;
            currentFadeCoroutine = FadeInTo(fadeTime, masterVolume * elementVolume, 0, callback);
            StartCoroutine(currentFadeCoroutine);
        }

        public void DuckFadeIn(float fadeTime = 1, float delayTime = 1)
        {
            if (null != currentFadeCoroutine)
            {
                StopCoroutine(currentFadeCoroutine);
                currentFadeCoroutine = null;
            }

            // Restores the unducked level after delayTime seconds.
            currentFadeCoroutine = FadeInTo(fadeTime, masterVolume * elementVolume, delayTime);
            StartCoroutine(currentFadeCoroutine);
        }

        private IEnumerator FadeInTo(float fadeTime, float aimVolume, float delayTime, System.Action callback = null)
        {
            yield return new WaitForSeconds(delayTime);

            // Volume rises by deltaTime/fadeTime per frame, so fadeTime is the time for a full 0
            // to 1 change; with fadeTime 1, going from 0.2 to 0.8 takes about 0.6 seconds. The
            // step is clamped so it stops exactly at aimVolume.
            while (AudioSourceVolume < aimVolume)
            {
                float currentVolume = AudioSourceVolume + Time.deltaTime / fadeTime;

                if (currentVolume > aimVolume)
                {
                    AudioSourceVolume = aimVolume;
                }
                else
                {
                    AudioSourceVolume = currentVolume;
                }

                yield return null;
            }

            if (null != callback)
            {
                callback();
            }

            currentFadeCoroutine = null;
        }

        /// <summary>
        /// Cuts the sound at once and drops any pending completion callback; it does nothing while
        /// paused or already silent.
        /// </summary>
        public void StopNoWait()
        {
            if (isPaused)
            {
                return;
            }

            if (!audioSource.isPlaying)
            {
                return;
            }

            playCompleteCallback = null;
            audioSource.Stop();
            audioSource.clip = null;
        }

        public void Stop(float fadeTime = 0.001f, System.Action callback = null)
        {
            if (isPaused)
            {
                return;
            }

            if (!audioSource.isPlaying)
            {
                return;
            }

            if (null != currentFadeCoroutine)
            {
                StopCoroutine(currentFadeCoroutine);
            }

            playCompleteCallback = null;

            // Combined delegates run in the order added, so the caller's callback runs before the
            // source is stopped and its clip cleared; a null callback leaves only this step.
            callback += () =>
            {
                audioSource.Stop();
                audioSource.clip = null;
            };

            currentFadeCoroutine = FadeOutTo(fadeTime, 0, callback);
            StartCoroutine(currentFadeCoroutine);
        }

        public void DuckFadeOut(float aimVolume = 0, float fadeTime = 1)
        {
            if (null != currentFadeCoroutine)
            {
                StopCoroutine(currentFadeCoroutine);
                currentFadeCoroutine = null;
            }

            // Only masterVolume scales the target, e.g. master 0.5 and aimVolume 0.3 give 0.15.
            currentFadeCoroutine = FadeOutTo(fadeTime, masterVolume * aimVolume);
            StartCoroutine(currentFadeCoroutine);
        }

        public IEnumerator FadeOutTo(float fadeTime, float aimVolume, System.Action callback = null)
        {
            // Steps at the same rate as FadeInTo, and like it stops exactly at aimVolume, so a fade
            // that UnPause restarts after the pause fade goes on from aimVolume.
            while (AudioSourceVolume > aimVolume)
            {
                AudioSourceVolume = Mathf.Max(AudioSourceVolume - Time.deltaTime / fadeTime, aimVolume);

                yield return null;
            }

            if (null != callback)
            {
                callback();
            }

            currentFadeCoroutine = null;
        }

        public void Pause()
        {
            isPaused = true;

            // The reference is kept after stopping so UnPause can restart the interrupted fade.
            pausedFadeCoroutine = currentFadeCoroutine;
            if (null != currentFadeCoroutine)
            {
                StopCoroutine(currentFadeCoroutine);
            }

            // This short fade is not tracked; the source is paused only once the volume reaches
            // zero.
            StartCoroutine(FadeOutTo(0.001f, 0, () =>
            {
                audioSource.Pause();
            }));
        }

        public void UnPause(float duckValue = 1)
        {
            isPaused = false;
            audioSource.UnPause();

            currentFadeCoroutine = pausedFadeCoroutine;
            if (null != currentFadeCoroutine)
            {
                // Starting the same iterator again continues the fade from where Pause stopped it.
                StartCoroutine(currentFadeCoroutine);
            }
            else
            {
                // duckValue scales the restored level, e.g. master 1, element 0.8 and duckValue
                // 0.5 give 0.4.
                StartCoroutine(FadeInTo(0.001f, masterVolume * elementVolume * duckValue, 0));
            }
        }

        public void SetMasterVolume(float masterVolume)
        {
            this.masterVolume = masterVolume;
            // Applied at once; a running fade keeps stepping toward the target it started with.
            AudioSourceVolume = elementVolume * masterVolume;
        }

        public AudioClip GetPlayingClip()
        {
            return audioSource.clip;
        }

        public string GetPlayingClipName()
        {
            if (null == audioSource.clip)
            {
                // An empty string rather than null lets callers compare names without a null
                // check.
                return string.Empty;
            }

            return audioSource.clip.name;
        }
    }
}
