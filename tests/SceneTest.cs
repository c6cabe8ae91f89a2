/*
 * A base for scene tests that sends console output to a buffer and loads a fresh scene for each
 * test instance. Helpers run player commands, step frames until a condition holds, count logged
 * sound lines, and find objects by type, name or distance. PlayDay and the day helpers build on
 * these to reach later game days.
 */
using System;
using System.IO;
using System.Linq;
using KitchenTD.Example;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KitchenTD.Tests
{
    /// <summary>
    /// Loads the example's scene for each test and keeps what the audio stand-in writes.
    /// </summary>
    public abstract class SceneTest
    {
        protected const string Click = "[sfx] №01 click";

        protected readonly KitchenScene Scene;
        private readonly StringWriter _output = new StringWriter();

        protected SceneTest()
        {
            // Output is redirected before Load, so sound lines written while the scene loads are
            // counted too.
            Console.SetOut(_output);
            Scene = KitchenScene.Load();
        }

        protected void Do(params string[] commands)
        {
            foreach (string command in commands) Scene.Execute(command);
        }

        protected void RunUntil(Func<bool> condition, float maxSeconds = 60f)
        {
            // The condition is checked before each frame. Time is simulated, so with a Host.Step
            // of 0.02 a limit of 2 seconds allows about 100 frames before the assert fails.
            for (float t = 0f; !condition(); t += Host.Step)
            {
                Assert.True(t < maxSeconds, "timed out");
                Host.Frame();
            }
        }

        /// <summary>
        /// Whole lines must match after trimming trailing whitespace, which also removes a carriage
        /// return, and the count covers all output since construction.
        /// </summary>
        protected int Played(string line) => _output.ToString().Split('\n').Count(l => l.TrimEnd() == line);

        protected static T[] Live<T>() where T : Object =>
            Object.FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);

        protected static T Named<T>(string name) where T : Component =>
            Object.FindObjectsByType<T>(FindObjectsInactive.Include, FindObjectsSortMode.None).Single(c => c.name == name);

        /// <summary>
        /// Only active objects count, so a disabled panel is reported as not shown.
        /// </summary>
        protected static bool Shows(string name) => Live<Transform>().Any(t => t.name == name);

        protected static string Text(string name) => Named<TMP_Text>(name).text;

        protected static T[] InRange<T>(Vector3 centre, float radius) where T : Component =>
            Live<T>().Where(c => Vector3.Distance(c.transform.position, centre) <= radius).ToArray();

        protected void PlayDay(params string[] commands)
        {
            Do(commands);
            RunUntil(() => Shows("WinPanel"));
        }

        protected void WinDayOne() =>
            PlayDay("click Play", "wait 4.1", "click Skip", "click Tapok", "click Slot1", "click Tapok", "click Slot2");

        protected void WinDayTwo() =>
            PlayDay("wait 4.1", "click Kot", "click Slot3", "click Tapok", "click Slot2", "click Tapok", "click Slot1");
    }
}
