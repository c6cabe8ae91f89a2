/*
 * Plays a day title card: the day number is written into the text and the panel is activated. Its
 * CanvasGroup then fades in, holds and fades out, after which the panel deactivates itself and
 * calls back. With the default durations the whole sequence takes about 4 seconds (2 + 1 + 1).
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace KitchenTD.UI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class DayIntroPanel : MonoBehaviour
    {
        [SerializeField] private TMP_Text dayNumberText;
        [SerializeField] private float fadeInDuration = 2f;
        [SerializeField] private float holdDuration = 1f;
        [SerializeField] private float fadeOutDuration = 1f;

        private CanvasGroup _canvasGroup;
        private Coroutine _routine;

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            gameObject.SetActive(false);
        }

        public void Show(int dayNumber, System.Action onComplete)
        {
            dayNumberText.text = $"День {dayNumber}";
            // A new Show cancels the running sequence, so the earlier call's onComplete is never
            // invoked.
            if (_routine != null)
                StopCoroutine(_routine);
            // Activated before StartCoroutine, because a coroutine cannot be started on an
            // inactive object.
            gameObject.SetActive(true);
            _routine = StartCoroutine(PlaySequence(onComplete));
        }

        private IEnumerator PlaySequence(System.Action onComplete)
        {
            yield return Fade(0f, 1f, fadeInDuration);
            yield return new WaitForSeconds(holdDuration);
            yield return Fade(1f, 0f, fadeOutDuration);
            gameObject.SetActive(false);
            _routine = null;
            // Invoked last, after the panel is hidden and _routine is cleared, so the callback may
            // call Show again.
            onComplete?.Invoke();
        }

        private IEnumerator Fade(float from, float to, float duration)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // Lerp clamps, so an overshooting final frame still lands on the target; a
                // duration of 0 skips the loop and jumps straight there.
                _canvasGroup.alpha = Mathf.Lerp(from, to, elapsed / duration);
                yield return null;
            }
            _canvasGroup.alpha = to;
        }
    }
}
