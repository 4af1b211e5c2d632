// Jobs 12 to 18: the online match, through the game's own classes, one program being one peer and the
// test playing the other one through the network stand-in (MatchScene).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MatchTests : GameTest
    {
        // Job 12: "create" hosts a game: the character's use is recorded, the server starts, the game is listed
        // with the user and the character, and Loading takes the host to its character's stage.
        [Fact]
        public void HostingAGameLoadsTheStageOfTheCharacter()
        {
            GameServer.Store server = StartServer();
            var (menu, lobby, looks) = MatchScene.Lobby("foca", "1234");
            looks.characters.loadCharacter(1);   // Taco
            menu.data.AccesoriosCargados = false;   // the accessories still on their way
            lobby.create();
            Assert.False(looks.Character("Taco").gameObject.activeSelf);
            Assert.True(menu.control.transform.FindChild("loading").gameObject.activeSelf);
            Host.Run(6);
            menu.data.AccesoriosCargados = true;
            Assert.True(Host.RunUntil(() => Network.isServer, 8));
            Assert.Equal(2, server.ByName("foca").Character);
            HostData game = Host.RegisteredHost;
            Assert.Equal((MatchScene.GameType, "foca", "Tako"), (game.gameType, game.gameName, game.comment));
            Assert.Equal(("Create", PlayerAvatar.Tako), (PlayerConfig.getIns().action, PlayerConfig.getIns().selectedPlayer));
            Host.Frames(2);
            Assert.Equal(new[] { "Loading", "Pascua" }, Host.ScenesLoaded);

            foreach (var (avatar, stage) in new[] { (PlayerAvatar.Foca, "Atlantis"), (PlayerAvatar.Perro, "Sahara") })
            {
                PlayerConfig.getIns().selectedPlayer = avatar;
                Host.LoadScene("Loading");
                Host.Frame();
                Assert.Equal(stage, Host.LoadedScene);
            }
            NoErrors();
        }

        // Job 13: the lobby lists the registered games, a join button for a free one and "jugando ahora!" for a
        // full one; joining connects and Loading takes the player to the host's stage.
        [Fact]
        public void JoiningAListedGameLoadsTheHostsStage()
        {
            GameServer.Store server = StartServer();
            var (menu, lobby, looks) = MatchScene.Lobby("tako", "tako1");
            looks.characters.loadCharacter(2);   // Perro
            Host.AddMasterServerHost(new HostData { gameType = MatchScene.GameType, gameName = "ana", comment = "Foca", connectedPlayers = 2, playerLimit = 2 });
            HostData free = Host.AddMasterServerHost(new HostData { gameType = MatchScene.GameType, gameName = "perro", comment = "Perro", connectedPlayers = 1, playerLimit = 2 });
            Host.AddMasterServerHost(new HostData { gameType = "OtroJuego", gameName = "luis", comment = "Tako", connectedPlayers = 1, playerLimit = 2 });
            Host.AddMasterServerHost(new HostData { gameType = MatchScene.GameType, gameName = "mar", comment = "Foca", connectedPlayers = 1, playerLimit = 2 });
            lobby.canShow = true;
            Host.Frame();
            Assert.Equal(new[] { "ana", "jugando ahora!", "perro", "Perro", "mar", "Foca" }, Host.GuiLabels);
            Assert.Equal(2, Host.GuiButtons.Count);

            Host.PressGuiButton(0);   // the first free game; the connection comes a frame later
            Host.Frames(2);
            Assert.Same(free, Host.ConnectedHost);
            Assert.Equal(2, free.connectedPlayers);
            Assert.Equal(("perro", "tako", "tako"), (PlayerConfig.getIns().usuarioNombre, PlayerConfig.getIns().usuarioVsNombre, ServerLogic.vsNombre));
            Assert.Equal("Connect Perro", PlayerConfig.getIns().action);
            Assert.False(Network.isMessageQueueRunning);   // held until the stage has loaded
            Assert.False(looks.Character("Perro").gameObject.activeSelf);
            Assert.True(menu.control.transform.FindChild("loading").gameObject.activeSelf);
            Assert.True(Host.RunUntil(() => Host.ScenesLoaded.Count == 2, 5));
            Assert.Equal(new[] { "Loading", "Sahara" }, Host.ScenesLoaded);
            Assert.Equal(3, server.ByName("tako").Character);
            Assert.Equal(PlayerAvatar.Perro, PlayerConfig.getIns().selectedPlayer);
            NoErrors();
        }

        // Job 14: the server spawns both sides, waits for the other's players, alternates the turns, skips a
        // lost one, fires the stage's event and a power-up every 10 to 19 turns, and plays on to a win.
        [Fact]
        public void ServerRunsTheTurnsToAWin()
        {
            GameServer.Store server = StartServer();
            MatchScene.Player(server, "foca", PlayerAvatar.Foca);
            MatchScene match = MatchScene.Server("Atlantis");

            // Four players here and four asked of the client, each on a spawn point of its own; no turn before the client's arrive.
            float[] spawns = match.Level.SpawnPoints.Select(s => s.transform.position.x).ToArray();
            float[] xs = Level.Players.Select(p => p.transform.position.x).Concat(Sent("SpawnOponentPlayerRPC").Select(r => (float)r.args[0])).ToArray();
            Assert.Equal(8, xs.Length);
            Assert.Equal(8, xs.Distinct().Count());
            Assert.All(xs, x => Assert.Contains(x, spawns));
            Assert.Equal(4, Sent("SpawnNetworkPlayer").Count);
            Assert.True(MatchScene.Waiting.enabled);
            Assert.Empty(Sent("controlledPlayer"));

            match.Join("tako", PlayerAvatar.Tako);
            Assert.False(MatchScene.Waiting.enabled);
            Assert.Equal(4, MatchScene.Theirs.Count);
            Assert.Single(Sent("StartTimer"));
            // The queue alternates the sides and walks through each side's players.
            var turns = new List<(int, int)> { MatchScene.Turn };
            for (int i = 0; i < 7; i++) { match.EndTurn(); turns.Add(MatchScene.Turn); }
            int first = turns[0].Item1;
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (i % 2 == 0 ? first : 3 - first, i / 2)), turns);
            Assert.Equal(8, Sent("StartTimer").Count);
            Assert.Equal(Level.Players.Select((p, i) => MatchScene.Turn == (1, i)), Level.Players.Select(p => p.isControlled));

            // A lost turn: the server's player is passed over at once, and only the next one gets the timer.
            match.EndTurnsUntil(() => MatchScene.Turn.team == 2);
            int lost = MatchScene.Turn.index + (first == 2 ? 0 : 1);
            GameManager.setTurnLost(GameManager.localPlayers[lost % 4]);
            int timers = Sent("StartTimer").Count;
            match.EndTurn();
            Assert.Equal(new object[] { 1, lost % 4 }, Sent("controlledPlayer")[^2].args);
            Assert.Equal(2, MatchScene.Turn.team);
            Assert.Equal(timers + 1, Sent("StartTimer").Count);
            Assert.DoesNotContain(Level.Players, p => p.isControlled);

            // Atlantis sinks after 10 to 19 turns, then rises after as many again; a power-up falls as often.
            var sea = match.Stage.GetComponent<AtlantisController>();
            int Turns() => Sent("controlledPlayer").Count - 1;
            Assert.True(Turns() < 10);
            match.EndTurnsUntil(() => sea.isUnderWater);
            Assert.InRange(Turns(), 10, 19);
            Assert.Single(Sent("sendSinkUnsinkRPC"));
            Host.Run(3.5f);
            Assert.True(sea.caustics.GetComponent<SpriteRenderer>().enabled);
            Assert.InRange(sea.frontier.transform.position.y, 9.9f, 10.2f);
            int sunk = Turns();
            match.EndTurnsUntil(() => !sea.isUnderWater);
            Assert.InRange(Turns() - sunk, 10, 19);
            Host.Run(3.5f);
            Assert.Equal(-10.2f, sea.frontier.transform.position.y, 3);
            Assert.NotEmpty(Sent("insPowerUpRPC"));
            Assert.NotNull(GameObject.Find("PowerUp(Clone)"));

            // The client's players all go (its GameManager.removePlayer tells the server): the server has won.
            for (int i = 0; i < 4; i++)
            {
                Host.DeliverRPC(match.View, "removePLayerLogicRPC", i);
                Host.DeliverRPC(match.View, "removePLayerRPC", i);
            }
            Host.Frame();
            Assert.True(MatchScene.Stamps.FindChild("Invasor").gameObject.activeSelf && MatchScene.Stamps.FindChild("Panel").gameObject.activeSelf);
            Assert.Single(Sent("sendDerrotaRPC"));
            Assert.True(Host.RunUntil(() => server.ByName("foca").Invasions == 21, 5));
            Assert.Equal((12, 7), (server.ByName("foca").Conquests, server.ByName("foca").Defeats));
            // After the result screen both go on to the asteroid.
            Host.Run(6.5f);
            Assert.Single(Sent("sendGoToAsteroidRPC"));
            Assert.Equal(new[] { "Loading", "Asteroide" }, Host.ScenesLoaded);
            NoErrors();
        }

        // Job 15: the first timer shows the versus intro and a 5 to 1 count, then counts 30 down; at 0 the server passes the turn.
        [Fact]
        public void TurnTimerRunsOutAndTheServerPassesTheTurn()
        {
            MatchScene.Player(null, "foca", PlayerAvatar.Foca);
            MatchScene match = MatchScene.Server("Pascua").Join("tako", PlayerAvatar.Tako);
            HUDController hud = MatchScene.Hud;
            Transform black = hud.transform.FindChild("Black");
            Text Label(Transform t, string name) => t.FindChild(name).GetComponent<Text>();
            Assert.True(black.gameObject.activeSelf);
            Assert.Equal(("foca", "tako"), (Label(black, "MsjP1").text, Label(black, "MsjP2").text));

            var count = new List<string>();
            Assert.True(Host.RunUntil(() =>
            {
                string t = Label(black, "time").text;
                if (black.gameObject.activeSelf && t != "" && (count.Count == 0 || count[^1] != t)) count.Add(t);
                return hud.running;
            }, 12));
            Assert.Equal(new[] { "5", "4", "3", "2", "1", "go!" }, count);
            Assert.False(black.gameObject.activeSelf);
            Assert.True(hud.transform.FindChild("Text").gameObject.activeSelf && hud.transform.FindChild("Image").gameObject.activeSelf);
            Host.Frame();
            Assert.Equal("30", hud.Timer.text);
            Host.Run(10);
            Assert.Equal("20", hud.Timer.text);

            var turn = MatchScene.Turn;
            Assert.True(Host.RunUntil(() => MatchScene.Turn != turn, 21));
            Assert.Equal("0", hud.Timer.text);
            Assert.Equal(2, Sent("StartTimer").Count);
            Assert.Equal(3 - turn.team, MatchScene.Turn.team);
            // Later turns only flash "Msj" before the 30 seconds start again.
            Assert.True(Host.RunUntil(() => hud.running, 3));
            Assert.False(black.gameObject.activeSelf);
            Host.Frame();
            Assert.Equal("30", hud.Timer.text);
            // A pass by Tab in the countdown's last second leaves the next player its whole turn.
            float start = hud.StartTime;
            match.EndTurn();   // (2, 0) passes; the server's (1, 1) has the turn
            Assert.True(Host.RunUntil(() => hud.StartTime > start, 3));
            Host.Run(29.2f);
            Assert.Equal("1", hud.Timer.text);
            match.EndTurn();
            var next = MatchScene.Turn;
            Host.Run(29);
            Assert.Equal(next, MatchScene.Turn);
            NoErrors();
        }

        // Job 16: the second stage, after the client won the first: the server loses its last player, stamps
        // "Conquistado", counts a defeat and both go to the menu; the client, told it won, stamps "Conquista"
        // and counts a conquest.
        [Fact]
        public void SecondDefeatStampsConquestAndSendsBothToTheMenu()
        {
            GameServer.Store server = StartServer();
            MatchScene.Player(server, "foca", PlayerAvatar.Foca);
            PlayerConfig.getIns().consecutiveLooses = 1;
            MatchScene match = MatchScene.Server("Asteroide").Join("tako", PlayerAvatar.Tako);
            foreach (PlayerController p in Level.Players) p.transform.position = new Vector3(30, 0);   // blown out of the stage
            Host.Frames(2);
            Assert.DoesNotContain(GameManager.localPlayers, p => p.activeSelf);
            Assert.Equal(4, Sent("removePLayerRPC").Count);
            Assert.Single(Sent("sendGanadaRPC"));
            Assert.True(Host.RunUntil(() => server.ByName("foca").Defeats == 8, 5));
            Assert.True(MatchScene.Stamps.FindChild("Conquistado").gameObject.activeSelf && MatchScene.Stamps.FindChild("Panel").gameObject.activeSelf);
            Assert.False(MatchScene.Stamps.FindChild("Invadido").gameObject.activeSelf);
            Host.Run(6.5f);
            Assert.Single(Sent("sendGoToMenuRPC"));
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Null(Host.RegisteredHost);
            Assert.Equal(new[] { "Loading", "Retos" }, Host.ScenesLoaded);   // LoadingLevel's "Menu" is the Retos scene
            Assert.Equal((12, 20, 8), (server.ByName("foca").Conquests, server.ByName("foca").Invasions, server.ByName("foca").Defeats));

            // The same moment on the client, which won the first stage.
            MatchScene.Player(server, "tako", PlayerAvatar.Tako);
            (PlayerConfig.getIns().consecutiveWins, PlayerConfig.getIns().consecutiveLooses) = (1, 0);
            match = MatchScene.Client("Asteroide", "foca", PlayerAvatar.Foca);
            Host.DeliverRPC(match.View, "sendGanadaRPC");
            Assert.True(MatchScene.Stamps.FindChild("Conquista").gameObject.activeSelf && MatchScene.Stamps.FindChild("Panel").gameObject.activeSelf);
            Assert.True(Host.RunUntil(() => server.ByName("tako").Conquests == 41, 5));
            Host.DeliverRPC(match.View, "sendGoToMenuRPC");
            Host.Frames(2);
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Equal(new[] { "Loading", "Retos", "Loading", "Retos" }, Host.ScenesLoaded);
            Assert.Equal((41, 55, 10), (server.ByName("tako").Conquests, server.ByName("tako").Invasions, server.ByName("tako").Defeats));
            NoErrors();
        }

        // Job 17: Escape opens the leave dialog; NO closes it; Abandonar leaves the game for the menu. The host,
        // seeing its peer go, goes to the menu as well and takes its game off the list.
        [Fact]
        public void LeavingTheMatchSendsBothPeersToTheMenu()
        {
            MatchScene.Player(null, "tako", PlayerAvatar.Tako);
            MatchScene.Client("Pascua", "foca", PlayerAvatar.Foca);
            ButtonInventory pad = MatchScene.Hud.GetComponent<ButtonInventory>();
            Host.PressKey(KeyCode.Escape);
            Host.Frame(Time.fixedDeltaTime);
            Host.ReleaseKey(KeyCode.Escape);
            Assert.True(MatchScene.Abandonar.enabled);
            Assert.False(pad.GetComponent<AppearButton>().hudEnabled);
            MatchScene.Abandonar.GetComponent<AbandonarPartida>().NO();
            Assert.False(MatchScene.Abandonar.enabled);
            Assert.True(pad.GetComponent<AppearButton>().hudEnabled);
            Host.Frame();

            Assert.Equal(4, Sent("SpawnNetworkPlayer").Count);
            MatchScene.Abandonar.GetComponent<AbandonarPartida>().Abandonar();
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Empty(GameManager.localPlayers);
            Assert.Empty(Sent("SpawnNetworkPlayer"));   // its buffered players are withdrawn
            Host.Frame();
            Assert.Equal("Menu", Host.LoadedScene);
            Assert.Empty(Object.FindObjectsOfType(typeof(PlayerController)));

            MatchScene.Player(null, "foca", PlayerAvatar.Foca);
            MatchScene.Server("Atlantis").Join("tako", PlayerAvatar.Tako);
            Assert.NotNull(Host.RegisteredHost);
            Host.PeerDisconnected();
            Host.Frame();
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            Assert.Null(Host.RegisteredHost);
            Assert.Equal(new[] { "Menu", "Menu" }, Host.ScenesLoaded);
            Assert.Empty(Object.FindObjectsOfType(typeof(PlayerController)));
            NoErrors();
        }

        // Job 18: each mirror of the other side's players (a Foca, a Perro, two Takos) applies what a
        // PlayerController sends (position, aim, animation, health, skin) for the player whose id the RPC
        // carries; this side's own players (Focas) play the senders.
        [Fact]
        public void MirrorsFollowTheRPCsOfTheirPlayer()
        {
            MatchScene.Player(null, "foca", PlayerAvatar.Foca, "Chullo");
            MatchScene match = MatchScene.Server("Pascua").Join("tako", PlayerAvatar.Foca, PlayerAvatar.Perro, PlayerAvatar.Tako);
            ButtonInventory pad = MatchScene.Hud.GetComponent<ButtonInventory>();
            string[] aimBones = { "Brazo", "manga 2", "pecho_apuntar" };   // the default aim bone of Foca, Perro, Tako
            int delivered = 0;
            for (int k = 0; k < 3; k++)   // on its turn, each of the first three walks, aims down and takes a hit
            {
                match.EndTurnsUntil(() => MatchScene.Turn == (1, k));
                pad.ToRight(); Host.Run(0.5f); pad.stopRight();
                pad.ToDown(); Host.Run(0.2f * (k + 1)); pad.stopDown();
                Level.Players[k].doDamage(10 * (k + 1));
                Host.Run(1);
                // Every mirror gets all that this side's players sent since; each applies what carries its own id.
                List<Host.SentRPC> sent = Host.Outbox.Skip(delivered).Where(r => r.gameObject == "PlayerFoca(Clone)").ToList();
                delivered = Host.Outbox.Count;
                foreach (RemotePlayerController other in MatchScene.Theirs)
                    foreach (Host.SentRPC r in sent) Host.DeliverRPC(other.GetComponent<NetworkView>(), r.method, r.args);
                Host.Frame();
                RemotePlayerController mirror = MatchScene.Theirs[k];
                object Last(string method) => sent.Last(r => r.method == method && (int)r.args[^1] == k).args[0];
                Assert.Equal(Last("sendPlayerAnimState"), mirror.getState());
                Assert.Equal((float)Last("sendAimRotation"), mirror.spine.skeleton.FindBone(aimBones[k]).Rotation);
                Assert.Equal("Foca_Chullo", mirror.spine.skeleton.skin.name);
            }
            for (int k = 0; k < 4; k++)
            {
                Assert.Equal(Level.Players[k].transform.position, MatchScene.Theirs[k].transform.position);
                Assert.Equal(k < 3 ? (90 - 10 * k).ToString() : "100", MatchScene.Theirs[k].lifemesh.text);
            }
            NoErrors();
        }
    }
}
