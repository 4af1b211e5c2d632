// The host's part for an online match (jobs 12 to 18): the menu's lobby (MainMenu's part of the menu
// scene), the "Loading" scene, the stages' map objects, and the other peer. One program is one peer: the
// test plays the other one by reading what this side sent (Host.Outbox) and delivering what the other side
// would send. The stage itself is the shared Level.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Tests
{
    public sealed class MatchScene
    {
        public const string GameType = "MelroRex";   // the game type MainMenu registers and lists

        public Level Level;
        public GameObject Stage;                       // "Atlantis", "Pascua", "Sahara" or "Asteroide"
        public NetworkView View => Level.Camera.GetComponent<NetworkView>();
        public static HUDController Hud => GameObject.Find("HUD(Clone)").GetComponent<HUDController>();
        public static Canvas Waiting => GameObject.Find("EsperaJugador(Clone)").GetComponent<Canvas>();
        public static Canvas Abandonar => GameObject.Find("Abandonar(Clone)").GetComponent<Canvas>();
        public static Transform Stamps => GameObject.Find("Sellos(Clone)").transform;
        public static List<RemotePlayerController> Theirs => GameManager.remotePlayers.Select(p => p.GetComponent<RemotePlayerController>()).ToList();

        /// <summary>Who plays on this machine, as the menu hands it to the match (MainMenu.create/Connect).</summary>
        public static void Player(GameServer.Store store, string user, PlayerAvatar avatar, string accessory = "")
        {
            var info = new GameObject("ChosenInfo").AddComponent<ChosenInfo>();
            info.id_player = store?.ByName(user).Id ?? 0;
            info.accesorieName = accessory;
            PlayerConfig.getIns().info = info;
            PlayerConfig.getIns().selectedPlayer = avatar;
            PlayerConfig.getIns().usuarioNombre = user;
        }

        /// <summary>
        /// This program hosts (as MainMenu.create leaves it: the server started and the game registered) and
        /// the stage loads; the first frame runs its start (GameManager, ServerLogic) before anyone joins.
        /// </summary>
        public static MatchScene Server(string stage)
        {
            Scenes();
            Network.InitializeServer(1, 25002, false);
            MasterServer.RegisterHost(GameType, PlayerConfig.getIns().usuarioNombre, PlayerConfig.getIns().selectedPlayer.ToString());
            var match = new MatchScene { Level = Level.Build(), Stage = Map(stage) };
            Host.Frame();
            return match;
        }

        /// <summary>The other peer joins: its HUD names its player, and it answers the spawn requests with its four players (of the given kinds).</summary>
        public MatchScene Join(string user, params PlayerAvatar[] kinds)
        {
            Host.PeerConnected();
            Host.DeliverRPC(View, "setInvasor", user);
            Spawn(View, kinds);
            Host.Frame();
            return this;
        }

        /// <summary>The peer's four players (of the given kinds) arrive, as the peer answers the spawn requests.</summary>
        static void Spawn(NetworkView view, params PlayerAvatar[] kinds)
        {
            for (int i = 0; i < 4; i++)
                Host.DeliverRPC(view, "SpawnNetworkPlayer", Host.AllocatePeerViewID(), Host.PeerPlayer, i, (int)kinds[System.Math.Min(i, kinds.Length - 1)]);
        }

        /// <summary>
        /// The server's side of a match the peer joined in the menu, before the stage loaded: this side's Foca
        /// (the menu's ChosenInfo, set by menu if given), the stage's start, and the peer's four players.
        /// </summary>
        public static Level Hosted(PlayerAvatar foes, System.Action<ChosenInfo> menu = null)
        {
            Player(null, null, PlayerAvatar.Foca);
            menu?.Invoke(PlayerConfig.getIns().info);
            Network.InitializeServer(1, 25000, false);
            Host.PeerConnected();
            Level level = Level.Build();
            Host.Frame();
            Spawn(level.Camera.GetComponent<NetworkView>(), foes);
            return level;
        }

        /// <summary>
        /// This program joined the host's game (as MainMenu's join button leaves it) and the stage loads; then the
        /// host's buffered RPCs arrive: its four players, the spawn requests, the first turn and the timer.
        /// </summary>
        public static MatchScene Client(string stage, string host, PlayerAvatar hostKind)
        {
            Scenes();
            PlayerConfig me = PlayerConfig.getIns();
            (ServerLogic.vsNombre, me.usuarioVsNombre, me.usuarioNombre) = (me.usuarioNombre, me.usuarioNombre, host);
            Network.Connect(Host.AddMasterServerHost(new HostData { gameType = GameType, gameName = host, comment = hostKind.ToString(), connectedPlayers = 1, playerLimit = 2 }).guid);
            var match = new MatchScene { Level = Level.Build(), Stage = Map(stage) };
            Host.Frame();
            Spawn(match.View, hostKind);
            for (int i = 0; i < 4; i++)
                Host.DeliverRPC(match.View, "SpawnOponentPlayerRPC", match.Level.SpawnPoints[2 * i + 1].transform.position.x, match.Level.Ground + 2);
            Host.DeliverRPC(match.View, "controlledPlayer", 1, 0);
            Host.DeliverRPC(match.View, "StartTimer");
            Host.Frame();
            return match;
        }

        /// <summary>Whose turn the server last gave: (team, index); team 1 is the server's.</summary>
        public static (int team, int index) Turn => GameTest.Sent("controlledPlayer").Select(r => ((int)r.args[0], (int)r.args[1])).Last();

        /// <summary>The player whose turn it is ends it: the server's own with Tab, the other side's by telling the server (restartTimerNow).</summary>
        public void EndTurn()
        {
            if (Turn.team == 1) TurnScene.Tab();
            else Host.DeliverRPC(View, "restartTimerNow");
            Host.Frame();
        }

        /// <summary>Ends turns until the condition holds, at most 40 of them.</summary>
        public void EndTurnsUntil(System.Func<bool> done)
        {
            for (int n = 0; n < 40 && !done(); n++) EndTurn();
        }

        /// <summary>The stage's map object, as each stage scene holds it ("Asteroide" only marks the space stage).</summary>
        public static GameObject Map(string stage)
        {
            var map = new GameObject(stage);
            GameObject Part(string name, params System.Type[] components) => Level.Make(name, map.transform, Vector3.zero, true, components);
            PascuaCloudController Cloud(string name) => Part(name, typeof(SpriteRenderer), typeof(PascuaCloudController)).GetComponent<PascuaCloudController>();
            switch (stage)
            {
                case "Atlantis":
                    var sea = map.AddComponent<AtlantisController>();
                    (sea.caustics, sea.backgroundUnderwater) = (Part("Caustics", typeof(SpriteRenderer)), Part("FondoBajoAgua", typeof(SpriteRenderer)));
                    (sea.background, sea.playableGround) = (Part("Fondo", typeof(SpriteRenderer)), Part("Atlantis_PL", typeof(SpriteRenderer)));
                    sea.frontier = Part("Atlantis_U_Frontier");
                    sea.frontier.transform.position = new Vector3(0, -10.2f);
                    sea.caustics.GetComponent<SpriteRenderer>().enabled = sea.backgroundUnderwater.GetComponent<SpriteRenderer>().enabled = false;
                    break;
                case "Pascua":
                case "Sahara":
                    var stageEvent = map.AddComponent<PascuaController>();
                    if (stage == "Pascua") stageEvent.volcan = Part("Volcan", typeof(MeshRenderer), typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
                    (stageEvent.cloudG1, stageEvent.cloudG2) = (Cloud("Nubes1"), Cloud("Nubes2"));
                    break;
            }
            return map;
        }

        /// <summary>The "Loading" scene holds LoadingLevel; the other scenes the match moves to are only recorded.</summary>
        static void Scenes() => Host.OnSceneLoad = scene =>
        {
            if (scene == "Loading") new GameObject("Loading").AddComponent<LoadingLevel>();
        };

        /// <summary>The lobby: the menu scene signed in, with the character picker, MainMenu's ChosenInfo and the "loading" sign.</summary>
        public static (MenuScene menu, MainMenu lobby, MenuScene.CustomisationUI looks) Lobby(string user, string password)
        {
            var menu = new MenuScene();
            MenuScene.CustomisationUI looks = menu.Customisation();
            MenuScene.UI<Transform>("loading", menu.control.transform, false);
            MainMenu lobby = Camera.main.GetComponent<MainMenu>();
            lobby.info = looks.chosen;
            menu.SignIn(user, password);
            Host.Run(3);   // the sign-in opens the multiplayer panel (with the favourite character)
            Scenes();
            return (menu, lobby, looks);
        }
    }
}
