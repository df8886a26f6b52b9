// Stand-in for the R2API mod libraries, which can't be had here. Clones, language strings, added
// projectiles and skins go straight into the RoR2 stand-in; as this process is the server and its
// only client, a sent net message is written, read back into a new message and received here.
using RoR2;
using RoR2.ContentManagement;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace R2API
{
    public static class PrefabAPI
    {
        /// <summary>
        /// registerNetwork is ignored and the clone is a plain copy, whereas R2API registers the
        /// clone as a network prefab when that flag is true.
        /// </summary>
        public static GameObject InstantiateClone(GameObject original, string name, bool registerNetwork = true)
        {
            GameObject clone = UnityEngine.Object.Instantiate(original);
            clone.name = name;
            return clone;
        }
    }

    public static class LanguageAPI
    {
        public static void Add(string token, string text) => Language.strings[token] = text;
    }

    public static class ContentAddition
    {
        static readonly ContentPack pack = new ContentPack { identifier = "R2API" };

        static ContentAddition() { ContentManager.collectContentPackProviders += add => add(new Provider()); }

        /// <summary>
        /// This always returns true and adds the prefab again if it is already in the pack, whereas
        /// R2API checks the prefab and returns false when it cannot add it.
        /// </summary>
        public static bool AddProjectile(GameObject projectilePrefab)
        {
            pack.projectilePrefabs.Add(new[] { projectilePrefab });
            return true;
        }

        class Provider : IContentPackProvider
        {
            public string identifier => pack.identifier;
            public System.Collections.IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args) { yield break; }
            public System.Collections.IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args) { ContentPack.Copy(pack, args.output); yield break; }
            public System.Collections.IEnumerator FinalizeAsync(FinalizeAsyncArgs args) { yield break; }
        }
    }

    public static class LoadoutAPI
    {
        public class SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public Sprite Icon;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name, NameToken;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public CharacterModel.RendererInfo[] RendererInfos;
            public GameObject RootObject;
            public UnlockableDef UnlockableDef;
        }

        /// <summary>
        /// Only the name, token, icon, root object, unlockable and renderer infos are copied.
        /// BaseSkins, GameObjectActivations and the mesh, minion and ghost replacements are
        /// dropped, whereas R2API carries them into the skin.
        /// </summary>
        public static SkinDef CreateNewSkinDef(SkinDefInfo info)
        {
            SkinDef skin = ScriptableObject.CreateInstance<SkinDef>();
            skin.name = info.Name;
            skin.nameToken = info.NameToken;
            skin.icon = info.Icon;
            skin.rootObject = info.RootObject;
            skin.unlockableDef = info.UnlockableDef;
            skin.skinDefParams = ScriptableObject.CreateInstance<SkinDefParams>();
            skin.skinDefParams.rendererInfos = info.RendererInfos;
            return skin;
        }
    }
}

namespace R2API.Networking
{
    using R2API.Networking.Interfaces;

    public enum NetworkDestination : byte { Clients = 1, Server = 2 }

    public static class NetworkingAPI
    {
        static readonly HashSet<Type> messageTypes = new HashSet<Type>();

        public static bool RegisterMessageType<TMessage>() where TMessage : INetMessage, new() => messageTypes.Add(typeof(TMessage));

        public static void Send(this INetMessage message, NetworkDestination destination)
        {
            if (!messageTypes.Contains(message.GetType())) throw new InvalidOperationException(message.GetType().Name + " is not a registered message type");
            var writer = new NetworkWriter();
            message.Serialize(writer);
            var received = (INetMessage)Activator.CreateInstance(message.GetType(), true);
            received.Deserialize(new NetworkReader(writer));
            received.OnReceived();
        }
    }
}

namespace R2API.Networking.Interfaces
{
    public interface ISerializableObject
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }

    public interface INetMessage : ISerializableObject
    {
        void OnReceived();
    }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel { NoNeedForSync, EveryoneMustHaveMod }
    public enum VersionStrictness { DifferentModVersionsAreOk, EveryoneNeedSameModVersion }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness) { }
    }
}
