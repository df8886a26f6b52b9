// Stand-in for more of the game's own library (RoR2): defs, skins, camera, console, interaction,
// effect, UI and projectile components, which can't be had here. Components
// keep what they are given; nothing is drawn, heard or simulated. Members are those the mod calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace RoR2
{
    public enum BodyIndex { None = -1 }
    public enum BuffIndex { None = -1 }
    public enum ItemIndex { None = -1 }
    public enum NetworkSoundEventIndex { Invalid = -1 }
    public enum DifficultyIndex { Invalid = -1, Easy, Normal, Hard, Eclipse1 }
    public enum ConVarFlags { None = 0 }
    public enum Interactability { Disabled, ConditionsNotMet, Available }

    public class NetworkSoundEventDef : ScriptableObject { public uint akId; public string eventName; public NetworkSoundEventIndex index; }
    public class UnlockableDef : ScriptableObject { public string cachedName, nameToken; public Sprite achievementIcon; }
    public class EliteDef : ScriptableObject { }
    public class EntityStateConfiguration : ScriptableObject { }
    public class MusicTrackDef : ScriptableObject { }
    public class BuffDef : ScriptableObject
    {
        public Color buffColor;
        public bool canStack, isDebuff, isHidden;
        public EliteDef eliteDef;
        public Sprite iconSprite;
        public BuffIndex buffIndex;
    }

    public static class ColorCatalog { }
    public static class BuffCatalog { }
    public class BodyModelSkinController { }
    public class ModelSkinController : MonoBehaviour { public SkinDef[] skins = new SkinDef[0]; }

    [AttributeUsage(AttributeTargets.Method)] public class InitDuringStartupPhaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class CompilableCommentAttribute : Attribute { public CompilableCommentAttribute(string comment) { } }

    public class CharacterModel : MonoBehaviour
    {
        public CharacterBody body;
        public RendererInfo[] baseRendererInfos = new RendererInfo[0];
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }
    }

    public class SkinDef : ScriptableObject
    {
        public struct GameObjectActivation { public GameObject gameObject; public bool shouldActivate; }
        public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }
        public struct MinionSkinReplacement { public GameObject minionBodyPrefab; public SkinDef minionSkin; }
        public struct ProjectileGhostReplacement { public GameObject projectilePrefab, projectileGhostReplacementPrefab; }
        public string nameToken;
        public Sprite icon;
        public GameObject rootObject;
        public UnlockableDef unlockableDef;
        public SkinDefParams skinDefParams;
    }

    public class SkinDefParams : ScriptableObject
    {
        public struct GameObjectActivation { public GameObject gameObject; public bool shouldActivate; }
        public struct MeshReplacement { public Renderer renderer; public Mesh mesh; }
        public struct MinionSkinReplacement { public GameObject minionBodyPrefab; public SkinDef minionSkin; }
        public struct ProjectileGhostReplacement { public GameObject projectilePrefab, projectileGhostReplacementPrefab; }
        public CharacterModel.RendererInfo[] rendererInfos;
        public MinionSkinReplacement[] minionSkinReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;
        public MeshReplacement[] meshReplacements;
        public GameObjectActivation[] gameObjectActivations;
    }

    public struct CharacterCameraParamsData
    {
        public HG.BlendableTypes.BlendableFloat maxPitch, minPitch, pivotVerticalOffset, wallCushion;
        public HG.BlendableTypes.BlendableVector3 idealLocalCameraPos;
    }

    public class CharacterCameraParams : ScriptableObject { public CharacterCameraParamsData data; }

    /// <summary>The camera's settings for a body: a base set and the overrides laid on it, the highest priority last added winning.</summary>
    public class CameraTargetParams : MonoBehaviour
    {
        public struct CameraParamsOverrideRequest { public CharacterCameraParamsData cameraParamsData; public float priority; }
        public struct CameraParamsOverrideHandle { public CameraParamsOverrideRequest request; public bool isValid; }
        public CharacterCameraParams cameraParams;
        public readonly List<CameraParamsOverrideRequest> overrides = new List<CameraParamsOverrideRequest>();

        /// <summary>
        /// transitionDuration is ignored and the request takes full effect at once, whereas the
        /// game blends into it over that time. Among equal priorities the last one added wins,
        /// because OrderBy keeps insertion order and Last takes the end.
        /// </summary>
        public CameraParamsOverrideHandle AddParamsOverride(CameraParamsOverrideRequest request, float transitionDuration = 0.2f)
        {
            overrides.Add(request);
            return new CameraParamsOverrideHandle { request = request, isValid = true };
        }

        public CharacterCameraParamsData currentCameraParamsData
            => overrides.Count > 0 ? overrides.OrderBy(o => o.priority).Last().cameraParamsData : cameraParams ? cameraParams.data : default;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ConCommandAttribute : Attribute { public string commandName, helpText; public ConVarFlags flags; }

    /// <summary>The game's console: runs a typed line's command, found among the [ConCommand] methods of the loaded assemblies built against the game, with the words after its name.</summary>
    public class Console
    {
        public static readonly Console instance = new Console();
        Dictionary<string, System.Reflection.MethodInfo> commands;

        /// <summary>
        /// Unlike the game's console, a line is split on spaces only, so quoted arguments are not
        /// kept together. The command table is built on the first call and never rebuilt, so
        /// [ConCommand] methods in assemblies loaded after that are not found.
        /// </summary>
        public void SubmitCmd(string cmd)
        {
            if (commands == null)
            {
                string game = typeof(Console).Assembly.GetName().Name;
                commands = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == game)).SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                    .Select(m => (method: m, attribute: (ConCommandAttribute)Attribute.GetCustomAttribute(m, typeof(ConCommandAttribute))))
                    .Where(c => c.attribute != null).ToDictionary(c => c.attribute.commandName, c => c.method);
            }
            string[] words = cmd.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            if (commands.TryGetValue(words[0], out var command)) command.Invoke(null, new object[] { new ConCommandArgs { userArgs = words.Skip(1).ToList() } });
            else Debug.Log("Unknown command \"" + words[0] + "\"");
        }
    }

    /// <summary>The words typed after a console command's name.</summary>
    public struct ConCommandArgs
    {
        public List<string> userArgs;
        public string this[int i] => userArgs[i];
        public string TryGetArgString(int index) => userArgs != null && index < userArgs.Count ? userArgs[index] : null;
        public int? TryGetArgInt(int index) => int.TryParse(TryGetArgString(index), out int value) ? value : (int?)null;
        public void Log(string message) => Debug.Log(message);
    }

    public interface IInteractable
    {
        string GetContextString(Interactor activator);
        Interactability GetInteractability(Interactor activator);
        void OnInteractionBegin(Interactor activator);
        bool ShouldIgnoreSpherecastForInteractibility(Interactor activator);
        bool ShouldProximityHighlight();
        bool ShouldShowOnScanner();
    }

    public interface IDisplayNameProvider { string GetDisplayName(); }
    public interface IOnDamageDealtServerReceiver { void OnDamageDealtServer(DamageReport damageReport); }
    public interface IOnIncomingDamageServerReceiver { void OnIncomingDamageServer(DamageInfo damageInfo); }

    public class Interactor : MonoBehaviour
    {
        public float maxInteractionDistance = 3f;

        /// <summary>Asks each interactable within reach whether it is available, every frame, as the game does to pick what to highlight.</summary>
        private void FixedUpdate()
        {
            foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                if (behaviour is IInteractable interactable && Vector3.Distance(behaviour.transform.position, transform.position) <= maxInteractionDistance) interactable.GetInteractability(this);
        }

        public void AttemptInteraction(GameObject interactableObject)
        {
            if (!interactableObject) return;
            IInteractable interactable = interactableObject.GetComponents<MonoBehaviour>().OfType<IInteractable>().FirstOrDefault();
            if (interactable != null && interactable.GetInteractability(this) == Interactability.Available) interactable.OnInteractionBegin(this);
        }
    }

    /// <summary>Picks among choices with a chance in proportion to each one's weight.</summary>
    public class WeightedSelection<T>
    {
        readonly List<KeyValuePair<T, float>> choices;
        public WeightedSelection(int capacity = 8) { choices = new List<KeyValuePair<T, float>>(capacity); }
        public int Count => choices.Count;
        public void AddChoice(T value, float weight) => choices.Add(new KeyValuePair<T, float>(value, weight));

        /// <summary>Takes a value from 0 to 1 and walks the choices' summed weights to the one it falls in.</summary>
        public T Evaluate(float normalizedIndex)
        {
            float point = Mathf.Clamp01(normalizedIndex) * choices.Sum(c => c.Value);
            foreach (var choice in choices)
            {
                if (point < choice.Value) return choice.Key;
                point -= choice.Value;
            }
            return choices[choices.Count - 1].Key;
        }
    }

    public class MusicTrackOverride : MonoBehaviour { public int priority; public MusicTrackDef track; }
    public class MeleeWeaponTrail : MonoBehaviour { public bool Emit; }
    public class OmniEffect : Behaviour { }
    public class AnimateShaderAlpha : MonoBehaviour { public float timeMax = 1f; }
    public class DestroyOnTimer : MonoBehaviour { public float duration; }
    public class DestroyOnParticleEnd : MonoBehaviour { }
    public class ObjectScaleCurve : MonoBehaviour { public Vector3 baseScale = Vector3.one; }
    public class ParticleSystemColorFromEffectData : MonoBehaviour { public ParticleSystem[] particleSystems; public EffectComponent effectComponent; }
    public class RagdollController : MonoBehaviour
    {
        public Transform[] bones = new Transform[0];
        public Vector3? ragdollForce;
        /// <summary>
        /// BeginRagdoll only records the force, and no bones are released or pushed, whereas the
        /// game's controller turns the model's bones into a physics ragdoll.
        /// </summary>
        public void BeginRagdoll(Vector3 force) => ragdollForce = force;
    }
    public class ScaleParticleSystemDuration : MonoBehaviour { public float initialDuration = 1f, newDuration = 1f; }
    /// <summary>
    /// SetStun only records the duration, whereas the game's component also puts the body into its
    /// stun state for that time.
    /// </summary>
    public class SetStateOnHurt : MonoBehaviour { public float stunDuration; public void SetStun(float duration) => stunDuration = duration; }
    public class ShakeEmitter : MonoBehaviour
    {
        public struct Wave { public float amplitude, frequency, cycleOffset; }
        public Wave wave = new Wave { amplitude = 1f, frequency = 1f };
    }
    public class OrbEffect : MonoBehaviour
    {
        public Vector3 startVelocity1, startVelocity2;
        public GameObject startEffect, endEffect;
        public UnityEvent onArrival = new UnityEvent();
    }

    public static class LegacyResourcesAPI
    {
        /// <summary>
        /// Resources.Load finds only assets under a Resources folder and gives null for any other
        /// path, whereas the game's API maps these legacy paths onto its addressable assets.
        /// </summary>
        public static T Load<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
    }
}

