// The scene's part, which Unity's scene files hold: creates the game's objects with the project's
// real classes and sets their serialized fields. Art is blank placeholders.
using System;
using System.Linq;
using BlendModes;
using Kino;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou.Example
{
    /// <summary>
    /// Build fills every field here, and Program's GamePrinter reads PanelController, WebsiteField
    /// and both SuperText text and group pairs from it each frame; BuildBasics and BuildSequences
    /// return bare transforms instead and leave no GameScene.
    /// </summary>
    public class GameScene
    {
        /// <summary>
        /// Build writes this into WebsiteField, and GamePrinter takes the field's text at that
        /// point as its starting value, so only later edits are printed.
        /// </summary>
        public const string WebsiteAddress = "home.net";

        public AudioSource Music;
        public PanelController PanelController;
        public CanvasGroup WhiteScreen;
        public AnalogGlitch AnalogGlitch;
        public DigitalGlitch DigitalGlitch;
        public SlidingSceneController Prologue, Epilogue;
        public Slider PrologueSlider, EpilogueSlider;
        public Image EpilogueFace;
        public TMP_InputField WebsiteField;
        public SuperTextController SuperText, SuperTextPost;
        public TextMeshProUGUI SuperTextText, SuperTextPostText;
        public CanvasGroup SuperTextGroup, SuperTextPostGroup;
        public WhatIsHomeGame[] Minigames;
        public Transform LovePlayer, TogaHat, FamilyPerson;
        public GameObject MotherPicture, FatherPicture;
        public RecursiveBacktracking Maze;
        public Transform MazePlayer, MazeTarget;
        public GameObject Ghost;

        /// <summary>
        /// Clears the stand-in engine and builds the game's scene, the Prologue on.
        /// </summary>
        public static GameScene Build()
        {
            Engine.Reset();
            var scene = new GameScene();
            var root = new GameObject("Scene");
            // Everything below hangs off this root, and components added under an inactive object
            // don't wake until it is activated, so none of them runs before its fields are set.
            root.SetActive(false);

            GameObject camera = Make("Main Camera", root.transform);
            camera.AddComponent<Camera>();
            scene.AnalogGlitch = camera.AddComponent<AnalogGlitch>();
            scene.DigitalGlitch = camera.AddComponent<DigitalGlitch>();

            GameObject game = Make("GameController", root.transform);
            scene.Music = game.AddComponent<AudioSource>();
            // The first AudioSource becomes the music source and the second, added inline, the
            // sound source. Enum.GetNames lists names in order of value, so clip i lines up with
            // the value PlayMusic and PlaySound cast to the index i, as long as audioClips runs
            // from zero without gaps.
            game.AddComponent<GameController>().Set("m_MusicSource", scene.Music).Set("m_SoundSource", game.AddComponent<AudioSource>())
                .Set("m_AudioClips", Enum.GetNames(typeof(audioClips)).Select(n => new AudioClip { name = n }).ToArray());

            // ObjectPooler instantiates from this array by casting a PooledObjectsEnum value to an
            // index.
            Make("ObjectPooler", root.transform).AddComponent<ObjectPooler>().Set("m_Prefabs", MakePrefabs());

            GameObject whatIsHomeWorld = Make("WhatIsHome World", root.transform);
            GameObject bossWorld = Make("BossBattle World", root.transform);
            // GameplayObjects toggles these two world roots; the WhatIsHome panel shows the first
            // and BossBattle the second.
            Make("GameplayObjects", root.transform).AddComponent<GameplayObjects>()
                .Set("m_WhatIsHomeObjects", whatIsHomeWorld).Set("m_BossBattleObjects", bossWorld);

            GameObject canvas = Make("Panels", root.transform);
            // Panels are made as the canvas's children in the Panels enum's order, from Prologue
            // to Epilogue; the white screen and transition come after all seven.
            scene.Prologue = MakeWalk(scene, canvas.transform, true);
            GameObject homepage = Make("Homepage", canvas.transform);
            scene.WebsiteField = Make("Website Field", homepage.transform).AddComponent<TMP_InputField>();
            homepage.AddComponent<HomepageController>().Set("m_WebsiteField", scene.WebsiteField);
            scene.WebsiteField.text = WebsiteAddress;
            // Each entry pairs a line of text with the panel that follows it. The out parameters
            // keep the text and its group on the scene so GamePrinter can tell when each one
            // shows.
            scene.SuperText = MakeSuperText(canvas.transform, "SuperText", out scene.SuperTextText, out scene.SuperTextGroup,
                Entry("Somewhere, someone is waiting for you.", Panels.WhatIsHome), Entry("You were home all along.", Panels.Prologue));
            // The minigames are made before WhatIsHomeController so it can be handed the finished
            // array; their objects live under the WhatIsHome world, not the canvas.
            scene.Minigames = MakeMinigames(scene, whatIsHomeWorld.transform);
            Make("WhatIsHome", canvas.transform).AddComponent<WhatIsHomeController>().Set("m_Minigames", scene.Minigames);
            scene.SuperTextPost = MakeSuperText(canvas.transform, "SuperText_Post", out scene.SuperTextPostText, out scene.SuperTextPostGroup,
                Entry("Something is not right.", Panels.BossBattle));
            MakeBossBattle(scene, canvas.transform, bossWorld.transform);
            scene.Epilogue = MakeWalk(scene, canvas.transform, false);

            GameObject whiteScreen = Make("White Screen", canvas.transform);
            scene.WhiteScreen = whiteScreen.AddComponent<CanvasGroup>();
            // Starts fully transparent; PanelController receives this group below.
            scene.WhiteScreen.alpha = 0f;
            GameObject transition = Make("Transition", canvas.transform);
            // The Transition object's own Image is the raycast blocker, and a child Image is the
            // glitch image.
            transition.AddComponent<TransitionController>().Set("m_raycastBlocker", transition.AddComponent<Image>())
                .Set("m_ImageComponent", Make("Glitch Image", transition.transform).AddComponent<Image>());

            // Set returns the component it was called on, so the chain ends with the
            // PanelController itself.
            scene.PanelController = canvas.AddComponent<PanelController>().Set("m_transitionEnabled", true).Set("m_WhiteScreen", scene.WhiteScreen)
                .Set("m_AnalogGlitch", scene.AnalogGlitch).Set("m_DigitalGlitch", scene.DigitalGlitch);
            scene.PanelController.ResetPanels();
            // Turned off after ResetPanels, so both worlds start inactive whatever ResetPanels did
            // with them.
            whatIsHomeWorld.SetActive(false);
            bossWorld.SetActive(false);

            // Activated last, so every component wakes with its references in place; the worlds,
            // minigames and prefabs were made inactive on their own and stay that way.
            root.SetActive(true);
            return scene;
        }

        /// <summary>
        /// Cube A and cube B with Basics on a third object.
        /// </summary>
        public static Transform[] BuildBasics()
        {
            Engine.Reset();
            // The cubes are made first so Basics can be given both; Program prints the returned
            // pair.
            var cubes = new[] { new GameObject("Cube A").transform, new GameObject("Cube B").transform };
            new GameObject("Basics").AddComponent<Basics>().Set("cubeA", cubes[0]).Set("cubeB", cubes[1]);
            return cubes;
        }

        public static Transform BuildSequences()
        {
            Engine.Reset();
            Transform cube = new GameObject("Cube").transform;
            // The cube is returned so Program can print its transform.
            new GameObject("Sequences").AddComponent<Sequences>().Set("target", cube);
            return cube;
        }

        /// <summary>
        /// Each object Build makes goes through here or MakeSprite, so all of them end up under the
        /// root.
        /// </summary>
        private static GameObject Make(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// The position is world space, with the Vector2 taking z = 0. The SpriteRenderer has no
        /// sprite set.
        /// </summary>
        private static GameObject MakeSprite(string name, Transform parent, Vector2 position)
        {
            GameObject go = Make(name, parent);
            go.transform.position = position;
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>
        /// Gives a walk and an idle animation, each of four sprites named prefix, animation name
        /// and index, at 8 frames per second. With "person_" and 0.3 s into walk,
        /// FrameByFrameAnimation shows frame (int)(0.3 × 8) % 4 = 2, the sprite "person_walk2".
        /// </summary>
        public static FrameAnimation[] Animations(string prefix)
        {
            return new[] { "walk", "idle" }.Select(n => (FrameAnimation)Engine.SetField(Engine.SetField(Engine.SetField(new FrameAnimation(), "m_name", n),
                "m_frames", Enumerable.Range(0, 4).Select(i => new Sprite { name = prefix + n + i }).ToArray()), "m_frameRate", 8f)).ToArray();
        }

        private static SuperTextStruct Entry(string text, Panels proceedTo)
        {
            // SuperTextStruct is a value type, so it is passed through the nested SetField calls
            // and cast back only once at the end.
            return (SuperTextStruct)Engine.SetField(Engine.SetField(new SuperTextStruct(), "m_superText", text), "m_proceedToPanel", proceedTo);
        }

        /// <summary>
        /// The Prologue and the Epilogue share this shape; isPrologue picks the panel's name and
        /// which slider field of the scene is filled, and only the Epilogue's face is kept on the
        /// scene.
        /// </summary>
        private static SlidingSceneController MakeWalk(GameScene scene, Transform canvas, bool isPrologue)
        {
            GameObject panel = Make(isPrologue ? "Prologue" : "Epilogue", canvas);
            Image person = Make("Person", panel.transform).AddComponent<Image>();
            Image face = Make("Face", panel.transform).AddComponent<Image>();
            GameObject slider = Make("Slider", panel.transform);
            GameObject ghost = Make("Ghost", panel.transform);
            ghost.AddComponent<Image>();
            // The Slider is added here, before the chain below, so GetComponent there finds it.
            if (isPrologue) scene.PrologueSlider = slider.AddComponent<Slider>(); else scene.EpilogueSlider = slider.AddComponent<Slider>();
            if (!isPrologue) scene.EpilogueFace = face;
            // The person's Image is used twice: as the panel's person image, and as the target of
            // a FrameByFrameImage playing the "person_" animations.
            return panel.AddComponent<SlidingSceneController>().Set("m_isPrologue", isPrologue)
                .Set("m_PersonObj", person.gameObject.AddComponent<FrameByFrameImage>().Set("m_Image", person).Set("m_Animations", Animations("person_")))
                .Set("m_SliderComponent", slider.GetComponent<Slider>()).Set("m_SliderCanvasGroup", slider.AddComponent<CanvasGroup>())
                .Set("m_ghostObject", ghost).Set("m_FaceImage", face).Set("m_PersonImage", person);
        }

        /// <summary>
        /// The panel carries the CanvasGroup and its child the text; both are handed back through
        /// out parameters as well as given to the controller.
        /// </summary>
        private static SuperTextController MakeSuperText(Transform canvas, string name, out TextMeshProUGUI text, out CanvasGroup group, params SuperTextStruct[] entries)
        {
            GameObject panel = Make(name, canvas);
            text = Make("Text", panel.transform).AddComponent<TextMeshProUGUI>();
            group = panel.AddComponent<CanvasGroup>();
            return panel.AddComponent<SuperTextController>().Set("m_SuperTextCanvasGroup", group).Set("m_TextComponent", text).Set("m_SuperTexts", entries);
        }

        private static WhatIsHomeGame[] MakeMinigames(GameScene scene, Transform world)
        {
            GameObject loveHearts = Make("LoveHearts", world);
            // AddComponent returns the collider, so its transform is the player sprite's own.
            var lovePlayer = MakeSprite("Player", loveHearts.transform, Vector2.zero).AddComponent<CircleCollider2D>();
            scene.LovePlayer = lovePlayer.transform;
            var love = loveHearts.AddComponent<LoveHearts_Minigame>().Set("m_PlayerObject", scene.LovePlayer).Set("m_HandCollider", lovePlayer);

            GameObject togaGetsMoney = Make("TogaGetsMoney", world);
            var hat = MakeSprite("Toga Hat", togaGetsMoney.transform, Vector2.zero).AddComponent<CircleCollider2D>();
            scene.TogaHat = hat.transform;
            var toga = togaGetsMoney.AddComponent<TogaGetsMoney_Minigame>().Set("m_TogaTransform", scene.TogaHat).Set("m_TogaCollider", hat);

            GameObject familyAndFriends = Make("FamilyAndFriends", world);
            var person = MakeSprite("Person", familyAndFriends.transform, new Vector2(0, -3)).AddComponent<CircleCollider2D>();
            scene.FamilyPerson = person.transform;
            // GetComponent finds the SpriteRenderer that MakeSprite added, so the animation draws
            // on the person's own sprite.
            var personAnimation = person.gameObject.AddComponent<FrameByFrameSprite>().Set("m_SpriteRenderer", person.GetComponent<SpriteRenderer>())
                .Set("m_Animations", Animations("family_"));
            scene.MotherPicture = MakeSprite("Mother Picture", familyAndFriends.transform, new Vector2(-5, 2)).AddComponent<SwayAnimation>().Set("m_Amplitude", 8f).Set("m_Magnitude", 2f).gameObject;
            scene.FatherPicture = MakeSprite("Father Picture", familyAndFriends.transform, new Vector2(5, 2)).AddComponent<SwayAnimation>().Set("m_Amplitude", 8f).Set("m_Magnitude", 2f).gameObject;
            var family = familyAndFriends.AddComponent<FamilyAndFriends_Minigame>().Set("m_personTransform", scene.FamilyPerson)
                .Set("m_PlayerFrameByFrame", personAnimation).Set("m_PlayerCollider", person)
                .Set("m_MotherPicture", scene.MotherPicture).Set("m_FatherPicture", scene.FatherPicture);

            // The array's order, love, toga and family, is the order WhatIsHomeController is
            // given.
            WhatIsHomeGame[] minigames = { love, toga, family };
            // Each minigame starts inactive, inside a world that is itself inactive.
            foreach (WhatIsHomeGame minigame in minigames) minigame.gameObject.SetActive(false);
            return minigames;
        }

        private static void MakeBossBattle(GameScene scene, Transform canvas, Transform world)
        {
            GameObject panel = Make("BossBattle", canvas);
            // The maze component sits on the canvas panel, but the maze it builds is parented to
            // the boss world.
            scene.Maze = panel.AddComponent<RecursiveBacktracking>().Set("m_MazeTransform", Make("Maze", world).transform);
            scene.MazePlayer = MakeSprite("Player", world, Vector2.zero).transform;
            scene.MazeTarget = MakeSprite("Target", world, Vector2.zero).AddComponent<ScaleEaseInOut>()
                .Set("m_RandomizeTime", new Vector2(0.4f, 0.8f)).Set("m_fromScale", 0.8f).Set("m_toScale", 1.1f).transform;
            scene.Ghost = MakeSprite("Ghost", world, Vector2.zero);
            panel.AddComponent<BossBattleScript>().Set("m_MazeAlgorithm", scene.Maze).Set("m_ghostObject", scene.Ghost)
                .Set("m_PlayerTransform", scene.MazePlayer).Set("m_TargetTransform", scene.MazeTarget);
        }

        /// <summary>
        /// One inactive prefab per PooledObjectsEnum value, in its order.
        /// </summary>
        private static GameObject[] MakePrefabs()
        {
            // Sized by the enum's value count. Each MakePrefab call fills the slot of its own
            // kind: four come explicitly and seven from the loop, so all eleven are set.
            var prefabs = new GameObject[Enum.GetValues(typeof(PooledObjectsEnum)).Length];

            var wall = MakePrefab<BossMazeWall>(PooledObjectsEnum.MazeWall, prefabs, false);
            // The four wall sides are named and ordered as MazeCellSide's values, the order in
            // which RecursiveBacktracking indexes a cell's sides.
            wall.Set("m_CellSides", new[] { "Right", "Left", "Down", "Up" }.Select(side => MakeSprite(side, wall.transform, Vector2.zero)).ToArray());

            // Passing true gives the prefab its SpriteRenderer before the component, so
            // GetComponent below finds it.
            var person = MakePrefab<FamilyAndFriends_LitPerson>(PooledObjectsEnum.unlitPerson, prefabs, true);
            person.Set("m_SpriteRenderer", person.GetComponent<SpriteRenderer>()).Set("m_litColor", new Color(0.996f, 0.894f, 0.004f))
                .Set("m_Collider", person.gameObject.AddComponent<CircleCollider2D>());

            var hand = MakePrefab<LoveHearts_HandOther>(PooledObjectsEnum.handHeart, prefabs, true);
            hand.gameObject.AddComponent<CircleCollider2D>();
            hand.Set("m_heartObject", MakeSprite("Heart", hand.transform, Vector2.zero))
                .Set("m_SpriteRenderer", hand.GetComponent<SpriteRenderer>()).Set("m_handSprites", new[] { new Sprite { name = "hand_open" }, new Sprite { name = "hand_gun" } });

            MakePrefab<TogaGetsMoney_Money>(PooledObjectsEnum.money, prefabs, true).gameObject.AddComponent<CircleCollider2D>();

            // Covers every value from moneyGreen through HeartFx: moneyGreen, moneyRed, the three
            // explosions, PersonLitFx and HeartFx.
            for (var effect = PooledObjectsEnum.moneyGreen; effect <= PooledObjectsEnum.HeartFx; effect++)
            {
                var particle = MakePrefab<ParticleScript>(effect, prefabs, false);
                var system = particle.gameObject.AddComponent<ParticleSystem>();
                // main is a struct, but its setters write through to the particle system, so
                // nothing needs assigning back.
                var main = system.main;
                // Only HugeExplosion lasts 2 s; every other effect lasts 1 s.
                main.duration = effect == PooledObjectsEnum.HugeExplosion ? 2f : 1f;
                particle.gameObject.AddComponent<ParticleSystemRenderer>();
                particle.Set("m_ParticleSystem", system).Set("m_BlendModeComponent", particle.gameObject.AddComponent<BlendModeEffect>())
                    .Set("m_randomBlendModes", new[] { BlendMode.Multiply, BlendMode.Screen, BlendMode.Overlay });
            }
            return prefabs;
        }

        private static T MakePrefab<T>(PooledObjectsEnum kind, GameObject[] prefabs, bool hasSprite) where T : Component, new()
        {
            // Prefabs get no parent and start inactive, so they stay out of the scene's running
            // objects; copies made from them start inactive too.
            var prefab = new GameObject(kind.ToString());
            prefab.SetActive(false);
            if (hasSprite) prefab.AddComponent<SpriteRenderer>();
            prefabs[(int)kind] = prefab;
            return prefab.AddComponent<T>();
        }
    }
}
