using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Test helper: the play screen as scene "MainNew" and the PlayGroundScreen prefab hold it. The scene's
// objects (view manager, particles, curves, sprites, tweens) are made live; the screen, the letter button
// and the item/dialog prefabs are inactive objects handed to PrefabMgr, so the game's own code instantiates
// them (GameViewMgr.GotoScreenByName / PopupDialogByDef, GameController.AddNewCharacterButton). A prefab is
// kept active under an inactive holder, so it takes no part in the frames and its copies come out active.
// Engine-typed inspector fields (Transform, Image, Text, Button, CanvasGroup, GameObject ...) are filled with
// blank children named after the field; the game-typed ones are wired as the prefab wires them.
public static class PlayFixture
{
    public sealed class Play
    {
        public GameObject Screen;
        public PlayGround PlayGround;
        public GameController Controller;
        public GameUI UI;
        public HintController Hint;
        public TeachController Teach;
        public AutoSlideTip AutoSlide;
        public AnswerArea Answers;
        public CoinManager Coins;
    }

    // Builds the scene and opens the play screen; GameApp.Mode and LevelDataMgr.CurrentLevelID say which
    // level loads. Call after GameWorld.Start(); step frames (GameWorld.Run) to let the level start.
    public static Play Open()
    {
        BuildScene();
        RegisterPrefab("Items/CharButtonFly", CharButtonFlyPrefab());
        RegisterPrefab("Items/NormalCoinItem", CoinItemPrefab("NormalCoinItem", typeof(NormalCoinItem)));
        RegisterPrefab("Items/PuzzleStarItem", CoinItemPrefab("PuzzleStarItem", typeof(PuzzleStarItem)));
        RegisterPrefab("Items/AnswerWordItem", AnswerWordItemPrefab());
        RegisterPrefab("Screens/" + GameViewMgr.PlayGroundView, ScreenPrefab());
        GameViewMgr.Instance.GotoScreenByName(GameViewMgr.PlayGroundView);
        var screen = GameViewMgr.Instance.CurrentScreen.gameObject;
        return new Play
        {
            Screen = screen,
            PlayGround = screen.GetComponent<PlayGround>(),
            Controller = screen.GetComponentInChildren<GameController>(),
            UI = screen.GetComponentInChildren<GameUI>(),
            Hint = screen.GetComponentInChildren<HintController>(),
            Teach = screen.GetComponentInChildren<TeachController>(),
            AutoSlide = screen.GetComponentInChildren<AutoSlideTip>(),
            Answers = screen.GetComponentInChildren<AnswerArea>(),
            Coins = screen.GetComponentInChildren<CoinManager>(),
        };
    }

    // The scene "MainNew" objects the play screen reads. The view manager is held (its Start would load
    // the launch screen prefab).
    public static void BuildScene()
    {
        var viewMgr = new GameObject("GameViewMgr").AddComponent<GameViewMgr>();
        if (GameViewMgr.Instance != viewMgr) throw new InvalidOperationException("a view manager is already live");
        viewMgr.enabled = false;
        viewMgr.m_screenParent = new GameObject("Screens").transform;
        viewMgr.m_dialogParent = new GameObject("Dialogs").transform;

        var particles = Wire(new GameObject("ParticlesMngr").AddComponent<ParticlesMngr>());
        ParticlesMngr.instance = particles; // its Start sets it on the first frame
        var curves = new GameObject("CurveManager").AddComponent<CurveManager>();
        curves.coinFly = new CurveFlyConfig();
        var sprites = new GameObject("GameSprites").AddComponent<GameSprites>();
        sprites.colorThemeArray = new ColorThemeSprite[8];
        sprites.wordFirstLetterBgArray = new FirstLetterSprite[10];
        for (int i = 0; i < sprites.colorThemeArray.Length; i++) sprites.colorThemeArray[i] = new ColorThemeSprite();
        for (int i = 0; i < sprites.wordFirstLetterBgArray.Length; i++) sprites.wordFirstLetterBgArray[i] = new FirstLetterSprite();
        // The art the scene and Resources hold, as blanks: the preloaded particles (indexed by
        // ParticlesMngr.Start, on the first frame) and a pack thumbnail for SpriteMgr's atlas pool.
        EngineHost.Step();
        foreach (ParticleType type in Enum.GetValues(typeof(ParticleType)))
        {
            var particle = new GameObject(type.ToString());
            particle.transform.SetParent(Holder, false);
            particles.indexedParticles[type] = particle;
        }
        EngineHost.RegisterAsset("Sprites/PackThumb/game_bg_thumb_set_1", new Sprite { name = "blank.png" });
        var tween = MonoSingleton<GameTween>.Instance;
        tween.test_char_init_audio_interval = 3;
        tween.character_button_init_frame_interval = 1;
    }

