// TEMP skeleton
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
namespace UnityEngine.Networking { public class NetworkBehaviour : MonoBehaviour { public uint syncVarDirtyBits { get; private set; } public void SetDirtyBit(uint bits) => syncVarDirtyBits |= bits; protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit) { fieldValue = value; SetDirtyBit(dirtyBit); } public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false; public virtual void OnDeserialize(NetworkReader reader, bool initialState) { } public virtual void PreStartClient() { } public virtual int GetNetworkChannel() => 0; public bool isServer => NetworkServer.active; public bool hasAuthority => Util(); bool Util() { var id = GetComponent<NetworkIdentity>(); return !id || id.hasAuthority; } public NetworkInstanceId netId => GetComponent<NetworkIdentity>().netId; } public class NetworkIdentity : MonoBehaviour { public bool hasAuthority = true; public NetworkInstanceId netId; } public struct NetworkInstanceId { public uint Value; } public class NetworkWriter {} public class NetworkReader {} public class SyncVarAttribute : Attribute {} public class ServerAttribute : Attribute {} public class CommandAttribute : Attribute {} public static class NetworkServer { public static bool active = true; static readonly List<GameObject> spawned = new List<GameObject>(); public static void Spawn(GameObject o) { spawned.Add(o); o.GetComponent<NetworkIdentity>().netId = new NetworkInstanceId { Value = (uint)spawned.Count }; } public static GameObject FindLocalObject(NetworkInstanceId id) => spawned.Find(o => o && o.GetComponent<NetworkIdentity>().netId.Value == id.Value); public static void Destroy(GameObject o) { spawned.Remove(o); Object.Destroy(o); } } }
namespace UnityEngine.AddressableAssets { public static class Addressables {} }
namespace UnityEngine.UI { public class Image : MonoBehaviour {} public class GridLayoutGroup : MonoBehaviour {} }
namespace UnityEngine.Events { public class UnityEvent {} }
namespace UnityEngine.AI { public class NavMeshAgent {} }
namespace Unity { }
namespace TMPro { public class TMP_FontAsset : Object {} public class TextMeshProUGUI : MonoBehaviour {} }
namespace BepInEx { public class BaseUnityPlugin : MonoBehaviour {} public class PluginInfo {} public class BepInPlugin : Attribute { public BepInPlugin(string a, string b, string c){} } [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class BepInDependency : Attribute { public enum DependencyFlags { HardDependency=1, SoftDependency=2 } public BepInDependency(string g, DependencyFlags f){} } }
namespace BepInEx.Configuration { public class ConfigFile {} public class ConfigEntry<T> {} public struct KeyboardShortcut {} }
namespace BepInEx.Logging { public class ManualLogSource {} }
namespace BepInEx.Bootstrap { public static class Chainloader {} }
namespace HG { public struct ReadOnlyArray<T> { readonly T[] items; public ReadOnlyArray(T[] items) { this.items = items; } public int Length => items.Length; public T this[int i] => items[i]; } }
namespace HG.Reflection { public class SearchableAttribute : Attribute {} }
namespace HG.BlendableTypes { }
namespace KinematicCharacterController { public class KinematicCharacterMotor : MonoBehaviour {} }
namespace Rewired.Utils { }
namespace Rewired.ComponentControls.Effects { public class RotateAroundAxis : MonoBehaviour {} }
namespace ThreeEyedGames { public class Decal : MonoBehaviour {} }
namespace MonoMod.Cil { }
namespace R2API { public static class PrefabAPI {} public static class LanguageAPI {} public static class ContentAddition {} public static class LoadoutAPI {} }
namespace R2API.Networking { public static class NetworkingAPI {} public enum NetworkDestination { Clients=1, Server=2 } }
namespace R2API.Networking.Interfaces { public interface ISerializableObject {} public interface INetMessage : ISerializableObject {} }
namespace R2API.Utils { public enum CompatibilityLevel { NoNeedForSync, EveryoneMustHaveMod } public enum VersionStrictness { DifferentModVersionsAreOk, EveryoneNeedSameModVersion } public class NetworkCompatibility : Attribute { public NetworkCompatibility(CompatibilityLevel a, VersionStrictness b){} } }
namespace EntityStates.Croco { public class BaseLeap : BaseState {} }
namespace EntityStates.Commando { public class SlideState : BaseState {} }
namespace EntityStates.Commando.CommandoWeapon { }
namespace EntityStates.LemurianBruiserMonster { }
namespace EntityStates.Jellyfish.Weapon { }
namespace EntityStates.AI.Walker { }
namespace RoR2 {
 public class ItemDef : ScriptableObject {} public class UserProfile {} public class OverlapAttack { public struct OverlapInfo {} } public class CharacterModel : MonoBehaviour { public struct RendererInfo {} } public enum BodyIndex { None = -1 }
 public class NetworkSoundEventDef : ScriptableObject {} public class UnlockableDef : ScriptableObject {} public class SkinDef : ScriptableObject {} public class Interactor : MonoBehaviour {} public class HurtBox : MonoBehaviour {} public class CameraTargetParams : MonoBehaviour { public struct CameraParamsOverrideHandle {} } public class BodyModelSkinController {} public static class ColorCatalog {} public static class BuffCatalog {} public class BulletAttack {} public class CharacterCameraParams : ScriptableObject {} public struct CharacterCameraParamsData {}
 public class HealthComponent : MonoBehaviour {} public enum DifficultyIndex { Invalid = -1, Easy, Normal, Hard, Eclipse1 } public class DamageReport {} public class DamageInfo {} public class ConCommandAttribute : Attribute { public string commandName, helpText; public ConVarFlags flags; } public struct ConCommandArgs {} public enum ConVarFlags { None = 0 } public class BuffDef : ScriptableObject { public Color buffColor; public bool canStack, isDebuff, isHidden; public EliteDef eliteDef; public Sprite iconSprite; public BuffIndex buffIndex; } public class EliteDef : ScriptableObject {} public enum BuffIndex { None = -1 }
 public interface IOnDamageDealtServerReceiver {} public interface IOnIncomingDamageServerReceiver {} public interface IInteractable {} public interface IDisplayNameProvider {} public enum Interactability { Disabled, ConditionsNotMet, Available }
 public class WeightedSelection<T> {} public class MusicTrackOverride : MonoBehaviour {} public class ModelSkinController : MonoBehaviour {} public class LocalUser {} public enum ItemIndex { None = -1 } public class Inventory : MonoBehaviour {} public class InitDuringStartupPhaseAttribute : Attribute {} public class EffectDef {} public class MeleeWeaponTrail : MonoBehaviour {}
 public class EntityStateConfiguration : ScriptableObject {} public class CompilableCommentAttribute : Attribute { public CompilableCommentAttribute(string c){} }
}
namespace RoR2.Skills { public class SkillDef : ScriptableObject {} public class SteppedSkillDef : SkillDef { public interface IStepSetter {} } public class SkillFamily : ScriptableObject {} public enum SkillSlot { None = -1, Primary, Secondary, Utility, Special } }
namespace RoR2 { public class GenericSkill : MonoBehaviour {} public class SkillLocator : MonoBehaviour {} }

namespace RoR2.ConVar { }
namespace RoR2.UI { public class HUD : MonoBehaviour {} public class CrosshairController : MonoBehaviour {} public class MoneyText : MonoBehaviour {} public class TooltipProvider : MonoBehaviour {} }

namespace RoR2.Projectile { }
namespace RoR2.Audio { }
namespace RoR2.Networking { }
namespace RoR2.ExpansionManagement { }

namespace On.RoR2 { }

namespace RoR2.Projectile { public class ProjectileController : MonoBehaviour {} }
namespace RoR2.Audio { public class LoopSoundDef : ScriptableObject {} }
namespace RoR2.Networking { public class NetworkManagerSystem {} }
namespace RoR2.ExpansionManagement { public class ExpansionDef : ScriptableObject {} }
namespace RoR2.ConVar { public class BaseConVar {} }
namespace On.RoR2 {
public static class XmlUtility { public delegate global::RoR2.UserProfile orig_FromXml(System.Xml.Linq.XDocument doc); public delegate global::RoR2.UserProfile hook_FromXml(orig_FromXml orig, System.Xml.Linq.XDocument doc); public static event hook_FromXml FromXml;
 public delegate System.Xml.Linq.XDocument orig_ToXml(global::RoR2.UserProfile p); public delegate System.Xml.Linq.XDocument hook_ToXml(orig_ToXml orig, global::RoR2.UserProfile p); public static event hook_ToXml ToXml; }
public static class SaveSystem { public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest); public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest); public static event hook_Copy Copy; }
public static class UserProfile { public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest); public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest); public static event hook_Copy Copy; } }
namespace Unity { }
namespace EntityStates.Commando.CommandoWeapon { public class FirePistol2 : BaseState {} }
namespace EntityStates.LemurianBruiserMonster { public class FireMegaFireball : BaseState {} }
namespace EntityStates.Jellyfish.Weapon { public class JellyNova : BaseState {} }
namespace EntityStates.AI.Walker { public class Wander : BaseState {} }
namespace Rewired.Utils { public static class ObjectExtensions {} }
namespace HG.BlendableTypes { public struct BlendableFloat {} }
namespace MonoMod.Cil { public class ILContext {} }
