/*
 * At the end of a day, either opens the panel assigned to the current day in the inspector or,
 * when that day has none, moves the day manager straight on to the next day.
 */
using KitchenTD.Core;
using KitchenTD.Waves;
using UnityEngine;

namespace KitchenTD.UI
{
    public class DayFinalPanelRouter : MonoBehaviour
    {
        [System.Serializable]
        public struct Entry
        {
            public DayConfig day;
            public GameObject panel;
        }

        [SerializeField] private DayManager dayManager;
        [SerializeField] private Entry[] entries;

        public void ShowFinalPanelOrAdvance()
        {
            var panel = FindPanelForCurrentDay();
            if (panel != null)
            {
                panel.SetActive(true);
            }
            else
            {
                dayManager.AdvanceToNextDay();
            }
        }

        private GameObject FindPanelForCurrentDay()
        {
            var current = dayManager.CurrentDay;
            foreach (var e in entries)
            {
                // Days are matched by asset reference and the first entry for the day wins. A
                // matching entry whose panel is unassigned also leads to advancing.
                if (e.day == current)
                    return e.panel;
            }
            return null;
        }
    }
}
