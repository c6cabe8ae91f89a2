/*
 * Pause and Resume return early when already in the requested state, so OnPauseChanged fires only
 * on an actual change. IsPaused is static and shared by every instance, while each instance has
 * its own event.
 */
using System;
using UnityEngine;

namespace KitchenTD.Core
{
    // Pause through Time.timeScale - stops everything driven by scaled time.
    public class PauseController : MonoBehaviour
    {
        public static bool IsPaused { get; private set; }

        public event Action<bool> OnPauseChanged;

        public void Pause()
        {
            if (IsPaused) return;
            IsPaused = true;
            Time.timeScale = 0f;
            OnPauseChanged?.Invoke(true);
        }

        public void Resume()
        {
            if (!IsPaused) return;
            IsPaused = false;
            Time.timeScale = 1f;
            OnPauseChanged?.Invoke(false);
        }

        public void TogglePause()
        {
            if (IsPaused) Resume(); else Pause();
        }
    }
}
