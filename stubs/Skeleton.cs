// TEMP skeleton
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
namespace UnityEngine.UI { public class Image : MonoBehaviour {} public class GridLayoutGroup : MonoBehaviour {} }
namespace UnityEngine.Events { public class UnityEvent {} }
namespace UnityEngine.AI { public class NavMeshAgent {} }
namespace Unity { }
namespace TMPro { public class TMP_FontAsset : Object {} public class TextMeshProUGUI : MonoBehaviour {} }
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
 public class CharacterModel : MonoBehaviour { public struct RendererInfo {} } public enum BodyIndex { None = -1 }
 public class NetworkSoundEventDef : ScriptableObject { public uint akId; public string eventName; public NetworkSoundEventIndex index; } public enum NetworkSoundEventIndex { Invalid = -1 } public class UnlockableDef : ScriptableObject {} public class SkinDef : ScriptableObject {} public class Interactor : MonoBehaviour {} public class CameraTargetParams : MonoBehaviour { public struct CameraParamsOverrideHandle {} } public class BodyModelSkinController {} public static class ColorCatalog {} public static class BuffCatalog {} public class CharacterCameraParams : ScriptableObject {} public struct CharacterCameraParamsData {}
 public enum DifficultyIndex { Invalid = -1, Easy, Normal, Hard, Eclipse1 } public class ConCommandAttribute : Attribute { public string commandName, helpText; public ConVarFlags flags; } public struct ConCommandArgs {} public enum ConVarFlags { None = 0 } public class BuffDef : ScriptableObject { public Color buffColor; public bool canStack, isDebuff, isHidden; public EliteDef eliteDef; public Sprite iconSprite; public BuffIndex buffIndex; } public class EliteDef : ScriptableObject {} public enum BuffIndex { None = -1 }
 public interface IOnDamageDealtServerReceiver {} public interface IOnIncomingDamageServerReceiver {} public interface IInteractable {} public interface IDisplayNameProvider {} public enum Interactability { Disabled, ConditionsNotMet, Available }
 public class WeightedSelection<T> {} public class MusicTrackOverride : MonoBehaviour {} public class ModelSkinController : MonoBehaviour {} public enum ItemIndex { None = -1 } public class InitDuringStartupPhaseAttribute : Attribute {} public class MeleeWeaponTrail : MonoBehaviour {}
 public class EntityStateConfiguration : ScriptableObject {} public class CompilableCommentAttribute : Attribute { public CompilableCommentAttribute(string c){} }
}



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
