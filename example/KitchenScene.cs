// The game's scene, built in code since scenes are not written: the real classes of src/, wired through
// their serialized fields and button clicks as the Unity scene wires them. Art and clips are named
// blank placeholders. The example and the tests both load it from here.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using KitchenTD.Audio;
using KitchenTD.Core;
using KitchenTD.Core.Events;
using KitchenTD.CrumbPile;
using KitchenTD.Enemies;
using KitchenTD.Path;
using KitchenTD.Towers;
using KitchenTD.UI;
using KitchenTD.Waves;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace KitchenTD.Example
{
    /// <summary>
    /// Load builds the scene, Execute applies one typed command, and Describe reports what is
    /// visible as text; the public fields expose the objects a caller inspects after loading.
    /// </summary>
    public class KitchenScene
    {
        /// <summary>
        /// Every enemy prefab gets this layer and every tower the mask 1 &lt;&lt; 6 = 64; the
        /// Physics2D overlap keeps a collider only when mask &amp; (1 &lt;&lt; its layer) is
        /// non-zero, so both sides must come from this one constant.
        /// </summary>
        private const int EnemyLayer = 6;

        public EconomyManager Economy;
        public CrumbPileController CrumbPile;
        public SpriteRenderer GhostRenderer;
        public TowerConfig Kot;
        public TowerConfig Pylesos;
        public EnemyConfig Ant;
        public EnemyConfig Cockroach;
        public EnemyConfig Rat;
        public TowerSlot[] Slots;
        public TMP_Text Phone;

        private MenuPanel _menu;
        private CanvasGroup _dayIntro;
        private GameObject[] _panels;
        private Button[] _towerButtons;
        private TMP_PhoneNumberValidator _phoneValidator;
        private int _phoneCaret;

        public static KitchenScene Load()
        {
            var scene = new KitchenScene();
            // _menu is assigned inside Build, so Build must have run within LoadScene before
            // _menu.Open below.
            Host.LoadScene(scene.Build);
            // The mouse command writes Mouse.current.position, so a device has to exist before the
            // first command.
            Mouse.current = new Mouse();
            // The menu is the game's first screen.
            scene._menu.Open();
            return scene;
        }

        private void Build()
        {
            // Each channel is a single shared instance: every component handed the same one raises
            // or hears the same events, e.g. dayStarted reaches the sound manager, each tower
            // button and the day manager.
            var crumbLost = ScriptableObject.CreateInstance<IntEventChannelSO>();
            var dayStarted = ScriptableObject.CreateInstance<IntEventChannelSO>();
            var wavesStarted = ScriptableObject.CreateInstance<IntEventChannelSO>();
            var enemyKilled = ScriptableObject.CreateInstance<IntEventChannelSO>();
            var fundsChanged = ScriptableObject.CreateInstance<IntEventChannelSO>();
            var dayFailed = ScriptableObject.CreateInstance<VoidEventChannelSO>();
            var dayCompleted = ScriptableObject.CreateInstance<VoidEventChannelSO>();
            var enemyRemoved = ScriptableObject.CreateInstance<VoidEventChannelSO>();
            var towerPlaced = ScriptableObject.CreateInstance<VoidEventChannelSO>();
            var slotClicked = ScriptableObject.CreateInstance<TowerSlotEventChannelSO>();
            var towerSelected = ScriptableObject.CreateInstance<TowerConfigEventChannelSO>();

            // unlockDayIndex 0, 1 and 2 line up with the three days below, each of which lists the
            // same tower in its newTowersIntroduced; the asset name also becomes the tower
            // button's name through config.name.
            var tapok = Asset<TowerConfig>("Tapok", "displayName", "Тапок", "icon", Blank<Sprite>("tapok"), "price", 20, "damage", 5,
                "range", 2f, "attackCooldown", 1f, "unlockDayIndex", 0, "attackSound", Blank<AudioClip>("tapok-hit"), "appearSound", Blank<AudioClip>("tapok-appears"));
            Kot = Asset<TowerConfig>("Kot", "displayName", "Кот", "icon", Blank<Sprite>("kot"), "price", 30, "damage", 8,
                "range", 2.5f, "attackCooldown", 0.5f, "unlockDayIndex", 1, "attackSound", Blank<AudioClip>("kot-meow"), "appearSound", Blank<AudioClip>("kot-appears"));
            Pylesos = Asset<TowerConfig>("Pylesos", "displayName", "Пылесос", "icon", Blank<Sprite>("pylesos"), "price", 40, "damage", 4,
                "range", 2f, "attackCooldown", 1f, "unlockDayIndex", 2, "attackSound", Blank<AudioClip>("pylesos-hum"), "appearSound", Blank<AudioClip>("pylesos-appears"));
            Ant = Asset<EnemyConfig>("Ant", "displayName", "Муравей", "icon", Blank<Sprite>("ant"), "maxHealth", 10, "speed", 1.5f, "reward", 5, "crumbsCarried", 1);
            Cockroach = Asset<EnemyConfig>("Cockroach", "displayName", "Таракан", "icon", Blank<Sprite>("cockroach"), "maxHealth", 25, "speed", 1.2f, "reward", 10, "crumbsCarried", 2);
            Rat = Asset<EnemyConfig>("Rat", "displayName", "Крыса", "icon", Blank<Sprite>("rat"), "maxHealth", 50, "speed", 0.8f, "reward", 20, "crumbsCarried", 3);
            // Day takes title, starting budget, intro dialogue, new enemies, new towers and then
            // its waves; in Wave the first number is delayBeforeWave, and Entry(Ant, 4, 1f) is
            // four ants one second apart.
            var days = new[]
            {
                Day("День 1", 50, new[] { Line("Бабушка", "Муравьи идут к крошкам!", Blank<Sprite>("grandma")), Line("Внук", "Где мой тапок?", null) },
                    new EnemyConfig[0], new[] { tapok }, Wave(2f, Entry(Ant, 4, 1f)), Wave(3f, Entry(Ant, 2, 1f), Entry(Cockroach, 2, 1.5f)), Wave(20f, Entry(Ant, 3, 1f))),
                Day("День 2", 70, new DialogueLine[0], new[] { Cockroach }, new[] { Kot },
                    Wave(2f, Entry(Cockroach, 3, 1.5f)), Wave(2f, Entry(Ant, 4, 0.5f))),
                Day("День 3", 90, new[] { Line("Бабушка", "Крыса! Включай пылесос!", Blank<Sprite>("grandma")) }, new[] { Rat }, new[] { Pylesos },
                    Wave(2f, Entry(Ant, 3, 0.5f), Entry(Rat, 1, 1f)), Wave(2f, Entry(Cockroach, 2, 1f))),
            };

            var sound = Make("SoundManager");
            Add<SoundManager>(sound, "sfxSource", sound.AddComponent<AudioSource>(), "musicSource", sound.AddComponent<AudioSource>(),
                "click", Blank<AudioClip>("№01 click"), "enemyAppears", Blank<AudioClip>("№04 enemy-appears"),
                "enemyGetsCrumb", Blank<AudioClip>("№08 enemy-gets-crumb"), "enemyDisappearsWithCrumb", Blank<AudioClip>("№09 enemy-disappears-with-crumb"),
                "youLose", Blank<AudioClip>("№06 you-lose"), "youWin", Blank<AudioClip>("№07 you-win"),
                "grieg1", Blank<AudioClip>("№10 grieg-1"), "grieg2", Blank<AudioClip>("№11 grieg-2"), "grieg3", Blank<AudioClip>("№12 grieg-3"),
                "grieg4", Blank<AudioClip>("№13 grieg-4"), "grieg5", Blank<AudioClip>("№14 grieg-5"), "poletValkirij", Blank<AudioClip>("№17 polet-valkirij"),
                "dayFailedChannel", dayFailed, "dayCompletedChannel", dayCompleted, "dayStartedChannel", dayStarted, "wavesStartedChannel", wavesStarted);

            // Added with no fields because its references, the spawner, placement system and
            // panels, do not exist yet; the Wire call at the end of Build fills them.
            var dayManager = Make("DayManager").AddComponent<DayManager>();
            Economy = Add<EconomyManager>(Make("Economy"), "enemyKilledChannel", enemyKilled, "fundsChangedChannel", fundsChanged);
            // The pile sits at (6, -2), the last point of PathToCrumbs and the first of
            // PathToExit, so an enemy turns for the exit on the spot where it took its crumbs.
            CrumbPile = Make("CrumbPile", null, 6f, -2f).AddComponent<CrumbPileController>();
            var pause = Make("PauseController").AddComponent<PauseController>();
            // enemyPrefabs lists only the cockroach config with its own prefab; PathToCrumbs runs
            // (-8, 2), (0, 2), (0, -2), (6, -2) and PathToExit (6, -2), (6, 3), (9, 3).
            var spawner = Add<WaveSpawner>(Make("WaveSpawner"), "defaultEnemyPrefab", EnemyPrefab("Enemy", "enemy"),
                "enemyPrefabs", new[] { new WaveSpawner.EnemyPrefabEntry { config = Cockroach, prefab = EnemyPrefab("CockroachEnemy", "cockroach") } },
                "pathToCrumbs", Path("PathToCrumbs", -8f, 2f, 0f, 2f, 0f, -2f, 6f, -2f), "pathToExit", Path("PathToExit", 6f, -2f, 6f, 3f, 9f, 3f),
                "crumbPile", CrumbPile, "dayManager", dayManager,
                "enemyKilledChannel", enemyKilled, "crumbLostChannel", crumbLost, "enemyRemovedChannel", enemyRemoved);
            var placement = Add<TowerPlacementSystem>(Make("TowerPlacement"), "economyManager", Economy, "towerPrefabs", new[]
                {
                    new TowerPlacementSystem.TowerPrefabEntry { config = tapok, prefab = TowerPrefab<TapokTower>("TapokTower", tapok, false) },
                    new TowerPlacementSystem.TowerPrefabEntry { config = Kot, prefab = TowerPrefab<KotTower>("KotTower", Kot, true) },
                    new TowerPlacementSystem.TowerPrefabEntry { config = Pylesos, prefab = TowerPrefab<PylesosTower>("PylesosTower", Pylesos, false) },
                },
                "slotClickedChannel", slotClicked, "towerSelectedChannel", towerSelected, "towerPlacedChannel", towerPlaced);
            // Flat x, y pairs: four slots, Slot1 to Slot4, at (-4, 3), (1, 0), (3, -1) and (4, 1).
            float[] slotPositions = { -4f, 3f, 1f, 0f, 3f, -1f, 4f, 1f };
            Slots = Enumerable.Range(0, slotPositions.Length / 2).Select(i =>
            {
                GameObject slot = Make("Slot" + (i + 1), null, slotPositions[2 * i], slotPositions[2 * i + 1]);
                slot.AddComponent<Collider2D>();
                return Add<TowerSlot>(slot, "slotClickedChannel", slotClicked, "indicatorRenderer", slot.AddComponent<SpriteRenderer>());
            }).ToArray();
            GameObject cameraObject = Make("Camera");
            // With the camera at (0, 0, -10), ScreenToWorldPoint puts pixel (960, 540) at world
            // (0, 0) at 108 pixels a unit; e.g. mouse 1392 648 gives x = 432 / 108 = 4 and y = 108
            // / 108 = 1, the spot of Slot4.
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            GameObject ghost = Make("Ghost");
            GhostRenderer = ghost.AddComponent<SpriteRenderer>();
            Add<TowerGhostPreview>(ghost, "ghostRenderer", GhostRenderer, "worldCamera", cameraObject.AddComponent<Camera>(),
                "towerSelectedChannel", towerSelected, "towerPlacedChannel", towerPlaced);

            Transform canvas = Make("Canvas").transform;
            GameObject funds = Make("Funds", canvas);
            Add<CurrencyDisplay>(funds, "fundsText", funds.AddComponent<TMP_Text>(), "fundsChangedChannel", fundsChanged);
            GameObject intro = Make("DayIntro", canvas);
            _dayIntro = intro.AddComponent<CanvasGroup>();
            var introPanel = Add<DayIntroPanel>(intro, "dayNumberText", Text("DayNumber", intro.transform, ""));
            GameObject dialogue = Make("Dialogue", canvas);
            GameObject dialoguePanel = Make("DialoguePanel", dialogue.transform);
            // Next and Skip get no listener here; both buttons are handed to the
            // DialogueController.
            var dialogueController = Add<DialogueController>(dialogue, "panelRoot", dialoguePanel,
                "speakerNameText", Text("Speaker", dialoguePanel.transform, ""), "portraitImage", Make("Portrait", dialoguePanel.transform).AddComponent<Image>(),
                "dialogueText", Text("Line", dialoguePanel.transform, ""),
                "nextButton", MakeButton("Next", dialoguePanel.transform, null), "skipButton", MakeButton("Skip", dialoguePanel.transform, null));
            // Each lambda captures its own config, so each button raises towerSelected with its
            // own tower; the button is named after the asset, so click Kot presses the Kot button.
            _towerButtons = new[] { tapok, Kot, Pylesos }.Select(config =>
            {
                Button button = MakeButton(config.name, canvas, () => towerSelected.Raise(config));
                // Locked in the Inspector; the first day event decides.
                button.interactable = false;
                Add<TowerUnlockButton>(button.gameObject, "config", config, "dayStartedChannel", dayStarted);
                return button;
            }).ToArray();

            GameObject losePanel = Panel("LosePanel", canvas, "Крошки унесли!");
            // The toggle shows losePanel when dayFailed is raised; it sits on its own object under
            // the canvas, not on the hidden panel.
            var loseToggle = Add<ChannelPanelToggle>(Make("LoseToggle", canvas), "panelRoot", losePanel, "showChannel", dayFailed);
            // Retry hides the lose panel first, then restarts the same day.
            MakeButton("Retry", losePanel.transform, () =>
            {
                loseToggle.Hide();
                dayManager.RestartCurrentDay();
            });
            GameObject winPanel = Panel("WinPanel", canvas, "День пройден! Завтра:");
            // The row template has no parent and is hidden, so it never shows in the canvas;
            // NewContentPreviewPanel clones it under NewContent, clearing old rows on each
            // Populate.
            GameObject item = Make("PreviewItem");
            var itemPrefab = Add<NewContentPreviewItem>(item, "iconImage", Make("Icon", item.transform).AddComponent<Image>(), "nameText", Text("Name", item.transform, ""));
            item.SetActive(false);
            var preview = Add<NewContentPreviewPanel>(winPanel, "itemContainer", Make("NewContent", winPanel.transform).transform, "itemPrefab", itemPrefab);
            var winToggle = Add<ChannelPanelToggle>(Make("WinToggle", canvas), "panelRoot", winPanel, "showChannel", dayCompleted);
            GameObject dayTwoFinal = Panel("Day2FinalPanel", canvas, "Кот остаётся на кухне.");
            // Only day 2 has an entry: after a win the NextDay button hides the win panel and lets
            // the router choose between this panel and advancing, and the Continue button on it
            // hides it and advances.
            var router = Add<DayFinalPanelRouter>(Make("DayFinalPanelRouter"), "dayManager", dayManager,
                "entries", new[] { new DayFinalPanelRouter.Entry { day = days[1], panel = dayTwoFinal } });
            MakeButton("NextDay", winPanel.transform, () =>
            {
                winToggle.Hide();
                router.ShowFinalPanelOrAdvance();
            });
            MakeButton("Continue", dayTwoFinal.transform, () =>
            {
                dayTwoFinal.SetActive(false);
                dayManager.AdvanceToNextDay();
            });
            // Passed to DayManager as finalWinPanel; like the menu it carries a MenuMusicTrigger.
            GameObject finalWin = Panel("FinalWinPanel", canvas, "Кухня спасена!");
            finalWin.AddComponent<MenuMusicTrigger>();

            GameObject menu = Make("Menu", canvas);
            _menu = Add<MenuPanel>(menu, "quitButton", MakeButton("Quit", menu.transform, null), "playButton", MakeButton("Play", menu.transform, null),
                "restartButton", MakeButton("Restart", menu.transform, null), "dayManager", dayManager);
            menu.AddComponent<MenuMusicTrigger>();
            // MenuButton reopens the same menu Load opens; Pause toggles the state that Describe
            // reports as paused.
            MakeButton("MenuButton", canvas, _menu.Open);
            MakeButton("Pause", canvas, pause.TogglePause);
            // The phone text starts empty and changes only through type commands filtered by
            // _phoneValidator, with _phoneCaret kept across commands.
            Phone = Text("Phone", canvas, "");
            _phoneValidator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
            // The panels Describe lists when active in the hierarchy, in this order.
            _panels = new[] { menu, intro, dialoguePanel, losePanel, winPanel, dayTwoFinal, finalWin };

            // Runs last because every value here refers to an object created above.
            Wire(dayManager, "days", days, "waveSpawner", spawner, "crumbPile", CrumbPile, "economyManager", Economy,
                "towerPlacementSystem", placement,
                "dialogueController", dialogueController, "newContentPanel", preview, "dayIntroPanel", introPanel, "finalWinPanel", finalWin,
                "crumbLostChannel", crumbLost, "dayFailedChannel", dayFailed, "dayCompletedChannel", dayCompleted,
                "dayStartedChannel", dayStarted, "wavesStartedChannel", wavesStarted);
        }

        /// <summary>
        /// One typed command: the player's click, hover, mouse move or typing, or a wait; a frame passes after each.
        /// </summary>
        public void Execute(string line)
        {
            // A split limit of 2 keeps the rest whole: "mouse 1392 648" gives the command mouse
            // and the argument "1392 648"; a bare word gets an empty argument.
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click":
                    // Exact name match over active objects only, so buttons on hidden panels
                    // cannot be clicked; a target without an IPointerClickHandler is passed over
                    // silently.
                    Transform target = Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                        .FirstOrDefault(t => t.name == argument);
                    if (target == null)
                        Console.WriteLine($"nothing called {argument} to click");
                    else
                        target.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
                    break;
                case "hover":
                case "leave":
                    TowerRangeIndicator[] towers = Object.FindObjectsByType<TowerRangeIndicator>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
                    // N counts from 1 over the active range indicators in FindObjectsByType order
                    // with no sorting; int.Parse throws on text that is not a whole number.
                    int index = int.Parse(argument) - 1;
                    if (index < 0 || index >= towers.Length)
                        Console.WriteLine($"no tower {argument}");
                    else if (words[0] == "hover")
                        towers[index].OnPointerEnter(new PointerEventData());
                    else
                        towers[index].OnPointerExit(new PointerEventData());
                    break;
                case "mouse":
                    string[] xy = argument.Split(' ');
                    // Needs both coordinates, read with the invariant culture, e.g. "1392 648".
                    Mouse.current.position.value = new Vector2(Number(xy[0]), Number(xy[1]));
                    break;
                case "type":
                    foreach (char c in argument)
                    {
                        // As an input field calls its validator: the text changes only when the character is taken.
                        string text = Phone.text;
                        if (_phoneValidator.Validate(ref text, ref _phoneCaret, c) != 0) Phone.text = text;
                    }
                    break;
                case "wait":
                    // Returns before the closing Host.Frame, as the usage message below does too;
                    // the four commands above break out of the switch and end with one frame.
                    Host.Run(Number(argument));
                    return;
                default:
                    Console.WriteLine("commands: click NAME, hover N, leave N, mouse X Y, type TEXT, wait S");
                    return;
            }
            Host.Frame();
        }

        /// <summary>
        /// What the player sees now.
        /// </summary>
        public string Describe()
        {
            var s = new StringBuilder();
            // Only the day intro adds its CanvasGroup alpha, e.g. "DayIntro (alpha 0.50)"; the
            // pause flag is appended to the same line.
            s.AppendLine("panels: " + string.Join(", ", _panels.Where(p => p.activeInHierarchy).Select(p => p == _dayIntro.gameObject ? $"{p.name} (alpha {_dayIntro.alpha:0.00})" : p.name))
                + (PauseController.IsPaused ? " | paused" : ""));
            // Only active texts with non-empty content are listed, so blank labels such as an
            // unused speaker name stay out.
            s.AppendLine("texts: " + string.Join(" | ", Object.FindObjectsByType<TMP_Text>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                .Where(t => !string.IsNullOrEmpty(t.text)).Select(t => $"{t.name}: {t.text}")));
            s.AppendLine("tower buttons: " + string.Join(", ", _towerButtons.Select(b => b.interactable ? b.name : b.name + " (locked)")));
            // The ghost line appears only while its renderer is enabled.
            if (GhostRenderer.enabled)
                s.AppendLine($"ghost: {GhostRenderer.sprite.name} at {Point(GhostRenderer.transform.position)}, alpha {GhostRenderer.color.a:0.0}");
            // FindObjectsInactive.Exclude keeps the hidden prefabs, which also carry EnemyHealth
            // and TowerBase, out of these lists.
            foreach (EnemyHealth enemy in Object.FindObjectsByType<EnemyHealth>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
                s.AppendLine($"enemy {enemy.name}: health {enemy.CurrentHealth} at {Point(enemy.transform.position)}");
            foreach (TowerBase tower in Object.FindObjectsByType<TowerBase>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
                s.AppendLine($"tower {tower.name} on {Slots.First(slot => Vector3.Distance(slot.Position, tower.transform.position) < 0.01f).name}, range circle alpha {tower.GetComponent<LineRenderer>().startColor.a:0.00}");
            s.Append($"crumbs left: {CrumbPile.CrumbsLeft}");
            return s.ToString();
        }

        /// <summary>
        /// One decimal with a dot in any locale, e.g. (4, 1, 0) gives "(4.0, 1.0)".
        /// </summary>
        private static string Point(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", p.x, p.y);

        /// <summary>
        /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        private static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
        {
            var go = new GameObject(name);
            // The parent is set before localPosition, so x and y are relative to the parent, or
            // world coordinates when the parent is null.
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        private static T Add<T>(GameObject go, params object[] fields) where T : Component => Wire(go.AddComponent<T>(), fields);

        private static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            // The name is set before wiring; for tower configs it later names their buttons.
            asset.name = name;
            return Wire(asset, fields);
        }

        // What the Inspector does: name, value, name, value...
        private static T Wire<T>(T target, params object[] fields)
        {
            // Fields come as name, value pairs: an odd count makes fields[i + 1] out of range, and
            // a name that is not a string throws InvalidCastException.
            for (int i = 0; i < fields.Length; i += 2) Host.Set(target, (string)fields[i], fields[i + 1]);
            return target;
        }

        /// <summary>
        /// An empty asset carrying only a name, enough for sprites and clips that are looked up or
        /// printed by name.
        /// </summary>
        private static T Blank<T>(string name) where T : Object, new() => new T { name = name };

        private static TMP_Text Text(string name, Transform parent, string text)
        {
            var label = Make(name, parent).AddComponent<TMP_Text>();
            label.text = text;
            return label;
        }

        private static Button MakeButton(string name, Transform parent, Action onClick)
        {
            var button = Make(name, parent).AddComponent<Button>();
            // With a null onClick the button gets no listener here and is handed to a component
            // instead.
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        // A hidden panel with its title.
        private static GameObject Panel(string name, Transform parent, string title)
        {
            GameObject panel = Make(name, parent);
            // The title label is a child named after the panel plus "Title", so it shows only
            // while the panel is active.
            Text(name + "Title", panel.transform, title);
            panel.SetActive(false);
            return panel;
        }

        private static PathDefinition Path(string name, params float[] xy)
        {
            GameObject path = Make(name);
            // Pairs of x, y become child waypoints named name + "Point" + i; an odd trailing
            // number is dropped by the integer division.
            Transform[] waypoints = Enumerable.Range(0, xy.Length / 2)
                .Select(i => Make(name + "Point" + i, path.transform, xy[2 * i], xy[2 * i + 1]).transform).ToArray();
            return Add<PathDefinition>(path, "waypoints", waypoints);
        }

        // Prefabs are kept as hidden objects: Instantiate copies them active.
        private static EnemyController EnemyPrefab(string name, string sprite)
        {
            GameObject enemy = Make(name);
            enemy.layer = EnemyLayer;
            enemy.AddComponent<SpriteRenderer>().sprite = Blank<Sprite>(sprite);
            enemy.AddComponent<Collider2D>();
            enemy.AddComponent<EnemyHealth>();
            enemy.AddComponent<EnemySlowEffect>();
            var controller = enemy.AddComponent<EnemyController>();
            enemy.SetActive(false);
            return controller;
        }

        private static TowerBase TowerPrefab<T>(string name, TowerConfig config, bool animated) where T : TowerBase
        {
            GameObject tower = Make(name);
            // This one LineRenderer is shared: TowerRangeIndicator gets it as its circle, and
            // Describe reads its startColor alpha.
            var circle = tower.AddComponent<LineRenderer>();
            var prefab = Add<T>(tower, "config", config, "enemyLayer", (LayerMask)(1 << EnemyLayer),
                "animator", animated ? tower.AddComponent<Animator>() : null);
            Add<TowerRangeIndicator>(tower, "circleRenderer", circle);
            tower.SetActive(false);
            return prefab;
        }

        /// <summary>
        /// The day's title is also its asset name.
        /// </summary>
        private static DayConfig Day(string title, int budget, DialogueLine[] dialogue, EnemyConfig[] newEnemies, TowerConfig[] newTowers, params WaveConfig[] waves) =>
            Asset<DayConfig>(title, "dayTitle", title, "startingBudget", budget, "introDialogue", dialogue,
                "newEnemiesIntroduced", newEnemies, "newTowersIntroduced", newTowers, "waves", waves);

        private static WaveConfig Wave(float delay, params WaveEntry[] entries) =>
            Asset<WaveConfig>("Wave", "delayBeforeWave", delay, "entries", entries);

        /// <summary>
        /// Entries and dialogue lines are plain serializable objects, not assets, so they are built
        /// with new instead of Asset.
        /// </summary>
        private static WaveEntry Entry(EnemyConfig enemy, int count, float interval) =>
            new WaveEntry { enemyConfig = enemy, count = count, spawnInterval = interval };

        private static DialogueLine Line(string speaker, string text, Sprite portrait) =>
            new DialogueLine { speakerName = speaker, text = text, portrait = portrait };
    }
}
