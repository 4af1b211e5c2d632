// The host's part for the challenge scenes (not in the project): the challenge menu "Retos", the
// "LoadingRetos"/"Loading" scenes between them, and, over the shared Level, what each challenge scene
// holds beyond it: the HUD "HUDRetos", the teddies and columns (challenge 0), Charles Winston and his
// plants (challenge 1), the raft, the tide, the sharks, the takos and the geyser (challenge 2).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    public sealed class RetosScene
    {
        public static readonly string[] Scenes = { "Reto1", "Reto2", "Reto3" };

        public Level Level;
        public SceneController Scene => Level.Scene;
        public HudControllerRetos Hud;
        public Transform Panel;                  // HUDRetos/PanelMensaje: intro, Winner, Losser
        public Text Clock, Value;                // HUDRetos/Text, HUDRetos/UI/Value
        // challenge 1
        public ActivarDisparosCharlesWinston Boss;
        public GameObject BossDestroyed, Ground, Top;
        public SoundManger Sounds;
        // challenge 2
        public RaftController Raft;
        public AtlantisController Atlantis;
        public GameObject Geiser;

        /// <summary>A scene-load hook: "Reto1..3" → challenge(n), "Retos" → menu, and the two loading scenes with their own scripts.</summary>
        public static Action<string> Loads(Action<int> challenge, Action<RetosMenu> menu = null) => name =>
        {
            int reto = Array.IndexOf(Scenes, name);
            if (reto >= 0) challenge(reto);
            else if (name == "Retos") menu?.Invoke(new RetosMenu());
            else if (name == "LoadingRetos") Make("LoadingRetos", null, Vector3.zero, typeof(LoadLevelButton));
            else if (name == "Loading") Make("Loading", null, Vector3.zero, typeof(LoadingLevel));
        };

        public PlayerController Player => Scene.jugador;

        /// <summary>Challenge n's scene over a fresh level, awake; its Start runs on the next frame.</summary>
        public static RetosScene Build(int reto)
        {
            var s = new RetosScene { Level = Level.Build(reto) };
            s.Scene.Intruccs = Enumerable.Range(1, 3).Select(i => new Sprite { name = "Instrucciones" + i }).ToList();
            GameObject hud = Make("HUDRetos", null, Vector3.zero, typeof(Canvas), typeof(AudioSource));
            s.Clock = Make("Text", hud.transform, Vector3.zero, typeof(Text)).GetComponent<Text>();
            s.Panel = Make("PanelMensaje", hud.transform, Vector3.zero).transform;
            Make("ImagenInicio", s.Panel, Vector3.zero, typeof(Image));
            Make("Message", s.Panel, Vector3.zero, typeof(Text));
            Make("Winner", s.Panel, Vector3.zero, typeof(Image)).SetActive(false);
            Make("Losser", s.Panel, Vector3.zero, typeof(Image)).SetActive(false);
            s.Panel.gameObject.SetActive(false);
            Transform ui = Make("UI", hud.transform, Vector3.zero).transform;
            Make("Health", ui, Vector3.zero, typeof(Image));
            (s.Value = Make("Value", ui, Vector3.zero, typeof(Text)).GetComponent<Text>()).gameObject.SetActive(false);
            ui.gameObject.SetActive(false);
            s.Hud = hud.AddComponent<HudControllerRetos>();
            (s.Hud.winSound, s.Hud.loseSound) = (new AudioClip { name = "win" }, new AudioClip { name = "lose" });
            (reto switch { 0 => s.Teddies, 1 => s.Plants, _ => (Action)s.Rescue })();
            return s;
        }

        // Challenge 0: balloon teddies over the ground and the columns in the way.
        void Teddies()
        {
            for (int i = 1; i <= 6; i++) Make("SpawnTeddies" + i, null, new Vector3(-10 + 4 * i, 2 + i % 2));
            for (int i = 1; i <= 3; i++) Make("SpawnColumn" + i, null, new Vector3(-12 + 6 * i, Level.Ground));
            Scene.playersPrefab = new[]
            {
                Host.Prefab("Teddy", t =>
                {
                    foreach (Type c in new[] { typeof(SkeletonAnimation), typeof(BoxCollider2D), typeof(AudioSource) }) t.AddComponent(c);
                    t.AddComponent<Rigidbody2D>().gravityScale = 0;   // its balloon holds it up
                    Make("PopAnimation", t.transform, new Vector3(0, 1), typeof(SpriteRenderer));
                    var teddy = t.AddComponent<TeddyController>();
                    teddy.BalloonPop = Enumerable.Range(0, 3).Select(i => new Sprite { name = "pop" + i }).ToList();
                    (teddy.pop, teddy.grito) = (new AudioClip { name = "pop" }, new AudioClip { name = "grito" });
                }),
                Host.Prefab("Columna", c => { c.AddComponent<SpriteRenderer>(); c.AddComponent<BoxCollider2D>(); c.AddComponent<ColumnController>(); }),
            };
        }

        // Challenge 1: Charles Winston shoots plants up and they rain down; the ground and the top of the screen take them.
        void Plants()
        {
            for (int i = 0; i < 16; i++) Make("SapwnPoint" + i, null, new Vector3(-18.75f + 2.5f * i, Level.Ground + 2));   // sic, as the boss finds them
            Ground = Make("TerrenoCollider", null, new Vector3(0, Level.Ground - 0.5f), typeof(ControllerTerreno));
            Ground.AddComponent<BoxCollider2D>().size = new Vector2(Level.Width, 1);
            Top = Make("BorradorPlantas", null, new Vector3(0, Level.Height / 2 + 1), typeof(DeletePlant));
            Top.AddComponent<BoxCollider>().size = new Vector3(Level.Width, 1, 1);
            Sounds = Make("Sounds", null, Vector3.zero, typeof(AudioSource)).AddComponent<SoundManger>();
            Sounds.Sounds = Enumerable.Range(0, 4).Select(i => new AudioClip { name = "voz" + i }).ToArray();
            GameObject boss = Make("CharlesWinston", null, new Vector3(12, Level.Ground + 2), typeof(SkeletonAnimation));
            boss.AddComponent<BoxCollider2D>().size = new Vector2(3, 4);
            BossDestroyed = Make("CharlesWinstonDestroyed", null, boss.transform.position, typeof(SpriteRenderer));
            BossDestroyed.SetActive(false);
            Boss = boss.AddComponent<ActivarDisparosCharlesWinston>();
            Boss.ShootPosition = Make("ShootPosition", boss.transform, new Vector3(0, 2)).transform;
            (Boss.Plant, Boss.Plant2) = (Plant("Planta", 4), Plant("PlantaCaida", -3));
            var manager = Make("RetoManager", null, Vector3.zero).AddComponent<Reto2Manager>();
            (manager.CharlesWinston, manager.CharlesWinstonDestroyed) = (boss, BossDestroyed);
            Level.Weapons()["U-Xplode"].Bullet.tag = "Weapon";   // the shot the boss and the ground take (ControllerTerreno, the boss's trigger)
        }

        /// <summary>A plant: it moves by speedY; tagged "Bullet" with a 3D collider, so the top's DeletePlant takes it.</summary>
        static GameObject Plant(string name, float speedY) => Host.Prefab(name, p =>
        {
            p.tag = "Bullet";
            foreach (Type c in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BoxCollider) }) p.AddComponent(c);
            p.AddComponent<PlanMovement>().speedY = speedY;
        });

        // Challenge 2: the raft floating on the tide, the takos that fall, the sharks and the geyser.
        void Rescue()
        {
            GameObject takito = Level.Player(PlayerAvatar.Tako, false, "Takito");
            takito.tag = "Takito";
            takito.AddComponent<TakitoAlwaysScred>();
            Scene.playersPrefab = new GameObject[] { null, takito };
            GameObject raft = Make("Raft", null, new Vector3(20, Level.Ground + 0.5f), typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D));
            raft.tag = "Raft";
            raft.AddComponent<Rigidbody2D>().gravityScale = 0;   // the water holds it up
            Make("Target", raft.transform, Vector3.zero);
            for (int i = 0; i < 10; i++) Make("point" + i, raft.transform, new Vector3(-1.8f + 0.4f * i, 0.4f));
            Raft = raft.AddComponent<RaftController>();
            (Raft.golpeteo, Raft.leave) = (new AudioClip { name = "golpeteo" }, new AudioClip { name = "leave" });
            Atlantis = Make("Atlantis", null, Vector3.zero).AddComponent<AtlantisController>();
            GameObject Layer(string name, float y) => Make(name, Atlantis.transform, new Vector3(0, y), typeof(SpriteRenderer));
            (Atlantis.caustics, Atlantis.frontier, Atlantis.background, Atlantis.backgroundUnderwater, Atlantis.playableGround) =
                (Layer("Caustics", 0), Layer("Atlantis_U_Frontier", -10.2f), Layer("Fondo", 0), Layer("FondoAgua", 0), Layer("Piso", 0));
            Make("SharkPos1", null, new Vector3(0, 4));
            Make("SharkPos2", null, new Vector3(-14, 4));
            Scene.Shark = Host.Prefab("Shark", s =>
            {
                foreach (Type c in new[] { typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D) }) s.AddComponent(c);
                s.AddComponent<SharkController>().masticando = new AudioClip { name = "masticando" };
            }).transform;
            for (int i = 0; i < 3; i++) Make("SpawnGeiser" + i, null, new Vector3(-10 + 10 * i, Level.Ground - 1));
            Geiser = Make("Geiser", null, new Vector3(0, -12), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(GeiserEffect));
            Geiser.tag = "Geiser";
            Make("GeiserBody", Geiser.transform, Vector3.zero, typeof(GeiserEffect)).transform.localScale = new Vector3(0.5f, 1, 1);
        }

        /// <summary>An active GameObject with the components, under parent (or a root) at a local position.</summary>
        public static GameObject Make(string name, Transform parent, Vector3 at, params Type[] components) => Level.Make(name, parent, at, true, components);
    }

    /// <summary>The challenge menu "Retos": its RetosController, the "MenuRetos" panel with "loading", a button per challenge with its title and three stars.</summary>
    public sealed class RetosMenu
    {
        public readonly RetosController Retos = RetosScene.Make("Retos", null, Vector3.zero, typeof(RetosController)).GetComponent<RetosController>();
        public readonly GameObject Loading;
        public readonly ButtonRetosController[] Buttons;

        public RetosMenu()
        {
            Transform menu = RetosScene.Make("MenuRetos", null, Vector3.zero, typeof(Canvas)).transform;
            (Loading = RetosScene.Make("loading", menu, Vector3.zero, typeof(Image))).SetActive(false);
            Buttons = Enumerable.Range(1, 4).Select(n =>
            {
                GameObject b = RetosScene.Make("Reto" + n + "Button", menu, Vector3.zero, typeof(Image), typeof(Button));
                RetosScene.Make("Title", b.transform, Vector3.zero, typeof(Text)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
                for (int s = 1; s <= 3; s++) RetosScene.Make("Estrella" + s, b.transform, Vector3.zero, typeof(Image));
                for (int s = 1; s <= 3; s++) RetosScene.Make("Estrella" + s + "_Empty", b.transform, Vector3.zero, typeof(Image));
                return b.AddComponent<ButtonRetosController>();
            }).ToArray();
        }

        /// <summary>The alpha of each of the button's "_Empty" star covers.</summary>
        public float[] Covers(int button) => Buttons[button].GetComponentsInChildren<Image>().Where(i => i.name.EndsWith("_Empty")).Select(i => i.color.a).ToArray();
    }
}
