/*
 * Data asset for one game day: its title, the waves WaveSpawner plays in order, the starting
 * budget, the dialogue shown before the day begins, and the enemy and tower types that are new on
 * this day.
 */
using KitchenTD.Enemies;
using KitchenTD.Towers;
using KitchenTD.UI;
using UnityEngine;

namespace KitchenTD.Waves
{
    [CreateAssetMenu(fileName = "New Day", menuName = "KitchenTD/Day Config")]
    public class DayConfig : ScriptableObject
    {
        public string dayTitle;
        public WaveConfig[] waves;

        public int startingBudget = 50;

        [Header("Диалог перед началом дня")]
        public DialogueLine[] introDialogue;

        [Header("Новое в этот день (для анонса на WinPanel предыдущего дня)")]
        public EnemyConfig[] newEnemiesIntroduced;

        public TowerConfig[] newTowersIntroduced;
    }
}
