// Weapons' helper: an online match on the server side (the test plays the client peer) on the shared
// level; the prefabs the bullets load from Resources and the towers their bullets hold; the shot
// fired with the HUD's fire area; bullets' contacts with players delivered as Unity's physics would.
using System;
using System.Collections.Generic;
using System.Linq;
using GAF.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public sealed class WeaponScene
    {
        public Level Level;
        public NetworkView View;              // GameManager's view on "Main Camera"
        public ButtonInventory Hud;
        public List<PlayerController> Team;   // this side's four players
        public List<GameObject> Foes;         // the peer's four players, mirrored here
        readonly HashSet<(GameObject, GameObject)> touched = new HashSet<(GameObject, GameObject)>();
        readonly HashSet<ProfeController> dispatched = new HashSet<ProfeController>();

        /// <summary>
        /// Starts the match as the host: the level's start spawns this side, the peer's four players
        /// arrive by RPC and the server hands out the first turn; the peer passes it if it got it.
        /// </summary>
        public static WeaponScene Match()
        {
            var s = new WeaponScene { Level = MatchScene.Hosted(PlayerAvatar.Perro) };
            Prefabs();
            s.View = s.Level.Camera.GetComponent<NetworkView>();
            Host.Frame();
            s.Team = Level.Players;
            s.Foes = GameManager.remotePlayers.ToList();
            s.Hud = GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>();
            return s;
        }

        /// <summary>
        /// Sets a round: the turn comes to the next of this side (one still holding it passes it with the
        /// HUD's button, the peer ends its own), who stands at x; the next of the side to play stands gap
        /// ahead, a peer's player foeGap ahead (the rest far off).
        /// </summary>
        public (PlayerController shooter, PlayerController mate) Stage(float x, float gap = 1, float foeGap = 40)
        {
            if (Team.Any(p => p.isControlled)) Hud.NextTurn();
            for (int i = 0; i < 3 && !Team.Any(p => p.isControlled); i++) Host.DeliverRPC(View, "restartTimerNow");
            PlayerController shooter = Team.Single(p => p.isControlled), mate = Team[(Team.IndexOf(shooter) + 1) % 4];
            for (int i = 0; i < 4; i++)
            {
                Place(Team[i].gameObject, Team[i] == shooter ? x : Team[i] == mate ? x + gap : 12 + 2 * i);
                Place(Foes[i], i == 0 && foeGap < 40 ? x + foeGap : 13 + 2 * i);
            }
            Host.ClearOutbox();
            return (shooter, mate);
        }

        /// <summary>Turns pass (the peer ending each) until it is this player's.</summary>
        public bool TurnOf(PlayerController player)
        {
            for (int i = 0; i < 8 && !player.isControlled; i++) Host.DeliverRPC(View, "restartTimerNow");
            return player.isControlled;
        }

        /// <summary>Puts a player of this side (facing right), or of the peer's (its position sent as the peer does), at x on the ground.</summary>
        public void Place(GameObject player, float x)
        {
            var at = new Vector3(x, Level.Ground + 0.45f, 0);
            if (player.tag == "Player") { player.transform.position = at; player.transform.rotation = Quaternion.identity; }   // facing right
            else Host.DeliverRPC(player.GetComponent<NetworkView>(), "sendPlayerPos", at, player.GetComponent<RemotePlayerController>().getID());
        }

        /// <summary>Equips the weapon (as the inventory's icon does), points at aim if given, and holds the fire area for hold seconds.</summary>
        public void Fire(PlayerController shooter, string weapon, float hold = 0.2f, Vector3? aim = null)
        {
            shooter.setWeapon(weapon);
            Run(0.2f);
            if (aim != null) PointAt(aim.Value);
            Hud.touchFireScreen();
            Run(hold);
            Hud.upTouchFireScreen();
        }

        /// <summary>Puts the pointer over the world point, by the camera's ScreenToWorldPoint (a linear map).</summary>
        public static void PointAt(Vector3 world)
        {
            Vector3 o = Camera.main.ScreenToWorldPoint(Vector3.zero), u = Camera.main.ScreenToWorldPoint(new Vector3(1, 1)) - o;
            Host.SetMouse(new Vector3((world.x - o.x) / u.x, (world.y - o.y) / u.y, world.z - o.z));
        }

        /// <summary>
        /// Runs frames (until the condition holds, or for the time), delivering OnCollisionEnter2D when
        /// a bullet's path crosses a player's collider (the player on layer 11, the one firing, is out
        /// of the bullets' collision layers), and the Profe's dispatch event once it is down by the player.
        /// </summary>
        public bool Run(float seconds, Func<bool> until = null)
        {
            float end = Time.time + seconds - 1e-4f;
            while (Time.time < end)
            {
                if (until != null && until()) return true;
                var before = GameObject.FindGameObjectsWithTag("Bullet").Where(b => b.GetComponent<Collider2D>())
                    .ToDictionary(b => b, b => (Vector2)b.transform.position);
                Host.Frame();
                foreach (var (bullet, from) in before)
                {
                    if (!bullet || bullet.tag != "Bullet") continue;
                    Vector2 path = (Vector2)bullet.transform.position - from;
                    foreach (RaycastHit2D hit in Physics2D.RaycastAll(from, path.magnitude > 0 ? path : new Vector2(0, -1), path.magnitude))
                        if (bullet && (hit.collider.tag == "RemotePlayer" || hit.collider.tag == "Player" && hit.collider.gameObject.layer != 11)
                            && touched.Add((bullet, hit.collider.gameObject)))
                            Host.Collide(bullet, hit.collider.gameObject);
                }
                foreach (ProfeController profe in Object.FindObjectsOfType<ProfeController>())
                    if (profe.GetComponent<SkeletonAnimation>().AnimationName == "Jefe_despachando" && dispatched.Add(profe))
                        profe.GetComponent<SkeletonAnimation>().state.FireEvent(0, "despachar");
            }
            return until == null || until();
        }

        public static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

        // ---- what the weapons' prefabs hold, and the Resources prefabs they load ----

        static void Prefabs()
        {
            foreach (string n in new[] { "SplashPantalla", "Rayo Vertical", "ChicleBumbaRifle" })
                Host.Register(n, Host.Prefab(n, g => g.AddComponent<SpriteRenderer>()));
            Host.Register("RayoHades", Host.Prefab("RayoHades", r => { r.AddComponent<AutoDestroyGaf>(); Child(r, "Rayo", typeof(GAFMovieClip)); }));
            TurnScene.Props();
            Host.Register("U-Plant Piso", Host.Prefab("U-Plant Piso", p => { Spine(p, "comer"); p.AddComponent<UPlantPiso>(); }));
            Host.Register("Scratch", new AudioClip { name = "Scratch" });

            // The towers: Spine arming animation, sound, the discharge child (Thaitan's holds its GAF wave).
            GameObject tesla = Host.Prefab("Tesla", t =>
            {
                Spine(t, "Tesla AP"); t.AddComponent<AudioSource>();
                t.AddComponent<TeslaBehaviour>().armando = new AudioClip { name = "armando" };
                Child(t, "Rayos", typeof(SpriteRenderer)).SetActive(false);
            });
            GameObject thaitan = Host.Prefab("Thaitan", t =>
            {
                Spine(t, "Thaitan AP"); t.AddComponent<AudioSource>();
                var b = t.AddComponent<ThaitanBehaviour>();
                b.arming = new AudioClip { name = "arming" }; b.fire = new AudioClip { name = "fire" };
                GameObject waves = Child(t, "Ondas");
                Child(waves, "Onda", typeof(GAFMovieClip));
                waves.SetActive(false);
            });
            Host.Register("Tesla", tesla);
            Host.Register("Thaitan", thaitan);

            var w = WeaponController.weapons;
            w["Tesla"].Bullet.GetComponent<TeslaBulletBehaviour>().Tesla = tesla;
            w["Thaitan"].Bullet.GetComponent<ThaitanBulletBehaviour>().Thaitan = thaitan;
            w["Thaitan"].bluffRadious = 400; w["Thaitan"].bluffTimeOut = 1;
            var egg = w["EggTimer"].Bullet.GetComponent<EggTimerBulletBehaviour>();
            egg.minTime = 1; egg.maxTime = 2;
            egg.Boom = Child(egg.gameObject, "Humo", typeof(SpriteRenderer));
            egg.Boom.SetActive(false);
            egg.GetComponent<Rigidbody2D>().isKinematic = true;   // the egg falls by its own steps
            foreach (string n in new[] { "BumbaGun", "Hades", "Proton" }) w[n].Bullet.GetComponent<Rigidbody2D>().gravityScale = 0;   // they float, climb, stay
            // Hades strikes down a column under it; Proton's laser reaches 50 units ahead of its muzzle.
            Collider(w["Hades"].Bullet, new Vector2(1.5f, 30), new Vector2(0, -15));
            Collider(w["Proton"].Bullet, new Vector2(50, 1), new Vector2(25.5f, 0));
        }

        static void Spine(GameObject g, string animation) => g.AddComponent<SkeletonAnimation>().AnimationName = animation;

        static void Collider(GameObject prefab, Vector2 size, Vector2 offset)
        {
            var box = prefab.GetComponent<BoxCollider2D>();
            box.size = size; box.offset = offset;
        }

        static GameObject Child(GameObject parent, string name, params Type[] components) => Level.Make(name, parent.transform, Vector3.zero, true, components);
    }
}
