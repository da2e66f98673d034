// Stand-in for Photon PUN: this machine is the only client, so an RPC to all runs at once here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget
    {
        All
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public class PhotonView : MonoBehaviour
    {
        /// <summary>
        /// Calls the [PunRPC] method of that name on the behaviours of this GameObject; none is an error.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool found = false;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null && method.IsDefined(typeof(PunRPC)))
                {
                    method.Invoke(behaviour, parameters);
                    found = true;
                }
            }
            if (!found)
                throw new MissingMethodException(nameof(PhotonView), methodName);
        }
    }
}
