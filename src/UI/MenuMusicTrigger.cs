/*
 * Asks the sound manager, when one exists, to play menu music each time this object is enabled.
 */
using KitchenTD.Audio;
using UnityEngine;

namespace KitchenTD.UI
{
    public class MenuMusicTrigger : MonoBehaviour
    {
        private void OnEnable()
        {
            if (SoundManager.Instance != null)
                SoundManager.Instance.PlayMenuMusic();
        }
    }
}
