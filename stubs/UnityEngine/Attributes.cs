// Stand-in for Unity's engine: the editor's attributes, kept as plain attributes.
using System;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Discards the header text, unlike Unity, which keeps it in header.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
