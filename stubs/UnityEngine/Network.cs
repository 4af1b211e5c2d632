// Stand-in of Unity 5's legacy networking (Network, NetworkView, NetworkViewID, NetworkPlayer, RPCMode,
// MasterServer, HostData and their enums), in-process: this program is one peer and the host plays the
// other (see HostNetwork.cs). RPCs meant for the other peer go to an outbox the host reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client }
    public enum NetworkConnectionError { NoError, ConnectionFailed }
    public enum NetworkDisconnection { LostConnection, Disconnected }
    public enum RPCMode { Server, Others, All, OthersBuffered }

    public struct NetworkPlayer
    {
        internal readonly int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
        public override bool Equals(object o) => o is NetworkPlayer p && p.index == index;
        public override int GetHashCode() => index;
        public override string ToString() => index.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Owner (a player's index) and a number unique in this run; the default value is unassigned.</summary>
    public struct NetworkViewID
    {
        internal readonly int owner, number;
        internal NetworkViewID(int owner, int number) { this.owner = owner; this.number = number; }
        public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.owner == b.owner && a.number == b.number;
        public static bool operator !=(NetworkViewID a, NetworkViewID b) => !(a == b);
        public override bool Equals(object o) => o is NetworkViewID v && v == this;
        public override int GetHashCode() => owner * 397 ^ number;
        public override string ToString() => "ViewID " + number + " " + owner;
    }

    public sealed class NetworkView : Behaviour
    {
        // Like a view placed in a scene, a new view has an id of its own until one is set.
        NetworkViewID id = Network.NextViewID(0);

        public NetworkViewID viewID { get => id; set => id = value; }

        public void RPC(string name, RPCMode mode, params object[] args) => Network.Send(this, name, mode, args ?? new object[0]);
    }

    public sealed class HostData
    {
        public string gameType = "";
        public string gameName = "";
        public string comment = "";
        public string guid = "";
        public int connectedPlayers;
        public int playerLimit;
    }

    public static class Network
    {
        internal const int ServerIndex = 0, ClientIndex = 1;
        internal const string OwnGuid = "this-program";

        static int nextView;
        internal static int maxConnections;
        internal static bool peerConnected;
        internal static HostData connectedHost;
        static string connectingTo;
        internal static readonly HashSet<int> sendingDisabled = new HashSet<int>();
        internal static readonly List<Host.SentRPC> outbox = new List<Host.SentRPC>();
        internal static readonly Queue<(NetworkView view, NetworkViewID id, string method, object[] args)> incoming = new Queue<(NetworkView, NetworkViewID, string, object[])>();
        static readonly Dictionary<(Type, string, int), MethodInfo> rpcMethods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool queueRunning = true;

        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer => peerType == NetworkPeerType.Server;
        public static bool isClient => peerType == NetworkPeerType.Client;
        /// <summary>The server is player 0, a client player 1; -1 while not connected.</summary>
        public static NetworkPlayer player => new NetworkPlayer(isServer ? ServerIndex : isClient ? ClientIndex : -1);
        public static string natFacilitatorIP { get; set; } = "";
        public static int natFacilitatorPort { get; set; }

        /// <summary>While false, RPCs from the other peer wait; setting it true delivers them in order.</summary>
        public static bool isMessageQueueRunning
        {
            get => queueRunning;
            set { queueRunning = value; while (queueRunning && incoming.Count > 0) Deliver(incoming.Dequeue()); }
        }

        /// <summary>False: the peers meet in this one program, with no address of their own (so MainMenu asks for NAT).</summary>
        public static bool HavePublicAddress() => false;

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            peerType = NetworkPeerType.Server;
            maxConnections = connections;
            peerConnected = false;
            Engine.BroadcastAll("OnServerInitialized");
            return NetworkConnectionError.NoError;
        }

        /// <summary>Only starts connecting: the next frame connects (FinishConnect), as in Unity the answer comes frames later.</summary>
        public static NetworkConnectionError Connect(string guid)
        {
            connectingTo = guid;
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Run at the start of a frame: connects to the host Connect was given, if the master server lists it
        /// (OnConnectedToServer); an unknown guid fails (OnFailedToConnect).
        /// </summary>
        internal static void FinishConnect()
        {
            if (connectingTo == null) return;
            HostData target = MasterServer.others.FirstOrDefault(h => h.guid == connectingTo);
            connectingTo = null;
            if (target == null)
            {
                Engine.BroadcastAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
                return;
            }
            peerType = NetworkPeerType.Client;
            connectedHost = target;
            target.connectedPlayers++;
            Engine.BroadcastAll("OnConnectedToServer");
        }

        public static void Disconnect()
        {
            connectingTo = null;
            if (peerType == NetworkPeerType.Disconnected) return;
            Dropped();
            Engine.BroadcastAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }

        /// <summary>The connection is gone: no peer, no waiting messages.</summary>
        internal static void Dropped()
        {
            if (connectedHost != null) connectedHost.connectedPlayers--;
            if (peerConnected && MasterServer.registered != null) MasterServer.registered.connectedPlayers--;
            connectedHost = null;
            peerConnected = false;
            peerType = NetworkPeerType.Disconnected;
            incoming.Clear();
        }

        public static NetworkViewID AllocateViewID() => NextViewID(player.index);
        internal static NetworkViewID NextViewID(int owner) => new NetworkViewID(owner, ++nextView);

        public static void SetSendingEnabled(int group, bool enabled)
        {
            if (enabled) sendingDisabled.Remove(group); else sendingDisabled.Add(group);
        }

        /// <summary>Drops the buffered RPCs sent through the view (kept for players who join later).</summary>
        public static void RemoveRPCs(NetworkViewID viewID) => outbox.RemoveAll(r => r.buffered && r.viewID == viewID);

        // ---- RPCs ----
        /// <summary>
        /// All runs here at once, Server runs here on the server; what the other peer gets (All, Others,
        /// OthersBuffered, Server from a client) goes to the outbox, unless sending for group 0 is off.
        /// Not connected, only the local part of All runs.
        /// </summary>
        internal static void Send(NetworkView view, string method, RPCMode mode, object[] args)
        {
            bool local = mode == RPCMode.All || mode == RPCMode.Server && isServer;
            bool remote = peerType != NetworkPeerType.Disconnected && !(mode == RPCMode.Server && isServer) && !sendingDisabled.Contains(0);
            if (remote)
                outbox.Add(new Host.SentRPC(view.viewID, view.gameObject.name, method, mode, (object[])args.Clone()));
            if (local) Invoke(view, method, args);
        }

        internal static void Receive(NetworkView view, NetworkViewID id, string method, object[] args)
        {
            incoming.Enqueue((view, id, method, args ?? new object[0]));
            while (queueRunning && incoming.Count > 0) Deliver(incoming.Dequeue());
        }

        static void Deliver((NetworkView view, NetworkViewID id, string method, object[] args) m)
        {
            NetworkView view = m.view ?? FindView(m.id);
            if (view == null) { Debug.LogWarning("no view " + m.id + " for the RPC " + m.method); return; }
            Invoke(view, m.method, m.args);
        }

        internal static NetworkView FindView(NetworkViewID id) =>
            Engine.Live().SelectMany(g => g.GetComponents<NetworkView>()).FirstOrDefault(v => v.viewID == id);

        /// <summary>Runs the [RPC] method of that name and parameter count on every script of the view's object.</summary>
        static void Invoke(NetworkView view, string method, object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour b in view.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = FindRPC(b.GetType(), method, args.Length);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] values = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
                try { m.Invoke(b, values); }
                catch (TargetInvocationException e) { Host.Report(e.InnerException); }
                catch (ArgumentException e) { Host.Report(e); }
            }
            if (!found) Debug.LogError("no [RPC] method " + method + " on " + view.gameObject.name);
        }

        static MethodInfo FindRPC(Type type, string name, int count)
        {
            if (rpcMethods.TryGetValue((type, name, count), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count && x.IsDefined(typeof(RPC)));
            return rpcMethods[(type, name, count)] = m;
        }

        static object Convert(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) || !type.IsPrimitive || !(value is IConvertible) ? value
            : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

        internal static void Reset()
        {
            peerType = NetworkPeerType.Disconnected;
            nextView = 0; maxConnections = 0; peerConnected = false; connectedHost = null; connectingTo = null; queueRunning = true;
            natFacilitatorIP = ""; natFacilitatorPort = 0;
            sendingDisabled.Clear(); outbox.Clear(); incoming.Clear();
            MasterServer.Reset();
        }
    }

    /// <summary>The master server, in-process: the host registered by this program and those of other machines.</summary>
    public static class MasterServer
    {
        internal static readonly List<HostData> others = new List<HostData>();
        internal static HostData registered;
        static string requestedType;

        public static string ipAddress { get; set; } = "";
        public static int port { get; set; }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer) { Debug.LogError("RegisterHost: not a server"); return; }
            registered = new HostData
            {
                gameType = gameTypeName, gameName = gameName, comment = comment, guid = Network.OwnGuid,
                connectedPlayers = Network.peerConnected ? 2 : 1, playerLimit = Network.maxConnections + 1,
            };
        }

        public static void UnregisterHost() => registered = null;
        public static void RequestHostList(string gameTypeName) => requestedType = gameTypeName;

        /// <summary>The hosts of the last requested game type (this program's own included).</summary>
        public static HostData[] PollHostList() =>
            others.Append(registered).Where(h => h != null && requestedType != null && h.gameType == requestedType).ToArray();

        internal static void Reset()
        {
            others.Clear(); registered = null; requestedType = null;
            ipAddress = ""; port = 0;
        }
    }
}
