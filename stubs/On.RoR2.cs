// Stand-in for the generated On.RoR2 hook events, which can't be had here. A mod adds a hook to a
// game method with +=; the game's methods these wrap are not part of the stand-in, so the hooks
// are kept but not run.
using System.Xml.Linq;

namespace On.RoR2
{
    public static class XmlUtility
    {
        public delegate global::RoR2.UserProfile orig_FromXml(XDocument doc);
        public delegate global::RoR2.UserProfile hook_FromXml(orig_FromXml orig, XDocument doc);
        public static event hook_FromXml FromXml;

        public delegate XDocument orig_ToXml(global::RoR2.UserProfile userProfile);
        public delegate XDocument hook_ToXml(orig_ToXml orig, global::RoR2.UserProfile userProfile);
        public static event hook_ToXml ToXml;
    }

    public static class SaveSystem
    {
        public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public static event hook_Copy Copy;
    }

    public static class UserProfile
    {
        public delegate void orig_Copy(global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public delegate void hook_Copy(orig_Copy orig, global::RoR2.UserProfile src, global::RoR2.UserProfile dest);
        public static event hook_Copy Copy;
    }
}
