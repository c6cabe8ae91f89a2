/*
 * Runs the day cycle: StartDay resets towers, crumb pile and budget, raises the day-started
 * channel, then chains intro panel and dialogue before raising the waves channel and starting the
 * spawner. Crumb losses end the day as failed once their total reaches the limit, HandleDayCleared
 * ends it as won, and the shared _dayEnded flag lets only the first outcome through.
 */
using UnityEngine;
using KitchenTD.Core.Events;
using KitchenTD.Waves;
using KitchenTD.CrumbPile;
using KitchenTD.UI;

namespace KitchenTD.Core
{
    public class DayManager : MonoBehaviour
    {
        [SerializeField] private DayConfig[] days;
        [SerializeField] private WaveSpawner waveSpawner;
        [SerializeField] private CrumbPileController crumbPile;
        [SerializeField] private EconomyManager economyManager;
        [SerializeField] private KitchenTD.Towers.TowerPlacementSystem towerPlacementSystem;
        [SerializeField] private DialogueController dialogueController;
        [SerializeField] private NewContentPreviewPanel newContentPanel;
        [SerializeField] private DayIntroPanel dayIntroPanel;
        [SerializeField] private GameObject finalWinPanel;

        [Header("Входящие каналы")]
        [SerializeField] private IntEventChannelSO crumbLostChannel;
        [Header("Исходящие каналы")]
        [SerializeField] private VoidEventChannelSO dayFailedChannel;
        [SerializeField] private VoidEventChannelSO dayCompletedChannel;
        [SerializeField] private IntEventChannelSO dayStartedChannel;
        [SerializeField] private IntEventChannelSO wavesStartedChannel;

        /// <summary>
        /// Zero-based; the intro panel gets this plus one as the day number.
        /// </summary>
        private int _currentDayIndex;
        private int _crumbsLostThisDay;
        private bool _dayEnded;

        // Поражение - как только за день пропало 8 крошек
        private const int MaxCrumbLossPerDay = 8;

        public DayConfig CurrentDay => days[_currentDayIndex];

        private void OnEnable()
        {
            crumbLostChannel.OnEventRaised += HandleCrumbLost;
        }

        private void OnDisable()
        {
            crumbLostChannel.OnEventRaised -= HandleCrumbLost;
        }

        public void StartNewGame()
        {
            if (finalWinPanel != null) finalWinPanel.SetActive(false);
            StartDay(0);
        }

        private void StartDay(int index)
        {
            // Resetting these three fields lets restart and advance clear a prior failure or win,
            // so HandleCrumbLost and HandleDayCleared act again.
            _currentDayIndex = index;
            _crumbsLostThisDay = 0;
            _dayEnded = false;

            DayConfig config = days[_currentDayIndex];

            // Башни не переходят между днями - ставятся заново на той же карте
            towerPlacementSystem.ClearAllTowers();
            crumbPile.ResetForNewDay();
            economyManager.SetStartingBudget(config.startingBudget);
            dayStartedChannel.Raise(_currentDayIndex);

            // Waves start inside the dialogue callback, which itself sits inside the intro panel's
            // callback, so the spawner begins only once both have called back.
            dayIntroPanel.Show(_currentDayIndex + 1, () =>
            {
                dialogueController.Show(config.introDialogue, () =>
                {
                    wavesStartedChannel.Raise(_currentDayIndex);
                    waveSpawner.BeginDay(config);
                });
            });
        }

        private void HandleCrumbLost(int amount)
        {
            if (_dayEnded) return;

            // Losses add up across calls: 3, 3, then 2 reach exactly 8 and fail the day on the
            // third call, and 5 then 4 also fails.
            _crumbsLostThisDay += amount;
            if (_crumbsLostThisDay < MaxCrumbLossPerDay) return;

            _dayEnded = true;
            waveSpawner.StopDay();
            dayFailedChannel.Raise();
        }

        // Защита прошла, крошки целые. The _dayEnded guard keeps a repeated call
        // from raising the completion twice.
        public void HandleDayCleared()
        {
            if (_dayEnded) return;
            _dayEnded = true;

            int nextIndex = _currentDayIndex + 1;
            // With seven days, clearing index 6 gives nextIndex 7, which is not below 7, so the
            // win panel shows instead of the preview.
            if (nextIndex < days.Length)
            {
                newContentPanel.Populate(days[nextIndex].newEnemiesIntroduced, days[nextIndex].newTowersIntroduced);
            }
            // The last day: no "New Enemies and Towers" preview - straight to the win screen
            else if (finalWinPanel != null)
            {
                finalWinPanel.SetActive(true);
            }

            // Raised in both branches, including after the last day.
            dayCompletedChannel.Raise();
        }

        public void RestartCurrentDay()
        {
            StartDay(_currentDayIndex);
        }

        public void AdvanceToNextDay()
        {
            // On the last day this does nothing.
            if (_currentDayIndex + 1 < days.Length)
            {
                StartDay(_currentDayIndex + 1);
            }
        }
    }
}
