/*
 * Draws a tower's attack range as a circle on a LineRenderer and shows it while the pointer is
 * over the tower: full opacity on enter, then a linear fade to invisible over fadeDuration on
 * exit. The circle is built once in Awake from the TowerBase on the same object, so that tower's
 * config must already be assigned then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace KitchenTD.Towers
{
    [RequireComponent(typeof(TowerBase))]
    public class TowerRangeIndicator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private LineRenderer circleRenderer;
        [SerializeField] private Color rangeColor = Color.blue;
        [SerializeField] private int segments = 64;
        [SerializeField] private float fadeDuration = 1f;

        private TowerBase _tower;
        private Coroutine _fadeRoutine;

        private void Awake()
        {
            _tower = GetComponent<TowerBase>();
            DrawCircle();
            // Starts invisible; the circle already exists and is only shown or hidden through its
            // colour alpha.
            SetAlpha(0f);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_fadeRoutine != null)
                StopCoroutine(_fadeRoutine);
            SetAlpha(1f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_fadeRoutine != null)
                StopCoroutine(_fadeRoutine);
            _fadeRoutine = StartCoroutine(FadeOut());
        }

        private IEnumerator FadeOut()
        {
            float elapsed = 0f;
            while (elapsed < fadeDuration)
            {
                elapsed += Time.deltaTime;
                // With fadeDuration 1, after 0.25 s the alpha is 0.75. The last step can go below
                // zero, which the SetAlpha(0) after the loop then settles.
                SetAlpha(1f - elapsed / fadeDuration);
                yield return null;
            }
            SetAlpha(0f);
            _fadeRoutine = null;
        }

        private void SetAlpha(float alpha)
        {
            var c = rangeColor;
            c.a = alpha;
            circleRenderer.startColor = c;
            circleRenderer.endColor = c;
        }

        private void DrawCircle()
        {
            // One extra point repeats the first to close the circle, so 64 segments make 65
            // points.
            circleRenderer.positionCount = segments + 1;
            // Local space makes the circle follow the tower and scale with its transform.
            circleRenderer.useWorldSpace = false;
            circleRenderer.loop = true;

            float radius = _tower.Range;
            for (int i = 0; i <= segments; i++)
            {
                // With 64 segments, i = 16 gives angle π/2 and the point (0, radius).
                float angle = i * Mathf.PI * 2f / segments;
                circleRenderer.SetPosition(i, new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f));
            }
        }
    }
}
