/*
 * Plays background music and sound effects from one GameObject that persists across scenes. Music
 * runs on bgSoundSource and is switched by TurnMusicBackGround. One-shot effects draw from a
 * growing pool of AudioSource components. Looping effects get an added source per clip, tracked
 * until StopSFX. The IfExist and music methods refresh the static IsSound and IsMusic flags from
 * VibrationManager before deciding to play, while PlayRandomSfx and PlaySfxFromList play
 * regardless. Fullscreen ad events silence all audio while an ad is shown.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace QuariRen.Stick
{
    public class SoundController : MonoBehaviour
    {
        /// <summary>
        /// Several methods go through this field instead of this, so they act on the surviving
        /// object's bgSoundSource and flags.
        /// </summary>
        public static SoundController instance;

        public const string KeySound = "isSound";
        public const string KeyMusic = "isMusic";

        public static bool IsSound { get; private set; }
        public static bool IsMusic { get; private set; }

        public AudioSource bgSoundSource;
        public AudioClip[] Listbg;

        public AudioClip Button;
        public AudioClip LevelSuccess;
        public AudioClip StageSuccess;
        public AudioClip StageFail;
        public AudioClip Ding;
        List<AudioSource> audioSources;
        /// <summary>
        /// Looping-effect sources; PlaySfxFromList adds one when no tracked source holds the
        /// requested clip, and StopSFX removes it.
        /// </summary>
        List<AudioSource> ListSourceLooop;

        private FullscreenAdsShownEvent adsShownEvent;
        private FullscreenAdsHiddenEvent adsHiddenEvent;
        private bool isShowingFullscreenAds;

        private void Awake()
        {
            MakeSingleton();
        }

        private void OnEnable()
        {
            // The listener objects are kept in fields so OnDisable removes the same ones that were
            // added.
            adsShownEvent = new FullscreenAdsShownEvent(OnFullscreenAdsShown);
            EventDispatcher.AddListener(adsShownEvent);

            adsHiddenEvent = new FullscreenAdsHiddenEvent(OnFullscreenAdsHidden);
            EventDispatcher.AddListener(adsHiddenEvent);
        }

        private void OnDisable()
        {
            EventDispatcher.RemoveListener(adsShownEvent);
            EventDispatcher.RemoveListener(adsHiddenEvent);
        }

        /// <summary>
        /// The first copy is kept across scene loads; a later copy destroys its whole GameObject,
        /// not just this component.
        /// </summary>
        void MakeSingleton()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                return;
            }
            Destroy(gameObject);
        }

        public void PlayBgCustomEpisode(int levelid)
        {
            var index = ReturnIndexEpisodeUnlock(levelid);
            var clipNormal = Listbg[index];
            instance.PlayRandomBgMusic(clipNormal);
        }
        
        public int ReturnIndexEpisodeUnlock(int levelid)
        {
            // Example: levelid 44 returns 0 and 45 returns 1, and a negative id also falls through
            // to 1, so Listbg needs two clips.
            if (levelid >= 0 && levelid < 45)
            {
                return 0;
            }
            return 1;
            }

        /// <summary>
        /// Play resumes whatever clip bgSoundSource already holds; this method never chooses a
        /// clip.
        /// </summary>
        public void TurnMusicBackGround(bool on)
        {
            IsMusic = on;
            if(!on)
                instance.bgSoundSource.Stop();
            else
            {
                instance.bgSoundSource.Play();
            }
            
        }

        public void TurnSound(bool on)
        {
            IsSound = on;
        }

        AudioSource GetSfxSource()
        {
            // The cache holds the AudioSources present at first use, including any already added
            // for music or loops; sources added later by other methods are not in it.
            if (audioSources == null) 
                audioSources = new List<AudioSource>(GetComponents<AudioSource>());

            AudioSource source = null;

            // Reuses the first idle source; if every one is busy a new component is added, so the
            // pool grows with overlapping effects and nothing here removes from it.
            foreach (var audioSource in audioSources)
            {
                if (!audioSource.isPlaying)
                {
                   
                    source = audioSource;
                    break;
                }
            }

            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                audioSources.Add(source);
                
            }
            return source;
        }

        /// <summary>
        /// Plays without checking IsSound; Random.Range with ints excludes the upper bound, so the
        /// chosen index stays inside the array.
        /// </summary>
        public void PlayRandomSfx(params AudioClip[] clips)
       
        {
            var source = GetSfxSource();
            if (source == null)
                return;
            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = 1;
            source.loop = false;
            source.Play();
        }

        public void PlayRandomSfx(AudioClip clips)

        {
            // The literal 1 converts to float, so this resolves to the clip-and-volume overload
            // rather than the params one.
            this.PlayRandomSfx(clips, 1);
        }

        public void PlayRandomSfx(AudioClip clip, float volume)
        {
            var source = GetSfxSource();
            if (source == null)
                return;
            source.clip = clip;
            source.volume = volume;
            source.loop = false;
            source.Play();
        }

        public void PlaySfxIfExist(params AudioClip[] clips)
        {
            // IsSound is refreshed on every call, so a settings change applies to the next effect.
            instance.TurnSound(VibrationManager.IsSoundEnabled());
            if (IsSound == false)
                return;

            if (clips == null)
                return;

            if (clips.Length == 0)
                return;

            var source = GetSfxSource();
            if (source == null)
                return;
            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = 1;
            source.loop = false;
            source.Play();
        }

        public void PlaySfxIfExist(AudioClip clips, float volume)
        {
            instance.TurnSound(VibrationManager.IsSoundEnabled());
            if (IsSound == false)
                return;
            if (clips == null)
                return;
            var source = GetSfxSource();
            if (source == null)
                return;
            source.clip = clips;
            source.volume = volume;
            source.loop = false;
            source.Play();
        }

        public void PlaySfxFromList(AudioClip clip, float volume)
        {
            if (ListSourceLooop == null) 
                ListSourceLooop = new List<AudioSource>();

            AudioSource source = null;
            // A source is added only when no tracked source holds this clip; the loop below then
            // selects the tracked source whose clip matches, the last one if several do, and
            // otherwise the new source stays selected.
            var listExist = ListSourceLooop.Exists(x =>x.clip ==clip); 
                 if(listExist ==false)
            {
                source = gameObject.AddComponent<AudioSource>();
                ListSourceLooop.Add (source);
               
            }

                 foreach (var audio in ListSourceLooop)
                 {
                     if (audio.clip == clip)
                     {
                         source = audio;
                         
                     }
                 }
                 
            // Calling Play on a source that is already playing restarts the loop from its
            // beginning.
            source.clip = clip;
            source.volume = volume;
            source.loop = true;
            source.Play();
        }
        
        public void StopSFX(AudioClip clip)
        {
            if (ListSourceLooop == null)
                return;
            // Returns right after Remove, so the foreach never continues over the changed list;
            // only the first match is stopped, and its component stays on the GameObject.
            foreach (var VARIABLE in ListSourceLooop)
            {
                if (VARIABLE.clip == clip)
                {
                    VARIABLE.Stop();
                    ListSourceLooop.Remove(VARIABLE);
                    return;
                }
            }
        }
        public void PlayMusicBg(params AudioClip[] value)
        {
            // Background music follows the music setting here and in PlayRandomBgMusic.
            instance.TurnMusicBackGround(VibrationManager.IsMusicEnabled());
            if (value == null || value.Length == 0)
                return;
            PlayRandomBgMusic(value[Random.Range(0, value.Length)]);
        }

        public void PlayMusicBg(AudioClip value, float volume)
        {
            // Each call starts a coroutine that adds its own AudioSource, separate from
            // bgSoundSource.
            StartCoroutine(PlayMusic(value,volume));
        }

        IEnumerator PlayMusic(AudioClip value)
            {
                IsMusic = VibrationManager.IsMusicEnabled();
                if (IsMusic == false)
                {
                    yield break;
                }
                var source = gameObject.AddComponent<AudioSource>();
                source.clip = value;
                source.volume = 1;
                source.loop = true;
                source.DOFade(1, 1f);
                source.Play();

                // With loop set, this wait ends only once something stops the source; it then
                // fades over 0.5 seconds and is destroyed after the same delay.
                yield return new WaitUntil(() => !source.isPlaying);
                source.DOFade(0, 0.5f);
                Destroy(source,0.5f);
          
            }
        
        IEnumerator  PlayMusic(AudioClip value,float volume)
        {
            IsMusic = VibrationManager.IsMusicEnabled();
            if (IsMusic == false)
            {
                yield break;
            }
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = value;
            source.volume = volume;
                source.loop = true;
                source.Play();

                // Same wait as above, but the source is destroyed at once without a fade.
                yield return new WaitUntil(() => !source.isPlaying);
              
                Destroy(source);
            }

        float PlayRandomBgMusic(AudioClip value)
        {
            // TurnMusicBackGround may resume the previous clip first; the new clip is then
            // assigned and played only while IsMusic is on.
            instance.TurnMusicBackGround(VibrationManager.IsMusicEnabled());
            var source = instance.bgSoundSource;
            source.clip = value;

            source.volume = 0.8f;
            source.loop = true;
            if (IsMusic)
                source.Play();

            
            // Returns the clip length in seconds even when music is off and nothing plays.
            return source.clip.length;
        }
        
        float PlayRandomBgMusic(AudioClip value,float volume)
        {
            instance.TurnMusicBackGround(VibrationManager.IsMusicEnabled());
            var source = instance.bgSoundSource;
            source.clip = value;

            source.volume = volume;
            source.loop = true;
            if (IsMusic)
                source.Play();

            
            return source.clip.length;
        }

        #region Full Screen Ads

        private void OnFullscreenAdsShown()
        {
            // AudioListener.volume is global, so this silences every source, not only the music;
            // the hidden handler sets it back to 1, not to an earlier value.
            AudioListener.volume = 0f;
            instance.bgSoundSource.mute = true;
            instance.isShowingFullscreenAds = true;
        }

        private void OnFullscreenAdsHidden()
        {
            AudioListener.volume = 1f;
            instance.bgSoundSource.mute = false;
            instance.isShowingFullscreenAds = false;
        }

        #endregion
    }
}
