/*
 * These tests check game rules by driving the loaded kitchen scene with the same text commands a
 * player would issue, then inspecting economy values, live objects, UI state and logged sound
 * lines. Several tests first win earlier days through the shared helpers, because later towers
 * only unlock then. Where a random chance matters, the test sets the tower's chance field through
 * Host.Set to 0 or 1, so the outcome is fixed.
 */
using System.Linq;
using KitchenTD.Enemies;
using KitchenTD.Towers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace KitchenTD.Tests
{
    /// <summary>
    /// The rules and branches the jobs rest on.
    /// </summary>
    public class RuleTests : SceneTest
    {
        [Fact]
        public void TrySpendSucceedsUpToTheFundsAndNeverBeyond()
        {
            Do("click Play");
            // Starting funds are 50 after Play, so a failed spend of 51 must leave them untouched.
            // Then 20 and 30 use up exactly 50, and the Funds label must read 0.
            Assert.False(Scene.Economy.TrySpend(51));
            Assert.Equal(50, Scene.Economy.CurrentFunds);
            Assert.True(Scene.Economy.TrySpend(20));
            Assert.True(Scene.Economy.TrySpend(30));
            Assert.Equal("0", Text("Funds"));
        }

        [Fact]
        public void SlotClickWithoutChoiceOrOnAnOccupiedSlotPlacesNothing()
        {
            Do("click Play", "click Slot1");
            // Clicking a slot with no tower chosen must not place anything.
            Assert.Empty(Live<TowerBase>());

            Do("click Tapok", "click Slot1", "click Tapok", "click Slot1");
            Assert.Single(Live<TowerBase>());
            // Funds start at 50, so 30 means only the first Tapok was charged (20). The second
            // choice on the occupied Slot1 was neither placed nor paid for.
            Assert.Equal(30, Scene.Economy.CurrentFunds);
        }

        [Fact]
        public void PlayAfterTheGameStartedOnlyClosesTheMenu()
        {
            Do("click Play", "wait 3", "click Tapok", "click Slot1", "click MenuButton", "click Play");
            Assert.False(Shows("Menu"));
            Assert.Single(Live<TowerBase>());
            Assert.Equal(30, Scene.Economy.CurrentFunds);
        }

        [Fact]
        public void SecondDayUnlocksKotNotPylesosAndItsEmptyDialogueGoesStraightToWaves()
        {
            WinDayOne();
            Assert.False(Named<Button>("Kot").interactable);

            Do("click NextDay");
            Assert.True(Named<Button>("Kot").interactable);
            Assert.False(Named<Button>("Pylesos").interactable);

            Do("wait 4.1");
            Assert.False(Shows("DialoguePanel"));
            // Played counts the whole test's output, so the 2 includes the day-one cue. A second
            // cue right after the wait shows day two's empty dialogue was skipped.
            Assert.Equal(2, Played("[sfx] №04 enemy-appears"));
        }

        [Fact]
        public void KotHitsOnlyTheNearestAndMeowsEveryFourthAttack()
        {
            Vector3 slot = Scene.Slots[0].Position;
            WinDayOne();
            Do("click NextDay", "wait 4.1");
            // Waits until at least two enemies are near the slot, so the nearest-only rule can be
            // told apart from hitting every enemy.
            RunUntil(() => InRange<EnemyHealth>(slot, 2.5f).Length >= 2);

            Do("click Kot", "click Slot1");
            EnemyHealth[] inRange = InRange<EnemyHealth>(slot, 2.5f).OrderBy(e => Vector3.Distance(e.transform.position, slot)).ToArray();
            // The first attack lands as soon as the tower is placed, and it hits only the closest
            // enemy by 3D distance.
            Assert.Equal(Scene.Cockroach.maxHealth - Scene.Kot.damage, inRange[0].CurrentHealth);
            Assert.All(inRange.Skip(1), e => Assert.Equal(Scene.Cockroach.maxHealth, e.CurrentHealth));

            Do("wait 1.4");
            Assert.Equal(0, Played("[sfx] kot-meow"));
            Do("wait 0.2");
            // The meow must come between 1.4 and 1.6 seconds after placement, which is where the
            // fourth attack falls.
            Assert.Equal(1, Played("[sfx] kot-meow"));
        }

        [Fact]
        public void PylesosKillsOutrightAtChanceOneAndDamagesAndSlowsAtChanceZero()
        {
            Vector3 slot = Scene.Slots[1].Position;
            WinDayOne();
            Do("click NextDay");
            WinDayTwo();
            Do("click NextDay", "click Continue", "wait 4.1", "click Next");
            // Inactive objects are included, so the tower template is found before any Pylesos
            // exists, and a chance of 1 makes every hit kill.
            Host.Set(Object.FindObjectsByType<PylesosTower>(FindObjectsInactive.Include, FindObjectsSortMode.None).Single(), "instakillChance", 1f);
            RunUntil(() => InRange<EnemyHealth>(slot, 2f).Length >= 2);

            EnemyHealth[] inRange = InRange<EnemyHealth>(slot, 2f);
            Do("click Pylesos", "click Slot2");
            // Destroyed enemies compare equal to null under Unity's overloaded equality, so this
            // checks that every captured enemy was removed.
            Assert.All(inRange, e => Assert.True(e == null));

            Host.Set(Live<PylesosTower>().Single(), "instakillChance", 0f);
            EnemyHealth hit = null;
            // Looks for an enemy hit exactly once by Pylesos, since the chance of 0 means it took
            // damage instead of dying.
            RunUntil(() => (hit = Live<EnemyHealth>().FirstOrDefault(e => e.CurrentHealth == ConfigOf(e).maxHealth - Scene.Pylesos.damage)) != null);
            float speed = ConfigOf(hit).speed;
            Vector3 before = hit.transform.position;
            Do("wait 0.25");
            // A slow to about half speed is expected: at speed 2, 0.25 s would normally cover 0.5,
            // so the distance must fall between 0.2 and 0.3.
            Assert.InRange(Vector3.Distance(before, hit.transform.position), 0.4f * speed * 0.25f, 0.6f * speed * 0.25f);
            Assert.Equal(0, Played("[sfx] pylesos-hum"));
            RunUntil(() => Played("[sfx] pylesos-hum") == 1, 2f);
        }

        private EnemyConfig ConfigOf(EnemyHealth enemy) =>
            new[] { Scene.Ant, Scene.Cockroach, Scene.Rat }.Single(c => c.displayName == enemy.name);
    }
}
