// Stand-in for Mirror's NetworkBehaviour: the network state of its object's NetworkIdentity, the
// OnStart*/OnStop* virtuals, and [SyncVar] hooks: once a frame each watched field is compared with
// the value last seen and its hook is called with (old, new) on a change, as a client would on an update.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    [RequireComponent(typeof(NetworkIdentity))]
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>A NetworkBehaviour reference as a SyncVar holds it: its object's netId and component index.</summary>
        public struct NetworkBehaviourSyncVar
        {
            public uint netId;
            public int componentIndex;

            public NetworkBehaviourSyncVar(uint netId, int componentIndex)
            {
                this.netId = netId;
                this.componentIndex = componentIndex;
            }
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, (FieldInfo field, MethodInfo hook)[]> syncVarsByType = new Dictionary<Type, (FieldInfo, MethodInfo)[]>();

        private NetworkIdentity identity;
        private object[] syncVarValues;

        public NetworkIdentity netIdentity => identity ??= GetComponent<NetworkIdentity>();

        public uint netId => netIdentity != null ? netIdentity.netId : 0;

        public bool isClient => netIdentity != null && netIdentity.isClient;

        public bool hasAuthority => netIdentity != null && netIdentity.hasAuthority;

        public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;

        internal int ComponentIndex => Array.IndexOf(netIdentity.NetworkBehaviours, this);

        public virtual void OnStartServer() { }
        public virtual void OnStopServer() { }
        public virtual void OnStartClient() { }
        public virtual void OnStopClient() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual void OnStartAuthority() { }
        public virtual void OnStopAuthority() { }

        internal void SnapshotSyncVars()
        {
            syncVarValues = SyncVars().Select(syncVar => syncVar.field.GetValue(this)).ToArray();
        }

        /// <summary>Calls the hook of each SyncVar whose value changed since last seen (on a client).</summary>
        internal void CheckSyncVars()
        {
            (FieldInfo field, MethodInfo hook)[] syncVars = SyncVars();
            for (int i = 0; i < syncVars.Length; i++)
            {
                object value = syncVars[i].field.GetValue(this);
                object oldValue = syncVarValues[i];
                if (Equals(value, oldValue))
                {
                    continue;
                }
                syncVarValues[i] = value;
                if (isClient && syncVars[i].hook != null)
                {
                    syncVars[i].hook.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new[] { oldValue, value }, null);
                }
            }
        }

        /// <summary>The [SyncVar] fields of this type (private ones of base classes too) with their hooks.</summary>
        private (FieldInfo field, MethodInfo hook)[] SyncVars()
        {
            Type type = GetType();
            if (!syncVarsByType.TryGetValue(type, out (FieldInfo field, MethodInfo hook)[] syncVars))
            {
                List<(FieldInfo, MethodInfo)> found = new List<(FieldInfo, MethodInfo)>();
                for (Type t = type; t != typeof(NetworkBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Members))
                    {
                        SyncVarAttribute attribute = field.GetCustomAttribute<SyncVarAttribute>();
                        if (attribute != null)
                        {
                            found.Add((field, string.IsNullOrEmpty(attribute.hook) ? null : FindHook(type, attribute.hook)));
                        }
                    }
                }
                syncVars = found.ToArray();
                syncVarsByType[type] = syncVars;
            }
            return syncVars;
        }

        private static MethodInfo FindHook(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo hook = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 2);
                if (hook != null)
                {
                    return hook;
                }
            }
            Debug.LogError($"SyncVar hook {name} not found on {type.Name}");
            return null;
        }
    }
}
