/*
 * Plays the example scene through its UI, one test per job, by giving Do steps such as click,
 * wait, mouse, hover, leave and type. Each test then checks on-screen text, which panels show,
 * live components and the counts Played returns for each sound. RunUntil takes a condition where
 * only the order of events matters and exact timing does not. The 4.1 seconds most tests wait
 * after Play is the point, measured in the second test, by which the day intro has gone and the
 * first dialogue line shows.
 */
using System.Linq;
using KitchenTD.Core;
using KitchenTD.Enemies;
using KitchenTD.Towers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace KitchenTD.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, played through the example's scene.
    /// </summary>
    public class JobTests : SceneTest
    {
        [Fact]
        public void MenuIsFirstWithMusicAndPlayRestartQuitWork()
        {
            Assert.True(Shows("Menu"));
            Assert.Equal(1, Played("[music] №17 polet-valkirij"));

            Do("click Play", "wait 3", "click Tapok", "click Slot1");
            Assert.False(Shows("Menu"));
            Assert.Equal("День 1", Text("DayNumber"));

            // The Tapok bought above gives Restart something to undo: no tower may remain, funds
            // must be back at the starting 50 and the day intro must show again.
            Do("click MenuButton", "click Restart");
            Assert.False(Shows("Menu"));
            Assert.Empty(Live<TowerBase>());
            Assert.Equal(50, Scene.Economy.CurrentFunds);
            Assert.True(Shows("DayIntro"));

            // Quit is seen through Host.HasQuit, which also ends Host.Run's frame loop early.
            Do("click MenuButton", "click Quit");
            Assert.True(Host.HasQuit);
        }

        [Fact]
        public void DayStartRefillsAndShowsBudgetMusicAndIntroThenDialogue()
        {
            // Crumbs are 0 before Play and 10 after, so the pile is filled when the day starts,
            // not when the scene loads.
            Assert.Equal(0, Scene.CrumbPile.CrumbsLeft);
            Do("click Play");
            Assert.Equal(10, Scene.CrumbPile.CrumbsLeft);
            Assert.Equal("50", Text("Funds"));
            Assert.Equal(1, Played("[music] №10 grieg-1"));

            // The intro card's alpha is sampled near half at 1 s, full at 2.5 s and near half
            // again at 3.5 s with the dialogue still hidden; at 1 + 1.5 + 1 + 0.6 = 4.1 s the card
            // is gone and the first speaker shows.
            var card = Live<CanvasGroup>().Single();
            Do("wait 1");
            Assert.InRange(card.alpha, 0.45f, 0.55f);
            Do("wait 1.5");
            Assert.Equal(1f, card.alpha);
            Do("wait 1");
            Assert.InRange(card.alpha, 0.45f, 0.55f);
            Assert.False(Shows("DialoguePanel"));

            Do("wait 0.6");
            Assert.False(Shows("DayIntro"));
            Assert.Equal("Бабушка", Text("Speaker"));
        }

        [Fact]
        public void DialogueShowsEachLineAndNextOrSkipEndsIt()
        {
            Do("click Play", "wait 4.1");
            var portrait = Named<Image>("Portrait");
            Assert.Equal("Муравьи идут к крошкам!", Text("Line"));
            Assert.True(portrait.enabled);

            // The second line's speaker has no portrait; a second Next ends the two-line dialogue
            // and plays the enemy-appears sound once.
            Do("click Next");
            Assert.Equal("Внук", Text("Speaker"));
            Assert.Equal("Где мой тапок?", Text("Line"));
            Assert.False(portrait.enabled);

            Do("click Next");
            Assert.False(Shows("DialoguePanel"));
            Assert.Equal(1, Played("[sfx] №04 enemy-appears"));

            // On the replayed day, Skip must end the dialogue just as the two Next clicks did,
            // bringing the sound's count to 2.
            Do("click MenuButton", "click Restart", "wait 4.1", "click Skip");
            Assert.False(Shows("DialoguePanel"));
            Assert.Equal(2, Played("[sfx] №04 enemy-appears"));
        }

        [Fact]
        public void WavesSpawnAfterTheirDelayWalkToTheCrumbsAndCarryThemOff()
        {
            Do("click Play", "wait 4.1", "click Skip");
            Assert.Equal(1, Played("[sfx] №04 enemy-appears"));
            // The first ant appears between 1.9 and 2.1 seconds after Skip, and just after
            // spawning its x lies between -8 and -7.5.
            Do("wait 1.9");
            Assert.Empty(Live<EnemyController>());

            Do("wait 0.2");
            var ant = Live<EnemyController>().Single();
            Assert.Equal("Муравей", ant.name);
            Assert.Equal("enemy", ant.GetComponent<SpriteRenderer>().sprite.name);
            Assert.InRange(ant.transform.position.x, -8f, -7.5f);

            RunUntil(() => Scene.CrumbPile.CrumbsLeft == 9);
            Assert.Equal(new Vector3(6f, -2f, 0f), ant.transform.position);
            Assert.Equal(1, Played("[sfx] №08 enemy-gets-crumb"));

            RunUntil(() => ant == null);
            Assert.Equal(1, Played("[sfx] №09 enemy-disappears-with-crumb"));

            var cockroach = Live<EnemyController>().First(e => e.name == "Таракан");
            Assert.Equal("cockroach", cockroach.GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void UnlockedTowerButtonShowsItsGhostFollowingTheMouse()
        {
            // Tapok is unlocked on day 1 and Kot locked; clicking the locked Kot must not show the
            // ghost.
            Do("click Play");
            Assert.True(Named<Button>("Tapok").interactable);
            Assert.False(Named<Button>("Kot").interactable);

            Do("click Kot");
            Assert.False(Scene.GhostRenderer.enabled);

            // After Tapok is chosen, the ghost shows the tower's sprite at half alpha, and mouse
            // position (1068, 648) puts it at world point (1, 1, 0).
            Do("click Tapok", "mouse 1068 648");
            Assert.True(Scene.GhostRenderer.enabled);
            Assert.Equal("tapok", Scene.GhostRenderer.sprite.name);
            Assert.Equal(0.5f, Scene.GhostRenderer.color.a);
            Assert.Equal(new Vector3(1f, 1f, 0f), Scene.GhostRenderer.transform.position);
        }

        [Fact]
        public void ChosenTowerOnFreeSlotIsPaidAndPlacedUntilFundsRunShort()
        {
            Do("click Play", "click Tapok", "click Slot1");
            var tower = Live<TowerBase>().Single();
            Assert.Equal(Scene.Slots[0].Position, tower.transform.position);
            Assert.True(Scene.Slots[0].IsOccupied);
            Assert.Equal("30", Text("Funds"));
            Assert.False(Scene.GhostRenderer.enabled);

            // Funds went from 50 to 30, so a Tapok costs 20: the second brings funds to 10, and
            // the third, on Slot3, is refused and leaves that slot free.
            Do("click Tapok", "click Slot2", "click Tapok", "click Slot3");
            Assert.Equal(2, Live<TowerBase>().Length);
            Assert.Equal(10, Scene.Economy.CurrentFunds);
            Assert.False(Scene.Slots[2].IsOccupied);
        }

        [Fact]
        public void TapokHitsEveryEnemyInRangeOnItsCooldown()
        {
            Vector3 slot = Scene.Slots[0].Position;
            Do("click Play", "wait 4.1", "click Skip");
            // Placing waits until exactly two enemies stand within 2 units of Slot1; the hit made
            // on placing takes those two from 10 to 5 and leaves every other enemy at 10.
            RunUntil(() => InRange<EnemyHealth>(slot, 2f).Length == 2);

            Do("click Tapok", "click Slot1");
            Assert.Equal(1, Played("[sfx] tapok-appears"));
            Assert.Equal(1, Played("[sfx] tapok-hit"));
            Assert.All(InRange<EnemyHealth>(slot, 2f), e => Assert.Equal(5, e.CurrentHealth));
            Assert.All(Live<EnemyHealth>().Except(InRange<EnemyHealth>(slot, 2f)), e => Assert.Equal(10, e.CurrentHealth));

            // There is no second hit by 0.9 s and there is one by 1.1 s, so the cooldown falls
            // between those times.
            Do("wait 0.9");
            Assert.Equal(1, Played("[sfx] tapok-hit"));
            Do("wait 0.2");
            Assert.Equal(2, Played("[sfx] tapok-hit"));
        }

        [Fact]
        public void KilledEnemyAddsItsRewardToTheShownFunds()
        {
            Do("click Play", "wait 4.1", "click Skip", "click Tapok", "click Slot1", "click Tapok", "click Slot2");
            Assert.Equal(10, Scene.Economy.CurrentFunds);

            // Two Tapoks leave 10 of the 50; the first kill must raise funds to 15, a reward of 5,
            // both in Economy and in the Funds text.
            RunUntil(() => Scene.Economy.CurrentFunds != 10);
            Assert.Equal(15, Scene.Economy.CurrentFunds);
            Assert.Equal("15", Text("Funds"));
        }

        [Fact]
        public void HoveredTowerShowsItsRangeAndLeavingFadesIt()
        {
            Do("click Play", "click Tapok", "click Slot1");
            var circle = Live<TowerBase>().Single().GetComponent<LineRenderer>();
            Assert.Equal(0f, circle.startColor.a);

            // Hovering shows the range circle at full alpha; 0.5 s after leaving, alpha must lie
            // between 0.4 and 0.5, and at 1.1 s the circle's end is fully clear.
            Do("hover 1");
            Assert.Equal(1f, circle.startColor.a);
            Do("leave 1", "wait 0.5");
            Assert.InRange(circle.startColor.a, 0.4f, 0.5f);
            Do("wait 0.6");
            Assert.Equal(0f, circle.endColor.a);
        }

        [Fact]
        public void EightCrumbsLostFailTheDayOnceAndRetryRestartsIt()
        {
            const string escaped = "[sfx] №09 enemy-disappears-with-crumb";
            Do("click Play", "wait 4.1", "click Skip");
            // Six ants carry one crumb each: not yet.
            RunUntil(() => Played(escaped) == 6);
            Assert.False(Shows("LosePanel"));

            // The cockroach's two make eight.
            RunUntil(() => Played(escaped) == 7);
            Assert.True(Shows("LosePanel"));
            Assert.Equal(1, Played("[sfx] №06 you-lose"));

            // The other cockroach's loss is ignored, and the last wave never comes.
            RunUntil(() => Live<EnemyController>().Length == 0);
            Do("wait 20");
            Assert.Empty(Live<EnemyController>());
            // Eight escapes in all, six ants with one crumb each and two cockroaches with two
            // each, take all ten crumbs, yet you-lose has still played only once.
            Assert.Equal(8, Played(escaped));
            Assert.Equal(1, Played("[sfx] №06 you-lose"));

            // Retry starts day 1 again, with the lose panel hidden and the pile refilled to 10.
            Do("click Retry");
            Assert.False(Shows("LosePanel"));
            Assert.Equal("День 1", Text("DayNumber"));
            Assert.Equal(10, Scene.CrumbPile.CrumbsLeft);
        }

        [Fact]
        public void WonDaysPreviewTheNextDayRouteToItsFinalPanelAndEndWithTheWinPanel()
        {
            Do("click Play", "wait 4.1", "click Skip", "click Tapok", "click Slot1", "click Tapok", "click Slot2");
            // Every enemy of the first two waves is dead, but the last wave is still to come.
            RunUntil(() => Scene.Economy.CurrentFunds == 60);
            Assert.Empty(Live<EnemyController>());
            Assert.False(Shows("WinPanel"));

            RunUntil(() => Shows("WinPanel"));
            Assert.Empty(Live<EnemyController>());
            // The day-1 win panel's Name texts must read Таракан and then Кот, in that order.
            Assert.Equal(new[] { "Таракан", "Кот" }, Live<TMP_Text>().Where(t => t.name == "Name").Select(t => t.text));
            Assert.Equal(1, Played("[sfx] №07 you-win"));

            Do("click NextDay");
            Assert.False(Shows("WinPanel"));
            Assert.Equal("День 2", Text("DayNumber"));

            WinDayTwo();
            Do("click NextDay");
            Assert.True(Shows("Day2FinalPanel"));
            Do("click Continue");
            Assert.Equal("День 3", Text("DayNumber"));

            // Day 3 ends on FinalWinPanel; by then you-win has played once for each won day, three
            // in all, and the menu's music has played a second time.
            PlayDay("wait 4.1", "click Next", "click Pylesos", "click Slot2", "click Kot", "click Slot3", "click Tapok", "click Slot1");
            Assert.True(Shows("FinalWinPanel"));
            Assert.Equal(3, Played("[sfx] №07 you-win"));
            Assert.Equal(2, Played("[music] №17 polet-valkirij"));
        }

        [Fact]
        public void PauseStopsScaledTimeAndResumeGoesOn()
        {
            Do("click Play", "wait 4.1", "click Skip", "wait 2.5");
            var ant = Live<EnemyController>().Single();
            Vector3 position = ant.transform.position;

            // At 2.5 s after Skip exactly one enemy is alive; five paused seconds must neither
            // move it nor spawn the next one, and one unpaused second must do both.
            Do("click Pause", "wait 5");
            Assert.True(PauseController.IsPaused);
            Assert.Equal(position, ant.transform.position);
            Assert.Single(Live<EnemyController>());

            Do("click Pause", "wait 1");
            Assert.NotEqual(position, ant.transform.position);
            Assert.Equal(2, Live<EnemyController>().Length);
        }

        [Fact]
        public void EveryButtonHiddenOrNotPlaysTheClick()
        {
            Do("click Play", "wait 4.1");
            // Include also finds hidden buttons, and invoking onClick directly bypasses
            // Button.OnPointerClick's visibility check, so every button's own listeners must play
            // the click sound.
            Button[] buttons = Object.FindObjectsByType<Button>(FindObjectsInactive.Include, FindObjectsSortMode.None);
            Assert.Contains(buttons, b => !b.gameObject.activeInHierarchy);
            foreach (Button button in buttons)
            {
                int clicks = Played(Click);
                button.onClick.Invoke();
                Assert.Equal(clicks + 1, Played(Click));
            }
            // Invoking every listener may leave the game paused; IsPaused is static, read through
            // its type rather than through the scene, so the pause is undone here.
            if (PauseController.IsPaused) Do("click Pause");
        }

        [Fact]
        public void PhoneFieldFormatsDigitsAndRefusesTheRest()
        {
            // Only digits are kept: from 12a3 the a is refused and the three digits become "(123)
            // " with its trailing space; ten digits fill "(123) 456-7890", and an eleventh is
            // refused.
            Do("type 12a3");
            Assert.Equal("(123) ", Scene.Phone.text);
            Do("type 4567890");
            Assert.Equal("(123) 456-7890", Scene.Phone.text);
            Do("type 5");
            Assert.Equal("(123) 456-7890", Scene.Phone.text);
        }
    }
}
