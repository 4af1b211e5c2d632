// Test base: a fresh engine stand-in, fresh game statics and (on demand) a fresh game server stand-in
// that the game's fixed URLs reach through HttpClient.DefaultProxy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class GameTest : IDisposable
    {
        static readonly List<(FieldInfo field, object value)> initialStatics = SnapshotStatics();
        WebApplication server;

        protected GameTest()
        {
            Host.Reset();
            foreach (var (field, value) in initialStatics)
                field.SetValue(null, value is ICollection c ? CopyOf(c) : value);
        }

        /// <summary>Starts the game server stand-in on a free loopback port and points the game's URLs at it.</summary>
        protected GameServer.Store StartServer()
        {
            server = GameServer.App.Start("http://127.0.0.1:0");
            string url = server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            HttpClient.DefaultProxy = new WebProxy(url);
            return GameServer.App.Store;
        }

        public void Dispose()
        {
            Host.Reset();
            server?.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>A GameObject in the scene with the given components.</summary>
        protected static GameObject Make(string name, params Type[] components) => new GameObject(name, components);

        protected static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>The RPCs this side sent to the other, by method name.</summary>
        public static List<Host.SentRPC> Sent(string method) => Host.Outbox.Where(r => r.method == method).ToList();

        protected static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));

        static List<(FieldInfo, object)> SnapshotStatics()
        {
            var list = new List<(FieldInfo, object)>();
            foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<")) list.Add((f, f.GetValue(null) is ICollection c ? CopyOf(c) : f.GetValue(null)));
            }
            return list;
        }

        static object CopyOf(ICollection c) => c is Array a ? a.Clone() : Activator.CreateInstance(c.GetType(), c);
    }
}
