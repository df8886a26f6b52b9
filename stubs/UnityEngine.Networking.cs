// Stand-in for Unity's networking layer (UnityEngine.Networking) and the game's extensions to it,
// which can't be had here. This process is always the server and has authority; spawned objects
// get ids that FindLocalObject resolves. Writers and readers share one byte format.
using RoR2;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public struct NetworkInstanceId { public uint Value; }

    public class NetworkIdentity : MonoBehaviour
    {
        /// <summary>
        /// A public field that starts true and that nothing here changes, while in UNet
        /// hasAuthority is read-only and set by the network layer.
        /// </summary>
        public bool hasAuthority = true;
        public NetworkInstanceId netId;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public uint syncVarDirtyBits { get; private set; }
        public void SetDirtyBit(uint bits) => syncVarDirtyBits |= bits;
        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit) { fieldValue = value; SetDirtyBit(dirtyBit); }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
        public virtual void PreStartClient() { }
        public virtual int GetNetworkChannel() => 0;
        public bool isServer => NetworkServer.active;
        public bool hasAuthority => Util.HasEffectiveAuthority(gameObject);
        public NetworkInstanceId netId => GetComponent<NetworkIdentity>().netId;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class CommandAttribute : Attribute { }

    public static class NetworkServer
    {
        /// <summary>
        /// Fixed at true from the start, while UNet's NetworkServer.active is true only once a
        /// server has been started.
        /// </summary>
        public static bool active = true;
        static readonly List<GameObject> spawned = new List<GameObject>();
        public static void Spawn(GameObject obj)
        {
            spawned.Add(obj);
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>() ?? obj.AddComponent<NetworkIdentity>();
            identity.netId = new NetworkInstanceId { Value = (uint)spawned.Count };
        }
        public static GameObject FindLocalObject(NetworkInstanceId id) => spawned.Find(o => o && o.GetComponent<NetworkIdentity>().netId.Value == id.Value);
        public static void Destroy(GameObject obj) { spawned.Remove(obj); Object.Destroy(obj); }
    }

    public class NetworkWriter
    {
        internal readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;
        public NetworkWriter() { writer = new BinaryWriter(stream); }
        public byte[] ToArray() => stream.ToArray();
        public void Write(bool value) => writer.Write(value);
        public void Write(byte value) => writer.Write(value);
        public void Write(int value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(float value) => writer.Write(value);
        public void Write(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }
        public void Write(NetworkInstanceId value) => writer.Write(value.Value);
        public void Write(HurtBoxReference value) { writer.Write(value.rootObjectId.Value); writer.Write(value.hurtBoxIndexPlusOne); }
        /// <summary>
        /// Writes a plain four-byte value, while UNet packs it into one to five bytes by size;
        /// ReadPackedUInt32 reads the same four bytes back.
        /// </summary>
        public void WritePackedUInt32(uint value) => writer.Write(value);
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }
        public bool ReadBoolean() => reader.ReadBoolean();
        public byte ReadByte() => reader.ReadByte();
        public int ReadInt32() => reader.ReadInt32();
        public uint ReadPackedUInt32() => reader.ReadUInt32();
        public Vector3 ReadVector3() => new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId { Value = reader.ReadUInt32() };
        public HurtBoxReference ReadHurtBoxReference() => new HurtBoxReference { rootObjectId = ReadNetworkId(), hurtBoxIndexPlusOne = reader.ReadByte() };
    }
}

namespace RoR2
{
    public struct HurtBoxReference
    {
        public NetworkInstanceId rootObjectId;
        public byte hurtBoxIndexPlusOne;

        public static HurtBoxReference FromHurtBox(HurtBox hurtBox)
        {
            if (!hurtBox || !hurtBox.healthComponent) return default;
            HurtBox[] boxes = hurtBox.healthComponent.GetComponentsInChildren<HurtBox>();
            return new HurtBoxReference { rootObjectId = hurtBox.healthComponent.GetComponent<NetworkIdentity>().netId, hurtBoxIndexPlusOne = (byte)(Array.IndexOf(boxes, hurtBox) + 1) };
        }

        public HurtBox ResolveHurtBox()
        {
            GameObject root = NetworkServer.FindLocalObject(rootObjectId);
            if (!root || hurtBoxIndexPlusOne == 0) return null;
            HurtBox[] boxes = root.GetComponentsInChildren<HurtBox>();
            return hurtBoxIndexPlusOne <= boxes.Length ? boxes[hurtBoxIndexPlusOne - 1] : null;
        }
    }
}
