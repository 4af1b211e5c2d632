// The host API's network part (the stand-in's own, not Unity's): the host plays the other peer of a
// two-player match: it reads the RPCs this program sent, delivers RPCs as the other peer would,
// connects and drops that peer, and registers other machines' games with the master server.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>An RPC this program sent to the other peer.</summary>
        public sealed class SentRPC
        {
            public NetworkViewID viewID { get; }
            /// <summary>The name of the view's GameObject when it was sent.</summary>
            public string gameObject { get; }
            public string method { get; }
            public RPCMode mode { get; }
            public object[] args { get; }
            /// <summary>Kept for players who join later, until Network.RemoveRPCs drops it.</summary>
            public bool buffered => mode == RPCMode.OthersBuffered;

            internal SentRPC(NetworkViewID viewID, string gameObject, string method, RPCMode mode, object[] args)
            {
                this.viewID = viewID; this.gameObject = gameObject; this.method = method; this.mode = mode; this.args = args;
            }

            public override string ToString() => gameObject + "." + method + "(" + string.Join(", ", args) + ") " + mode;
        }

        /// <summary>The RPCs sent to the other peer, oldest first.</summary>
        public static IReadOnlyList<SentRPC> Outbox => Network.outbox;
        public static void ClearOutbox() => Network.outbox.Clear();

        /// <summary>The other peer's player: the client (1) when this program is the server, else the server (0).</summary>
        public static NetworkPlayer PeerPlayer => new NetworkPlayer(Network.isClient ? Network.ServerIndex : Network.ClientIndex);
        /// <summary>A view id as the other peer's Network.AllocateViewID gives (for its SpawnNetworkPlayer, say).</summary>
        public static NetworkViewID AllocatePeerViewID() => Network.NextViewID(PeerPlayer.index);

        /// <summary>Runs an RPC on the view as if the other peer had sent it (held while Network.isMessageQueueRunning is false).</summary>
        public static void DeliverRPC(NetworkView view, string method, params object[] args) => Network.Receive(view, view.viewID, method, args);
        /// <summary>As above, the view found by its id when the RPC is handled.</summary>
        public static void DeliverRPC(NetworkViewID viewID, string method, params object[] args) => Network.Receive(null, viewID, method, args);
        public static NetworkView FindView(NetworkViewID viewID) => Network.FindView(viewID);

        /// <summary>On the server: the other player connects (OnPlayerConnected).</summary>
        public static void PeerConnected()
        {
            if (!Network.isServer || Network.peerConnected) return;
            Network.peerConnected = true;
            if (MasterServer.registered != null) MasterServer.registered.connectedPlayers++;
            Engine.BroadcastAll("OnPlayerConnected", PeerPlayer);
        }

        /// <summary>The other peer goes away: OnPlayerDisconnected on the server, OnDisconnectedFromServer on a client.</summary>
        public static void PeerDisconnected()
        {
            if (Network.isServer && Network.peerConnected)
            {
                NetworkPlayer peer = PeerPlayer;
                if (MasterServer.registered != null) MasterServer.registered.connectedPlayers--;
                Network.peerConnected = false;
                Network.incoming.Clear();
                Engine.BroadcastAll("OnPlayerDisconnected", peer);
            }
            else if (Network.isClient)
            {
                Network.Dropped();
                Engine.BroadcastAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
            }
        }

        /// <summary>Another machine registers its game with the master server (a guid is made if it has none).</summary>
        public static HostData AddMasterServerHost(HostData host)
        {
            if (string.IsNullOrEmpty(host.guid)) host.guid = "peer-" + (MasterServer.others.Count + 1);
            MasterServer.others.Add(host);
            return host;
        }

        /// <summary>The game this program registered with MasterServer.RegisterHost, or null.</summary>
        public static HostData RegisteredHost => MasterServer.registered;
        /// <summary>The other machine's game this program connected to (Network.Connect), or null.</summary>
        public static HostData ConnectedHost => Network.connectedHost;
    }
}
