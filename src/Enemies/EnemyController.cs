/*
 * Moves one spawned enemy along two waypoint paths, first to the crumb pile and then to the exit,
 * and ends it in one of two ways. Init must run before the first Update: it stores the paths, pile
 * and channels, renames the object, sets health and places it on the first waypoint of the crumb
 * path. At the end of the crumb path it takes crumbs from the pile and switches to the exit path.
 * At the end of the exit path it raises the crumb-lost channel with what it carries. If
 * EnemyHealth reports a death first, the killed channel gets the reward instead; both endings
 * finish in Remove, which raises the removed channel and destroys the object.
 */
using KitchenTD.Audio;
using KitchenTD.Core.Events;
using KitchenTD.CrumbPile;
using KitchenTD.Path;
using UnityEngine;

namespace KitchenTD.Enemies
{
    /// <summary>
    /// Walks the path to the crumbs, takes its share, walks the exit path and carries it off. A
    /// death on the way pays the reward instead; either way the spawner hears of the removal.
    /// </summary>
    [RequireComponent(typeof(EnemyHealth))]
    public class EnemyController : MonoBehaviour
    {
        private EnemyConfig _config;
        private PathDefinition _pathToCrumbs;
        private PathDefinition _pathToExit;
        private CrumbPileController _crumbPile;
        private IntEventChannelSO _enemyKilledChannel;
        private IntEventChannelSO _crumbLostChannel;
        private VoidEventChannelSO _enemyRemovedChannel;
        private EnemySlowEffect _slowEffect;

        private PathDefinition _path;
        private int _waypointIndex;
        private int _carriedCrumbs;
        private bool _removed;

        public void Init(EnemyConfig config, PathDefinition pathToCrumbs, PathDefinition pathToExit,
            CrumbPileController crumbPile, IntEventChannelSO enemyKilledChannel, IntEventChannelSO crumbLostChannel,
            VoidEventChannelSO enemyRemovedChannel)
        {
            _config = config;
            _pathToCrumbs = pathToCrumbs;
            _pathToExit = pathToExit;
            _crumbPile = crumbPile;
            _enemyKilledChannel = enemyKilledChannel;
            _crumbLostChannel = crumbLostChannel;
            _enemyRemovedChannel = enemyRemovedChannel;
            _slowEffect = GetComponent<EnemySlowEffect>();
            name = config.displayName;

            var health = GetComponent<EnemyHealth>();
            health.Init(config.maxHealth);
            // The subscription is made once per Init, so each death calls HandleDied once.
            health.OnDied += HandleDied;

            _path = pathToCrumbs;
            _waypointIndex = 0;
            transform.position = pathToCrumbs.GetWaypoint(0);
        }

        private void Update()
        {
            // Effective speed is the config speed times the slow multiplier, e.g. an ant at 1.5
            // slowed by 0.5 moves 0.75 units a second.
            float speed = _config.speed * (_slowEffect != null ? _slowEffect.SpeedMultiplier : 1f);
            Vector3 target = _path.GetWaypoint(_waypointIndex);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            // MoveTowards never overshoots, so the distance becomes exactly 0 on the frame the
            // waypoint is reached; only then does the index advance.
            if (Vector3.Distance(transform.position, target) > 0f) return;

            _waypointIndex++;
            if (_waypointIndex < _path.WaypointCount) return;

            // The reference comparison tells which leg just ended.
            if (_path == _pathToCrumbs)
                TakeCrumbs();
            else
                Escape();
        }

        private void TakeCrumbs()
        {
            // Carries only what the pile gave: a rat asking for 3 from a pile of 2 carries 2, and
            // from an empty pile 0, so its escape raises nothing.
            _carriedCrumbs = _crumbPile.TakeCrumbs(_config.crumbsCarried);
            if (_carriedCrumbs > 0 && SoundManager.Instance != null)
                SoundManager.Instance.PlayEnemyGetsCrumb();
            _path = _pathToExit;
            _waypointIndex = 0;
        }

        private void Escape()
        {
            if (_carriedCrumbs > 0)
            {
                _crumbLostChannel.Raise(_carriedCrumbs);
                if (SoundManager.Instance != null)
                    SoundManager.Instance.PlayEnemyDisappearsWithCrumb();
            }
            Remove();
        }

        private void HandleDied()
        {
            // Unity destroys at the frame's end, so a tower may still hit an enemy that already escaped.
            if (_removed) return;
            _enemyKilledChannel.Raise(_config.reward);
            Remove();
        }

        private void Remove()
        {
            _removed = true;
            _enemyRemovedChannel.Raise();
            Destroy(gameObject);
        }
    }
}
