using KitchenTD.Enemies;
using KitchenTD.Towers;
using UnityEngine;

namespace KitchenTD.UI
{
    /// <summary>
    /// Lists what the next day introduces: one row per new enemy and per new tower.
    /// </summary>
    public class NewContentPreviewPanel : MonoBehaviour
    {
        [SerializeField] private Transform itemContainer;
        [SerializeField] private NewContentPreviewItem itemPrefab;

        public void Populate(EnemyConfig[] enemies, TowerConfig[] towers)
        {
            // Rows left from the previous day's preview go first.
            for (int i = itemContainer.childCount - 1; i >= 0; i--)
                Destroy(itemContainer.GetChild(i).gameObject);

            foreach (var enemy in enemies)
                Instantiate(itemPrefab, itemContainer).Setup(enemy.icon, enemy.displayName);
            foreach (var tower in towers)
                Instantiate(itemPrefab, itemContainer).Setup(tower.icon, tower.displayName);
        }
    }
}
