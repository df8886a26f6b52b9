// Stand-in for Unity's UI, events and TextMesh Pro packages, which can't be had here. Nothing is
// drawn: UI components keep the sprite, text, font and colour they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }
}

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
    }
}
