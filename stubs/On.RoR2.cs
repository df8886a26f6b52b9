// Stand-in for the generated On.RoR2 hook events, which can't be had here. A mod adds a hook to a
// game method with +=; the stand-in's method runs the hooks as a chain around its own plain work,
// the last one added outermost, each handed the next as orig, as the game's hook assemblies do.
using System;
using System.Xml.Linq;

namespace On.RoR2
{
    static class HookChain
    {
        /// <summary>
        /// Wrap and the Run methods have no counterpart in the generated On.RoR2 classes, where +=
        /// detours the game method itself. Here the hooks on an event run only when Run is called.
        /// </summary>
        internal static TOrig Wrap<TOrig, THook>(TOrig orig, THook hooks, Func<THook, TOrig, TOrig> wrap) where THook : Delegate
        {
            if (hooks != null) foreach (THook hook in hooks.GetInvocationList()) orig = wrap(hook, orig);
            return orig;
        }
    }

    public static class XmlUtility
    {
        public delegate global::RoR2.UserProfile orig_FromXml(XDocument doc);
        public delegate global::RoR2.UserProfile hook_FromXml(orig_FromXml orig, XDocument doc);
        public static event hook_FromXml FromXml;
        internal static global::RoR2.UserProfile Run(orig_FromXml orig, XDocument doc) => HookChain.Wrap(orig, FromXml, (hook, next) => d => hook(next, d))(doc);

        public delegate XDocument orig_ToXml(global::RoR2.UserProfile userProfile);
        public delegate XDocument hook_ToXml(orig_ToXml orig, global::RoR2.UserProfile userProfile);
        public static event hook_ToXml ToXml;
        internal static XDocument Run(orig_ToXml orig, global::RoR2.UserProfile userProfile) => HookChain.Wrap(orig, ToXml, (hook, next) => p => hook(next, p))(userProfile);
    }

    public static class SaveSystem
    {
        public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public static event hook_Copy Copy;
        internal static void Run(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest) => HookChain.Wrap(orig, Copy, (hook, next) => (s, d) => hook(next, s, d))(src, dest);
    }

    public static class UserProfile
    {
        public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public static event hook_Copy Copy;
        internal static void Run(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest) => HookChain.Wrap(orig, Copy, (hook, next) => (s, d) => hook(next, s, d))(src, dest);
    }
}

namespace On.RoR2.UI
{
    public static class HUD
    {
        public delegate void orig_Awake(global::RoR2.UI.HUD self);
        public delegate void hook_Awake(orig_Awake orig, global::RoR2.UI.HUD self);
        public static event hook_Awake Awake;
        internal static void Run(orig_Awake orig, global::RoR2.UI.HUD self) => On.RoR2.HookChain.Wrap(orig, Awake, (hook, next) => s => hook(next, s))(self);
    }
}
