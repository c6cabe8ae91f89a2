using UnityEngine;

namespace KitchenTD.CrumbPile
{
    /// <summary>
    /// The crumbs the player defends; filled again at the start of each day.
    /// </summary>
    public class CrumbPileController : MonoBehaviour
    {
        [SerializeField] private int crumbsPerDay = 10;

        private int _crumbs;

        public int CrumbsLeft => _crumbs;

        public void ResetForNewDay()
        {
            _crumbs = crumbsPerDay;
        }

        /// <summary>
        /// Returns how many were taken: never more than remain.
        /// </summary>
        public int TakeCrumbs(int amount)
        {
            int taken = Mathf.Min(amount, _crumbs);
            _crumbs -= taken;
            return taken;
        }
    }
}
