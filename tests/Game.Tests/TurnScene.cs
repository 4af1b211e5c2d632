// Shared helper for playing a turn (jobs 19, 20, 22, 23, 24): the server side of an online match on the
// shared level, the other peer played through the network stand-in. The game's own start runs:
// GameManager.Start makes the HUD, the inventory and "Abandonar", ServerLogic spawns four players a side,
// builds the alternating queue and hands the first turn out; the peer only answers with its players.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
    public sealed class TurnScene
    {
        public readonly Level Level;
        public GameManager Manager => Level.Manager;
        public NetworkView View => Level.Camera.GetComponent<NetworkView>();
        public static ButtonInventory Hud => GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>();
        public static InventorySystemAndroid Inventory => GameObject.Find("InventarioAndroid(Clone)").GetComponent<InventorySystemAndroid>();
        public GameObject Active => Manager.getActivePlayer();
        public PlayerController Player => Active.GetComponent<PlayerController>();

        /// <summary>
        /// The match as the server starts it. owned/locked: the weapons the menu hands on (ChosenInfo.armas in
        /// that order, armaBool[i] telling whether armas[i-1] is owned). With seed 0 the first turn is this side's
        /// player 0, standing at x 11.25 after its first second.
        /// </summary>
        public TurnScene(string[] owned = null, string[] locked = null)
        {
            owned ??= new[] { "XTR-5", "U-Xplode", "Machete" };
            locked ??= new string[0];
            Props();
            Level = MatchScene.Hosted(PlayerAvatar.Tako, info =>
            {
                info.armas = owned.Concat(locked).ToList();
                info.armaBool = new[] { true }.Concat(owned.Select(_ => true)).Concat(locked.Select(_ => false)).ToList();
            });
            Host.Run(1f);
        }

        /// <summary>The Resources prefabs a turn loads beyond Level's: the Profe who takes the dead, the EggTimer's flies, the Combo's puff.</summary>
        public static void Props()
        {
            Host.Register("Profe", Host.Prefab("Profe", p =>
            {
                foreach (System.Type t in new[] { typeof(SkeletonAnimation), typeof(MeshRenderer), typeof(AudioSource), typeof(ProfeController) }) p.AddComponent(t);
            }));
            Host.Register("Moscas", Host.Prefab("Moscas", m => m.AddComponent<MoscasController>()));
            Host.Register("Polvo", Host.Prefab("Polvo", p =>     // the puff when the Combo shows
            {
                p.AddComponent<PolvoController>().boomMat = new Material { name = "Polvo" };
                new GameObject("Puff", typeof(GAF.Core.GAFMovieClip)).transform.SetParent(p.transform, false);
            }));
        }

        /// <summary>The Tab key, pressed for one physics step.</summary>
        public static void Tab()
        {
            Host.PressKey(KeyCode.Tab);
            Host.Frame(Time.fixedDeltaTime);
            Host.ReleaseKey(KeyCode.Tab);
        }

        /// <summary>The Profe comes down by the dead player, takes it (its dispatch event, which the stand-in's Spine doesn't fire) and leaves.</summary>
        public static bool ProfeTakesThePlayer()
        {
            if (!Host.RunUntil(() => GameObject.Find("Profe(Clone)")?.GetComponent<SkeletonAnimation>().AnimationName == "Jefe_despachando", 5)) return false;
            GameObject.Find("Profe(Clone)").GetComponent<SkeletonAnimation>().state.FireEvent(0, "despachar");
            return Host.RunUntil(() => !GameObject.Find("Profe(Clone)"), 6);
        }

        /// <summary>The peer passes its turns (restartTimerNow, as its GameManager.nextTurn sends) until this side has one.</summary>
        public PlayerController OwnTurn()
        {
            while (Active.tag != "Player") Host.DeliverRPC(View, "restartTimerNow");
            Host.Frame(Time.fixedDeltaTime);
            return Player;
        }

        /// <summary>Tells the peer's player id where it stands, as the peer's PlayerController does.</summary>
        public static void PeerAt(int id, Vector3 at) =>
            Host.DeliverRPC(GameManager.remotePlayers[id].GetComponent<NetworkView>(), "sendPlayerPos", at, id);

        public static float Feet(Component player) => player.transform.FindChild("lowLim").position.y;

        /// <summary>The names of the clips played on the camera (SoundManager's and GameManager's sources).</summary>
        public List<string> Sounds => Level.Camera.GetComponents<AudioSource>().SelectMany(s => s.played).Select(c => c?.name).ToList();
    }
}
