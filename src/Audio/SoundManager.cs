using UnityEngine;
using UnityEngine.UI;
using KitchenTD.Core.Events;

namespace KitchenTD.Audio
{
    // Single point for all game audio: two AudioSources (sfx + music) and clips
    // assigned directly in the Inspector - no Resources folder needed.
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to wake. Later copies destroy themselves in Awake, so only the
        /// first survives across scene loads.
        /// </summary>
        public static SoundManager Instance { get; private set; }

        [Header("Источники")]
        [SerializeField] private AudioSource sfxSource;
        [SerializeField] private AudioSource musicSource;

        [Header("UI и враги")]
        [SerializeField] private AudioClip click;                       // №01, №02, №05
        [SerializeField] private AudioClip enemyAppears;                // №04 - появление врагов в начале дня
        [SerializeField] private AudioClip enemyGetsCrumb;              // №08 - враг схватил крошку
        [SerializeField] private AudioClip enemyDisappearsWithCrumb;    // №09 - враг убежит с крошкой
        [SerializeField] private AudioClip youLose;                     // №06 (рассыпается крошка / Try Again)
        [SerializeField] private AudioClip youWin;                      // №07

        [Header("Музыка дней")]
        [SerializeField] private AudioClip grieg1;   // №10, День 1-2
        [SerializeField] private AudioClip grieg2;   // №11, День 3-4
        [SerializeField] private AudioClip grieg3;   // №12, День 5
        [SerializeField] private AudioClip grieg4;   // №13, День 6
        [SerializeField] private AudioClip grieg5;   // №14, День 7

        [Header("Музыка меню/финалов")]
        [SerializeField] private AudioClip poletValkirij; // №17

        [Header("Автоподключение (перетащите те же ассеты, что уже в DayManager)")]
        [SerializeField] private VoidEventChannelSO dayFailedChannel;
        [SerializeField] private VoidEventChannelSO dayCompletedChannel;
        [SerializeField] private IntEventChannelSO dayStartedChannel;
        [SerializeField] private IntEventChannelSO wavesStartedChannel;

        private void Awake()
        {
            // A copy that arrives with a later scene returns here before hooking buttons. Only the
            // surviving instance hooks, and only in its own Awake, so buttons from scenes loaded
            // later need HookButton called for them.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Автоматически вешаем звук клика на каждую кнопку на каждой сцене -
            // чтобы не прописывать OnClick(PlayClick) вручную в 30+ кнопок.
            HookAllButtonsInScene();
        }

        private void HookAllButtonsInScene()
        {
            // Inactive objects are included so buttons on hidden panels also get the click sound.
            Button[] allButtons = FindObjectsByType<Button>(FindObjectsInactive.Include, FindObjectsSortMode.None);
            foreach (Button button in allButtons)
            {
                HookButton(button);
            }
        }

        public void HookButton(Button button)
        {
            // Listeners stack, so hooking the same button twice plays the click twice per press.
            button.onClick.AddListener(PlayClick);
        }

        private void OnEnable()
        {
            // Every channel is optional. An unassigned one just leaves that sound unplayed.
            if (dayFailedChannel != null) dayFailedChannel.OnEventRaised += PlayYouLose;
            if (dayCompletedChannel != null) dayCompletedChannel.OnEventRaised += PlayYouWin;
            if (dayStartedChannel != null) dayStartedChannel.OnEventRaised += HandleDayStarted;
            if (wavesStartedChannel != null) wavesStartedChannel.OnEventRaised += HandleWavesStarted;
        }

        private void OnDisable()
        {
            if (dayFailedChannel != null) dayFailedChannel.OnEventRaised -= PlayYouLose;
            if (dayCompletedChannel != null) dayCompletedChannel.OnEventRaised -= PlayYouWin;
            if (dayStartedChannel != null) dayStartedChannel.OnEventRaised -= HandleDayStarted;
            if (wavesStartedChannel != null) wavesStartedChannel.OnEventRaised -= HandleWavesStarted;
        }

        // Простые звуки (однократно)
        public void PlayClick() => PlaySfx(click);
        public void PlayEnemyAppears() => PlaySfx(enemyAppears);
        public void PlayEnemyGetsCrumb() => PlaySfx(enemyGetsCrumb);
        public void PlayEnemyDisappearsWithCrumb() => PlaySfx(enemyDisappearsWithCrumb);
        public void PlayYouLose() => PlaySfx(youLose);
        public void PlayYouWin() => PlaySfx(youWin);

        private void HandleDayStarted(int dayIndex)
        {
            // The channel carries a zero-based index, so index 0 becomes day 1 and plays grieg1.
            PlayDayMusic(dayIndex + 1);
        }

        // The waves of every day open with the same clip, whatever the day index.
        private void HandleWavesStarted(int dayIndex) => PlayEnemyAppears();

        // Музыка для конкретной игровой сцены (дни 1-7)
        public void PlayDayMusic(int dayNumber)
        {
            // Numbers outside 1-7 give null, which PlayMusicLoop ignores, so the current track
            // keeps playing.
            AudioClip clip = dayNumber switch
            {
                1 or 2 => grieg1,
                3 or 4 => grieg2,
                5 => grieg3,
                6 => grieg4,
                7 => grieg5,
                _ => null,
            };
            PlayMusicLoop(clip);
        }

        // Музыка для главного меню
        public void PlayMenuMusic() => PlayMusicLoop(poletValkirij);

        /// <summary>
        /// The clip stays assigned, so a later request for the same clip restarts it because
        /// isPlaying is false.
        /// </summary>
        public void StopMusic() => musicSource.Stop();

        private void PlayMusicLoop(AudioClip clip)
        {
            if (clip == null) return;
            // Не перезапускать, если эта же музыка уже играет - иначе при переходе
            // на другую сцену музыка бы заново стартовала с начала.
            if (musicSource.clip == clip && musicSource.isPlaying) return;

            musicSource.clip = clip;
            musicSource.loop = true;
            musicSource.Play();
        }

        public void PlaySfx(AudioClip clip)
        {
            if (clip == null) return;
            // PlayOneShot lets overlapping effects share one source without cutting each other
            // off.
            sfxSource.PlayOneShot(clip);
        }
    }
}