    // Hands an object kept under the inactive holder to Resources as the prefab "Prefabs/<path>".
    public static void RegisterPrefab(string path, GameObject prefab)
    {
        prefab.transform.SetParent(Holder, false);
        EngineHost.RegisterAsset(PrefabMgr.FolderPrefabs + path, prefab);
    }

    // A dialog prefab: the dialog's script with its engine-typed fields filled; returns the script.
    public static T RegisterDialog<T>(string name) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.transform.SetParent(Holder, false);
        var rect = go.AddComponent<RectTransform>();
        var dialog = Wire(go.AddComponent<T>());
        var anim = go.AddComponent<DialogAnim>();
        anim.rect = rect;
        anim.useEnter = anim.useExit = true;
        anim.animType = DialogAnim.AnimType.ScaleOnly;
        RegisterPrefab("Dialogs/" + name, go);
        return dialog;
    }

    // Fills the null engine-typed inspector fields (public or [SerializeField]) with blank children named
    // after the field, and null lists with empty ones.
    public static T Wire<T>(T c) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly) continue;
                var ft = f.FieldType;
                object v = f.GetValue(c);
                if (v is UnityEngine.Object o ? o != null : v != null) continue;
                if (ft == typeof(GameObject)) f.SetValue(c, Child(c.transform, f.Name));
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.Assembly == typeof(GameObject).Assembly)
                    f.SetValue(c, Child(c.transform, f.Name).AddComponent(ft));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
            }
        return c;
    }

    // A button as the prefabs hold one: Button + ButtonMsgMark (which routes a click to the view's
    // On_<name>_Click), set into the owner's field.
    public static Button AddButton(Component owner, string field, string name)
    {
        var go = Child(owner.transform, name, typeof(Button), typeof(ButtonMsgMark));
        var button = go.GetComponent<Button>();
        owner.GetType().GetField(field).SetValue(owner, button);
        return button;
    }

    // A tap on a button (or any object with a click listener).
    public static void Click(Component button)
    {
        EventTriggerListener.Get(button.gameObject).OnPointerClick(null);
        EngineHost.Step();
    }

    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    // The letters of the board by cell id, as the player sees them.
    public static CharButton Button(Play play, int cellId) => play.Controller.GetCharButtonByID(cellId);

    // The cells of a word still on the board, as the game's hint finds it (super hint first, else hint).
    public static List<int> WordPath()
    {
        var level = Singleton<LevelDataMgr>.Instance.CurLevelInfo;
        var hints = level.SuperHint();
        if (hints.Count == 0) hints = level.Hint();
        return hints[0].Select(c => c.id).ToList();
    }

    // The word the cells spell.
    public static string Spell(IEnumerable<int> cellIds) =>
        string.Concat(cellIds.Select(id => Singleton<LevelDataMgr>.Instance.GetCharValueByCellId(id)));

    // Traces cells as a finger does: down on the first letter, enter each next one with the button held,
    // release, then a frame for GameController.Update -> OnFinishSelect.
    public static void Trace(Play play, IList<int> cellIds)
    {
        Input.SetMouseButton(0, true);
        Button(play, cellIds[0]).triggerArea.OnPointerDown(null);
        for (int i = 1; i < cellIds.Count; i++) Button(play, cellIds[i]).triggerArea.OnPointerEnter(null);
        EngineHost.Step();
        Input.SetMouseButton(0, false);
        EngineHost.Step();
    }

    static GameObject s_holder;
    static Transform Holder
    {
        get
        {
            if (s_holder == null)
            {
                s_holder = new GameObject("Prefabs");
                s_holder.SetActive(false);
            }
            return s_holder.transform;
        }
    }

    static GameObject ScreenPrefab()
    {
        var root = new GameObject(GameViewMgr.PlayGroundView);
        root.transform.SetParent(Holder, false);
        root.AddComponent<RectTransform>();
        var playGround = root.AddComponent<PlayGround>();

        var gcGo = Child(root.transform, "GameController", typeof(CanvasGroup));
        var gc = gcGo.AddComponent<GameController>();
        var ui = Child(root.transform, "GameUI").AddComponent<GameUI>();
        var answers = Child(root.transform, "AnswerArea", typeof(CanvasGroup)).AddComponent<AnswerArea>();
        var hint = Child(root.transform, "HintController").AddComponent<HintController>();
        var teach = Child(root.transform, "TeachController").AddComponent<TeachController>();
        var autoSlide = Child(root.transform, "AutoSlideTip").AddComponent<AutoSlideTip>();
        var effect = Child(root.transform, "GameEffect").AddComponent<GameEffect>();
        var combo = Child(root.transform, "GameCombo").AddComponent<GameCombo>();
        Wire(Child(root.transform, "GameBg").AddComponent<GameBg>());
        var cellBg = Child(gcGo.transform, "CellBg").AddComponent<CellBgController4>();
        var coins = Wire(Child(root.transform, "CoinManager", typeof(Button)).AddComponent<CoinManager>());

        gc.basicGrid = Child(gcGo.transform, "Grid").AddComponent<Grid2D>();
        gc.charButtonPrefab = CharButtonPrefab();
        gc.teachController = teach;
        gc.hintController = hint;
        gc.autoSlideTip = autoSlide;
        gc.cellBgController = cellBg;
        answers.usedLayer = Child(answers.transform, "UsedLayer", typeof(VerticalLayoutGroup)).transform;
        gc.answerObj = answers.usedLayer.gameObject;
        Wire(gc);
        ui.gameController = gc;
        // The buttons, named as their click handlers (On_btn_Hint_Click ...) read them.
        foreach (var (field, name) in new[] { ("btnHint", "btn_Hint"), ("btnShuffle", "btn_Shuffle"), ("btnShowClue", "btn_Clue"),
            ("btnExtraCollection", "btn_ExtraCollection"), ("btnMiniCoin", "btn_MiniCoin"), ("btnSetting", "btn_Setting"), ("btnMore", "btn_More") })
        {
            var button = AddButton(ui, field, name);
            button.gameObject.AddComponent<CanvasGroup>();
            Wire(button.gameObject.AddComponent<ButtonWithCountAndCostItem>());
            Child(button.transform, "ImageIcon", typeof(Image));
        }
        Wire(ui);
        answers.rows = new Transform[answers.rows.Length];
        for (int i = 0; i < answers.rows.Length; i++)
        {
            var row = Child(answers.usedLayer, "Row" + i, typeof(HorizontalLayoutGroup), typeof(LayoutElement));
            row.GetComponent<LayoutElement>().preferredWidth = 900;
            answers.rows[i] = row.transform;
        }
        Wire(answers);
        hint.gameController = gc;
        Wire(hint);
        hint.btnWithCountAndCost = ui.btnHint.GetComponent<ButtonWithCountAndCostItem>();
        teach.gameController = gc;
        teach.handTransform = Child(teach.transform, "Hand", typeof(Image)).GetComponent<RectTransform>();
        Wire(teach);
        autoSlide.gameController = gc;
        autoSlide.hintController = hint;
        autoSlide.handTransform = Child(autoSlide.transform, "Hand", typeof(Image)).GetComponent<RectTransform>();
        Wire(autoSlide);
        effect.gameController = gc;
        Wire(effect);
        effect.effectCharButtonRemove = Blanks(effect.transform, "Remove", 10);
        effect.pressedEffect = Blanks(effect.transform, "Pressed", 10);
        effect.effectWeather = Blanks(effect.transform, "Weather", 4);
        combo.gameController = gc;
        Wire(combo);
        combo.encourageEffectArray = Blanks(combo.transform, "Encourage", 4);
        cellBg.gameController = gc;
        cellBg.polyMesh = Wire(Child(cellBg.transform, "PolyMesh", typeof(MeshFilter), typeof(LineRenderer)).AddComponent<DrawPolyMesh>());
        Wire(cellBg);
        return root;
    }

    static GameObject[] Blanks(Transform parent, string name, int n)
    {
        var a = new GameObject[n];
        for (int i = 0; i < n; i++) { a[i] = Child(parent, name + i); a[i].SetActive(false); }
        return a;
    }

    static GameObject CharButtonPrefab()
    {
        var go = new GameObject("CharButton");
        go.transform.SetParent(Holder, false);
        go.AddComponent<RectTransform>();
        var cb = go.AddComponent<CharButton>();
        cb.triggerArea = Child(go.transform, "TriggerArea", typeof(Image)).AddComponent<BasicEventTrigger>();
        Wire(cb);
        Child(cb.content.transform, "textChar", typeof(Text));
        typeof(CharButton).GetField("textChar", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(cb, cb.content.transform.Find("textChar").GetComponent<Text>());
        return go;
    }

    static GameObject CharButtonFlyPrefab()
    {
        var go = new GameObject("CharButtonFly");
        go.transform.SetParent(Holder, false);
        go.AddComponent<RectTransform>();
        Wire(go.AddComponent<CharButtonFly>());
        return go;
    }

    static GameObject CoinItemPrefab(string name, Type script)
    {
        var go = new GameObject(name);
        go.transform.SetParent(Holder, false);
        go.AddComponent<RectTransform>();
        Wire(go.AddComponent(script));
        return go;
    }

    static GameObject AnswerWordItemPrefab()
    {
        var go = new GameObject("AnswerWordItem");
        go.transform.SetParent(Holder, false);
        go.AddComponent<RectTransform>();
        var item = go.AddComponent<AnswerWordItem>();
        item.layoutEle = go.AddComponent<LayoutElement>();
        Wire(item);
        return go;
    }
}
