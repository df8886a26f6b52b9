// Stand-ins for the smaller libraries the game ships with, which can't be had here: HG (the game's
// helpers), the kinematic character controller, Rewired, the decal package, MonoMod and
// UnityEngine.AI. Searchable attributes are really gathered by reflection; the rest keeps values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HG
{
    public struct ReadOnlyArray<T>
    {
        readonly T[] items;
        public ReadOnlyArray(T[] items) { this.items = items; }
        public int Length => items.Length;
        public T this[int i] => items[i];
    }
}

namespace HG.Reflection
{
    /// <summary>An attribute that GetInstances finds on any type of a loaded assembly; target is the type it sits on.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class SearchableAttribute : Attribute
    {
        public object target { get; private set; }

        public static void GetInstances<T>(List<T> dest) where T : SearchableAttribute
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type type in types)
                {
                    foreach (T attribute in type.GetCustomAttributes<T>(false))
                    {
                        attribute.target = type;
                        dest.Add(attribute);
                    }
                }
            }
        }
    }
}

namespace HG.BlendableTypes
{
    public struct BlendableFloat
    {
        public float value;
        public static implicit operator BlendableFloat(float value) => new BlendableFloat { value = value };
    }

    public struct BlendableVector3
    {
        public Vector3 value;
        public static implicit operator BlendableVector3(Vector3 value) => new BlendableVector3 { value = value };
    }
}

namespace KinematicCharacterController
{
    /// <summary>The physics mover under a CharacterMotor. There is no physics here: it moves the transform and keeps the unground time.</summary>
    public class KinematicCharacterMotor : MonoBehaviour
    {
        public float mustUngroundTime;
        public void ForceUnground(float time = 0.1f) => mustUngroundTime = time;
        public void RebuildCollidableLayers() { }
        public void SetPosition(Vector3 position, bool bypassInterpolation = true) => transform.position = position;
    }
}

namespace Rewired.Utils
{
    public static class ObjectExtensions
    {
        public static bool IsNullOrDestroyed(this object obj) => obj == null || (obj is UnityEngine.Object o && !o);
    }
}

namespace Rewired.ComponentControls.Effects
{
    public class RotateAroundAxis : MonoBehaviour { }
}

namespace ThreeEyedGames
{
    public class Decal : MonoBehaviour
    {
        public Material Material;
    }
}

namespace MonoMod.Cil
{
    public class ILContext { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
