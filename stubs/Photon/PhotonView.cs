// Stand-in for PUN's PhotonView component (Photon.Pun).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// A networked object's identity. Offline every view is the local player's, and an RPC that
    /// reaches the local client calls the [PunRPC] methods of that name on this GameObject at once.
    /// </summary>
    public class PhotonView : MonoBehaviour
    {
        static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        static readonly Dictionary<string, List<MethodInfo>> rpcMethods = new Dictionary<string, List<MethodInfo>>();
        static int lastViewId = 1000;

        [NonSerialized]
        int viewId;
        [NonSerialized]
        Player owner;

        public object[] InstantiationData { get; set; }
        public Player Owner => owner ?? PhotonNetwork.LocalPlayer;
        public bool IsMine => Owner.IsLocal;

        /// <summary>A new view gets the next free id on first use; Find looks views up by it.</summary>
        public int ViewID
        {
            get
            {
                // PUN does not number a view on first read; its ids come from the scene or from
                // instantiation.
                if (viewId == 0)
                    ViewID = ++lastViewId;
                return viewId;
            }
            set
            {
                if (viewId != 0 && views.TryGetValue(viewId, out PhotonView old) && ReferenceEquals(old, this))
                    views.Remove(viewId);
                viewId = value;
                if (value != 0)
                    views[value] = this;
            }
        }

        public static PhotonView Find(int viewID)
        {
            return views.TryGetValue(viewID, out PhotonView view) && view != null ? view : null;
        }

        void Awake()
        {
            _ = ViewID;
        }

        void OnDestroy()
        {
            if (views.TryGetValue(viewId, out PhotonView view) && ReferenceEquals(view, this))
                views.Remove(viewId);
        }

        public void TransferOwnership(Player newOwner)
        {
            owner = newOwner;
        }

        /// <summary>The local client is everyone in the room and the master, so only Others skip it.</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // Nothing is buffered and nothing goes through a server, so every target except Others
            // and OthersBuffered runs the method at once. PUN keeps buffered calls for players who
            // join later and routes the ViaServer targets through the server.
            if (target != RpcTarget.Others && target != RpcTarget.OthersBuffered)
                ExecuteRpc(methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer != null && targetPlayer.IsLocal)
                ExecuteRpc(methodName, parameters);
        }

        /// <summary>
        /// Calls each [PunRPC] method of that name, on every MonoBehaviour here, whose parameters take
        /// the arguments; optional parameters past the arguments get their defaults.
        /// </summary>
        void ExecuteRpc(string methodName, object[] args)
        {
            args = args ?? new object[0];
            bool found = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
            {
                if (behaviour == null)
                    continue;
                foreach (MethodInfo method in RpcMethods(behaviour.GetType(), methodName))
                {
                    object[] call = FitArguments(method.GetParameters(), args);
                    if (call == null)
                        continue;
                    found = true;
                    try
                    {
                        method.Invoke(behaviour, call);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            if (!found)
                Debug.LogError("PhotonView with ID " + ViewID + " has no [PunRPC] method \"" + methodName + "\" that takes " + args.Length + " argument(s).");
        }

        static List<MethodInfo> RpcMethods(Type type, string methodName)
        {
            string cacheKey = type.AssemblyQualifiedName + ":" + methodName;
            if (rpcMethods.TryGetValue(cacheKey, out List<MethodInfo> list))
                return list;
            list = new List<MethodInfo>();
            var overridden = new HashSet<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name != methodName || !overridden.Add(method.GetBaseDefinition()))
                        continue;
                    if (Attribute.IsDefined(method, typeof(PunRPC), true))
                        list.Add(method);
                }
            }
            rpcMethods[cacheKey] = list;
            return list;
        }

        /// <summary>
        /// No PhotonMessageInfo is added. PUN passes one to an RPC method whose last parameter
        /// takes it; here such a parameter has no default, so that method never matches.
        /// </summary>
        static object[] FitArguments(ParameterInfo[] parameters, object[] args)
        {
            if (args.Length > parameters.Length)
                return null;
            object[] call = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (i >= args.Length)
                {
                    if (!parameters[i].HasDefaultValue)
                        return null;
                    call[i] = parameters[i].DefaultValue;
                }
                else if (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))
                    return null;
                else
                    call[i] = args[i];
            }
            return call;
        }
    }
}