namespace RoR2.UI
{
    /// <summary>
    /// The player's HUD: a main container and the four skill icons, made in Awake inside the hooks on it; each frame the icons show the target body's skills,
    /// and, as the game's crosshair manager does, an instance of the body's crosshair prefab is kept under the HUD, its HudElement pointed at the body
    /// (a blank prefab is given the CrosshairController and HudElement that the game's prefab has when they are looked up, as placeholders are).
    /// </summary>
    public class HUD : MonoBehaviour
    {
        public GameObject targetBodyObject, mainContainer;
        public SkillIcon[] skillIcons = new SkillIcon[0];
        GameObject crosshairPrefab, crosshair;

        private void Awake() => On.RoR2.UI.HUD.Run(self =>
        {
            self.mainContainer = new GameObject("MainContainer");
            self.mainContainer.transform.SetParent(self.transform);
            self.skillIcons = Enumerable.Range(0, 4).Select(i => new GameObject("Skill" + (i + 1), typeof(TooltipProvider)).AddComponent<SkillIcon>()).ToArray();
            foreach (SkillIcon icon in self.skillIcons) icon.transform.SetParent(self.mainContainer.transform);
        }, this);

        private void Update()
        {
            SkillLocator skills = targetBodyObject ? targetBodyObject.GetComponent<SkillLocator>() : null;
            GenericSkill[] slots = skills ? new[] { skills.primary, skills.secondary, skills.utility, skills.special } : new GenericSkill[skillIcons.Length];
            for (int i = 0; i < skillIcons.Length; i++) skillIcons[i].targetSkill = slots[i];

            GameObject prefab = targetBodyObject ? targetBodyObject.GetComponent<CharacterBody>()._defaultCrosshairPrefab : null;
            if (prefab == crosshairPrefab) return;
            if (crosshair) Destroy(crosshair);
            crosshairPrefab = prefab;
            crosshair = prefab ? Instantiate(prefab, transform) : null;
            if (crosshair) crosshair.GetComponent<CrosshairController>().hudElement.targetBodyObject = targetBodyObject;
        }
    }
    /// <summary>A skill's icon, whose tooltip shows the skill's name and description.</summary>
    public class SkillIcon : MonoBehaviour
    {
        public GenericSkill targetSkill;
        private void Update()
        {
            TooltipProvider tooltip = GetComponent<TooltipProvider>();
            if (!targetSkill || !targetSkill.skillDef) return;
            tooltip.titleToken = targetSkill.skillDef.skillNameToken;
            tooltip.bodyToken = targetSkill.skillDef.skillDescriptionToken;
        }
    }
    public class HudElement : MonoBehaviour { public GameObject targetBodyObject; }
    public class CrosshairController : MonoBehaviour { public HudElement hudElement => GetComponent<HudElement>(); }
    public class MoneyText : MonoBehaviour { public int targetValue; }
    public class TooltipProvider : MonoBehaviour { public string titleToken, bodyToken, overrideBodyText; }
    public class LanguageTextMeshController : MonoBehaviour { public string token; }
}

namespace RoR2.Projectile
{
    public class ProjectileController : MonoBehaviour { public GameObject ghostPrefab; }
    public class ProjectileSimple : MonoBehaviour { public float desiredForwardSpeed; }
    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius, lifetime, lifetimeAfterImpact;
        public bool destroyOnEnemy = true, destroyOnWorld = true;
        public GameObject impactEffect;
    }
}

namespace RoR2.Audio { public class LoopSoundDef : ScriptableObject { } }
namespace RoR2.Networking { public class NetworkManagerSystem { } }
namespace RoR2.ExpansionManagement { public class ExpansionDef : ScriptableObject { } }
namespace RoR2.ConVar { public class BaseConVar { } }
