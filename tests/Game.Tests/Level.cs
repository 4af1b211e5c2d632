// Shared test helper: builds what a level scene (an online stage or a challenge) holds, the prefabs its
// start loads from Resources, the three characters' player prefabs and the weapon assets. No frames run
// in Build: a test adds what its job needs (network, challenge HUD, ...) and then runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GAF.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public sealed class Level
    {
        /// <summary>The level art's scale: blast radii are in texture pixels and GameManager reads them as radius*2/100 units.</summary>
        public const float PixelsPerUnit = 50f;
        public const int TextureWidth = 2048, TextureHeight = 1024;   // 40.96 x 20.48 units around the origin
        public const float Width = TextureWidth / PixelsPerUnit, Height = TextureHeight / PixelsPerUnit;

        public GameObject Camera;            // "Main Camera": GameManager, TerrainDestruction, CameraController, SoundManager, ServerLogic, ...
        public GameManager Manager;
        public GameObject Terrain;           // the level object GameManager.level, tag "CollisionGraphic"
        public Texture2D Texture;            // its terrain: opaque below Ground, clear above
        public float Ground;
        public GameObject[] SpawnPoints;     // ServerLogic's 16 spawn points, 2 units above the ground
        public RetosController Retos;        // challenges only
        public SceneController Scene;        // challenges only (GameManager hands it the spawned player)

        public static List<PlayerController> Players => GameManager.localPlayers.Select(p => p.GetComponent<PlayerController>()).ToList();

        /// <summary>
        /// Builds the level scene and wakes it (Awake has run, Start has not). reto null: an online stage
        /// (GameManager.localDevelop off); reto n: challenge n ("levelReto" = n, localDevelop on, a
        /// RetosController and a SceneController). ground: the terrain's top, in world units.
        /// </summary>
        public static Level Build(int? reto = null, float ground = -4f)
        {
            Weapons();
            Prefabs();
            var level = new Level { Ground = ground, Texture = new Texture2D(TextureWidth, TextureHeight) { wrapMode = TextureWrapMode.Clamp, name = "Level" } };
            var roots = new List<GameObject>();
            GameObject Root(string name, Vector3 at, params Type[] components) { GameObject g = Make(name, null, at, false, components); roots.Add(g); return g; }

            var pixels = new Color[TextureWidth * TextureHeight];               // clear sky over solid ground
            for (int i = 0, end = Pixel(new Vector2(0, ground)).y * TextureWidth; i < end; i++) pixels[i] = Earth;
            level.Texture.SetPixels(pixels);
            level.Terrain = Root("Level", new Vector3(0, 0, 1), typeof(SpriteRenderer), typeof(BoxCollider));
            level.Terrain.tag = "CollisionGraphic";
            level.Terrain.GetComponent<SpriteRenderer>().sprite = Sprite.Create(level.Texture, new Rect(0, 0, TextureWidth, TextureHeight), new Vector2(0.5f, 0.5f));
            level.Terrain.GetComponent<BoxCollider>().size = new Vector3(Width, Height, 0.2f);

            Root("LimitUp", new Vector3(0, Height / 2)); Root("LimitDown", new Vector3(0, -Height / 2));
            Root("LimitRight", new Vector3(Width / 2, 0)); Root("LimitLeft", new Vector3(-Width / 2, 0));
            level.SpawnPoints = Enumerable.Range(0, 16).Select(i => Root("SpawnPoint" + i, new Vector3(-18.75f + 2.5f * i, ground + 2))).ToArray();
            Root("EventSystem", Vector3.zero, typeof(EventSystem));
            if (reto != null)
            {
                PlayerPrefs.SetInt("levelReto", reto.Value);
                level.Retos = Root("Retos", Vector3.zero, typeof(RetosController)).GetComponent<RetosController>();
                level.Scene = Root("SceneController", Vector3.zero, typeof(SceneController)).GetComponent<SceneController>();
            }

            level.Camera = Root("Main Camera", new Vector3(0, 0, -10), typeof(Camera), typeof(AudioSource), typeof(NetworkView), typeof(WeaponController),
                typeof(GameManager), typeof(TerrainDestruction), typeof(CameraController), typeof(SoundManager), typeof(ServerLogic));
            level.Camera.tag = "MainCamera";
            level.Camera.GetComponent<Camera>().orthographicSize = 5;
            Clips(level.Camera.GetComponent<SoundManager>(), "");
            level.Camera.GetComponent<TerrainDestruction>().enabled = false;     // GameManager.Start sets its level and enables it
            level.Camera.GetComponent<TerrainDestruction>().blastGraphic = Host.Prefab("Blast", b => b.AddComponent<SpriteRenderer>());
            level.Camera.GetComponent<ServerLogic>().enabled = false;            // enabled by GameManager.Start on the server
            level.Camera.GetComponent<ServerLogic>().SpawnPoints = level.SpawnPoints;
            GameManager manager = level.Manager = level.Camera.GetComponent<GameManager>();
            manager.localDevelop = reto != null;
            manager.level = level.Terrain;
            manager.PlayerPrefabs = Avatars.Select(a => Player(a, false)).ToArray();
            manager.RemotePrefabs = Avatars.Select(a => Player(a, true)).ToArray();
            manager.waterDrops = Make("WaterDrops", level.Camera.transform, new Vector3(0, 0, 1), true, typeof(SkeletonAnimation), typeof(WaterDropsController)).GetComponent<SkeletonAnimation>();

            foreach (GameObject g in roots) g.SetActive(true);   // the scene loads: Awake and OnEnable, Start on the first frame
            return level;
        }

        /// <summary>Makes a world rectangle solid terrain (or clear sky); before the first frame, since TerrainDestruction keeps a copy at Start.</summary>
        public void Fill(Rect world, bool solid = true)
        {
            var (x0, y0) = Pixel(new Vector2(world.x, world.y));
            var (x1, y1) = Pixel(new Vector2(world.x + world.width, world.y + world.height));
            for (int x = Math.Max(x0, 0); x < Math.Min(x1, TextureWidth); x++)
                for (int y = Math.Max(y0, 0); y < Math.Min(y1, TextureHeight); y++)
                    Texture.SetPixel(x, y, solid ? Earth : new Color(0, 0, 0, 0));
            Texture.Apply();
        }

        static readonly Color Earth = new Color(0.45f, 0.3f, 0.15f, 1);

        public static (int x, int y) Pixel(Vector2 world) =>
            ((int)Math.Round((world.x + Width / 2) * PixelsPerUnit), (int)Math.Round((world.y + Height / 2) * PixelsPerUnit));

        public bool SolidAt(Vector2 world) { var (x, y) = Pixel(world); return Texture.GetPixel(x, y).a > 0; }

        // ---- weapons ----

        // name, how it fires, its bullet (null: none), damage, blast radius (px), blast force, semi/auto/burst shots, melee range (1/100 unit), melee force
        static readonly (string name, WeaponType type, Type bullet, int damage, int radius, int force, int semi, int auto, int burst, int range, int meleeForce)[] Arsenal =
        {
            ("XTR-5", WeaponType.Automatic, typeof(XTRBulletBehaviour), 5, 0, 0, 0, 5, 0, 0, 0),
            ("U-Xplode", WeaponType.Projectile, typeof(UXplodeBulletBehaviour), 30, 60, 8, 0, 0, 0, 0, 0),
            ("U-Plant", WeaponType.Projectile, typeof(UPlantBulletBehaviour), 20, 60, 0, 0, 0, 0, 0, 0),
            ("U-Surprise", WeaponType.Projectile, typeof(USurpriseBulletBehaviour), 15, 80, 0, 0, 0, 0, 0, 0),
            ("FuzzRifle", WeaponType.Semi_Automatic, typeof(FuzzRifleBulletBehaviour), 10, 0, 0, 3, 0, 0, 0, 0),
            ("BumbaRifle", WeaponType.Automatic, typeof(BumbaRifleBulletBehaviour), 15, 0, 0, 0, 0, 0, 0, 0),
            ("BumbaGun", WeaponType.Semi_Automatic, typeof(BumbaGunBulletBehaviour), 20, 0, 0, 1, 0, 0, 0, 0),
            ("Mrpina", WeaponType.Projectile, typeof(MrPinaBulletBehaviour), 35, 70, 10, 0, 0, 0, 0, 0),
            ("Machete", WeaponType.Melee, null, 15, 0, 0, 0, 0, 0, 150, 0),
            ("Phyton", WeaponType.Projectile, typeof(PythonBulletBehaviour), 30, 60, 8, 0, 0, 0, 0, 0),
            ("Proton", WeaponType.Static, typeof(ProtonBulletBehaviour), 25, 0, 0, 0, 0, 0, 0, 0),
            ("Tesla", WeaponType.Aimed, typeof(TeslaBulletBehaviour), 20, 0, 0, 0, 0, 0, 0, 0),
            ("Thaitan", WeaponType.Aimed, typeof(ThaitanBulletBehaviour), 25, 0, 0, 0, 0, 0, 0, 0),
            ("Combo", WeaponType.Combo, typeof(ComboBulletBehaviour), 30, 60, 8, 0, 0, 0, 0, 0),
            ("EggTimer", WeaponType.Drop, typeof(EggTimerBulletBehaviour), 10, 100, 0, 0, 0, 0, 0, 0),
            ("SpartanKick", WeaponType.Melee, null, 20, 0, 0, 0, 0, 0, 150, 10),
            ("MasterDuster", WeaponType.Melee, null, 15, 0, 0, 0, 0, 0, 200, 0),
            ("UltraMasterDuster", WeaponType.Melee, null, 10, 0, 0, 0, 0, 0, 300, 12),
            ("Hades", WeaponType.Aimed, typeof(HadesBulletBehaviour), 40, 0, 0, 0, 0, 0, 0, 0),
            ("Wash", WeaponType.Screen, null, 0, 0, 0, 0, 0, 0, 0, 0),
            ("Bambi", WeaponType.Burst, typeof(BambiBulletBehaviour), 10, 0, 0, 6, 0, 3, 0, 0),
            ("Splash", WeaponType.Projectile, typeof(SplashBulletBehaviour), 8, 0, 0, 0, 0, 0, 0, 0),
        };

        /// <summary>
        /// Registers one WeaponData per weapon under Resources "Weapons" (WeaponController's key is the
        /// name field); each bullet prefab is named as its weapon, tagged "Bullet", with its behaviour,
        /// a Rigidbody2D, a 0.2 x 0.2 BoxCollider2D and a child sprite with a trail. Registered once per test.
        /// </summary>
        public static Dictionary<string, WeaponData> Weapons()
        {
            var all = Resources.LoadAll<WeaponData>("Weapons").ToDictionary(d => d.name);
            if (all.Count > 0) return all;
            foreach (var w in Arsenal)
            {
                var d = ScriptableObject.CreateInstance<WeaponData>();
                d.name = w.name; ((Object)d).name = w.name;
                d.type = w.type; d.damage = w.damage; d.blastRadius = w.radius; d.blastForce = w.force;
                d.semiShotCount = w.semi; d.autoShotCount = w.auto; d.burstShots = w.burst; d.meleeRange = w.range; d.meleeForce = w.meleeForce;
                Clips(d, w.name + ".");
                if (w.bullet != null)
                    d.Bullet = Host.Prefab(w.name, b =>
                    {
                        b.tag = "Bullet";
                        foreach (Type t in new[] { w.bullet, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(AudioSource), typeof(SkeletonAnimation) }) b.AddComponent(t);
                        b.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
                        Make("Sprite", b.transform, Vector3.zero, true, typeof(SpriteRenderer), typeof(TrailRenderer));
                    });
                Host.Register("Weapons/" + w.name, d);
                all[w.name] = d;
            }
            return all;
        }

        // ---- prefabs ----

        static readonly PlayerAvatar[] Avatars = { PlayerAvatar.Foca, PlayerAvatar.Perro, PlayerAvatar.Tako };

        /// <summary>"PlayerFoca" etc. (PlayerController, disabled until spawned) or "RemoteFoca" etc. (RemotePlayerController); name: another prefab of that build.</summary>
        public static GameObject Player(PlayerAvatar type, bool remote, string name = null) => Host.Prefab(name ?? (remote ? "Remote" : "Player") + type, p =>
        {
            p.tag = remote ? "RemotePlayer" : "Player";
            p.layer = 8;
            SkeletonAnimation spine = p.AddComponent<SkeletonAnimation>();
            p.AddComponent<MeshRenderer>();                       // the skeleton's renderer, the player's first Renderer
            p.AddComponent<Rigidbody2D>().isKinematic = true;     // PlayerController moves it by its own physics
            p.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1f);
            p.AddComponent<AudioSource>();
            GameObject ui = Make("UI", p.transform, new Vector3(0, 0.9f), true, typeof(SpriteRenderer));
            TextMesh life = Make("LifeText", ui.transform, Vector3.zero, true, typeof(TextMesh)).GetComponent<TextMesh>();   // UIHealthUpdater's names
            Make("LifePen", ui.transform, Vector3.zero, true, typeof(SpriteRenderer));
            GameObject reticle = Make("reticle", p.transform, new Vector3(3.5f, 0), false, typeof(SpriteRenderer));
            Make("Combo", p.transform, Vector3.zero, true, typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(ComboController)).GetComponent<MeshRenderer>().enabled = false;
            if (remote)
            {
                var r = p.AddComponent<RemotePlayerController>();
                r.spine = spine; r.playerType = type; r.lifemesh = life; r.UI = ui; r.reticle = reticle; r.scaleZoom = r.scaleNoZoom = 1;
                return;
            }
            p.AddComponent<LineRenderer>();                       // the laser, after the skeleton's renderer
            // Terrain probes, cast along +Z onto the level: feet, head, step ahead, wall ahead, behind the head.
            foreach (var (name, x, y) in new[] { ("lowLim", 0f, -0.5f), ("highLim", 0f, 0.5f), ("forwardLow", 0.45f, -0.35f), ("forwardHigh", 0.45f, 0.3f), ("backTopLim", -0.45f, 0.5f) })
                Make(name, p.transform, new Vector3(x, y), true);
            Make("PowerLoad", p.transform, new Vector3(0, 0.7f), true, typeof(SpriteRenderer));
            Make("indicador turno-05", Make("Indicador", p.transform, new Vector3(0, 1.3f), true).transform, Vector3.zero, true, typeof(SpriteRenderer));
            foreach (string u in new[] { "U-Surprise", "U-Xplode", "U-Plant" })
                Make(u + "-Scratch", p.transform, Vector3.zero, true, typeof(GAFMovieClip)).GetComponent<GAFMovieClip>().playOnStart = false;
            var c = p.AddComponent<PlayerController>();
            c.enabled = false;
            c.playerType = type; c.lifeText = life; c.UI = ui; c.scaleZoom = c.scaleNoZoom = 1;
        });

        /// <summary>The Resources prefabs the level's start loads, plus "Boom" and "PowerUp" that matches and challenges share.</summary>
        static void Prefabs()
        {
            Host.Register("HUD", Host.Prefab("HUD", h =>
            {
                h.tag = "Hud";   // RetosController switches off every HUDController not tagged "Hud"; challenges play with this HUD
                h.AddComponent<Canvas>();
                var hud = h.AddComponent<HUDController>();
                var buttons = h.AddComponent<ButtonInventory>();
                var appear = h.AddComponent<AppearButton>();
                Transform black = Make("Black", h.transform, Vector3.zero, false).transform;
                foreach (string n in new[] { "time", "MsjP1", "MsjP2", "Msj" }) Make(n, black, Vector3.zero, true, typeof(Text));
                hud.Timer = Make("Text", h.transform, Vector3.zero, false, typeof(Text)).GetComponent<Text>();
                Make("Image", h.transform, Vector3.zero, false, typeof(Image));
                Make("Msj", h.transform, Vector3.zero, true, typeof(Text));
                // HUDTransforms: 0 inventory button, 3 displaced jump, 6-9 the pad, Count-2 the first fire button.
                buttons.HUDTransforms = Enumerable.Range(0, 12).Select(i => Make("Boton" + i, h.transform, Vector3.zero, true, typeof(Image)).transform).ToList();
                buttons.JumpButtonDeactived = Make("SaltoDesactivado", h.transform, Vector3.zero, true, typeof(Image));
                buttons.TouchFireArea = Make("TouchFireArea", h.transform, Vector3.zero, true, typeof(Image)).transform;
                buttons.TouchPadArea = Make("TouchPadArea", h.transform, Vector3.zero, true, typeof(Image)).transform;
                buttons.TouchFireArea2 = Make("TouchFireArea2", h.transform, Vector3.zero, false, typeof(Image)).transform;
                appear.JumpButton = buttons.HUDTransforms[2]; appear.UpButton = buttons.HUDTransforms[4]; appear.DownButton = buttons.HUDTransforms[5];
            }));
            Host.Register("Abandonar", Host.Prefab("Abandonar", a =>
            {
                a.AddComponent<Canvas>().enabled = false;          // the "leave the match?" dialog, opened by Escape
                a.AddComponent<AbandonarPartida>();
            }));
            Host.Register("InventarioAndroid", Host.Prefab("InventarioAndroid", i =>
            {
                i.AddComponent<Canvas>().enabled = false;          // closed
                i.AddComponent<AudioSource>();
                Clips(i.AddComponent<InventorySystemAndroid>(), "");
                // An icon per weapon the server lists, and its locked "_Black" twin; hidden while closed.
                foreach (string n in Arsenal.Select(w => w.name).Concat(new[] { "Proximamente", "ArmaExtra" }))
                    foreach (string icon in new[] { n, n + "_Black" }) Make(icon, i.transform, Vector3.zero, false, typeof(Image));
            }));
            Host.Register("Sellos", Host.Prefab("Sellos", s =>
            {
                s.AddComponent<Canvas>();
                foreach (string n in new[] { "Panel", "Invasor", "Invadido", "Conquista", "Conquistado" }) Make(n, s.transform, Vector3.zero, false, typeof(Image));
            }));
            Host.Register("EsperaJugador", Host.Prefab("EsperaJugador", e => e.AddComponent<Canvas>()));
            Host.Register("Boom", Host.Prefab("Boom", b =>
            {
                b.AddComponent<BoomController>().boomMat = new Material { name = "Boom" };
                Make("Explosion", b.transform, Vector3.zero, true, typeof(GAFMovieClip));   // plays once, then the boom goes
            }));
            Host.Register("PowerUp", Host.Prefab("PowerUp", p =>
            {
                foreach (Type t in new[] { typeof(PowerUp), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer) }) p.AddComponent(t);
            }));
        }

        /// <summary>A GameObject with the components, under parent (or a root) at a local position; inactive ones are woken by SetActive.</summary>
        public static GameObject Make(string name, Transform parent, Vector3 at, bool active, params Type[] components)
        {
            var g = new GameObject(name);
            if (!active) g.SetActive(false);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = at;
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        /// <summary>Blank placeholder clips in the object's AudioClip fields, named prefix + field.</summary>
        static void Clips(object target, string prefix)
        {
            foreach (FieldInfo f in target.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                f.SetValue(target, new AudioClip { name = prefix + f.Name });
        }
    }
}
