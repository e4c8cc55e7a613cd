// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button) and its UnityEngine.Sprites
// namespace: the state that the scripts set and read; nothing is drawn or clicked by itself.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        private Image targetImage;

        /// <summary>The image the button tints: the one set, else its object's own.</summary>
        public Image image
        {
            get { return targetImage != null ? targetImage : GetComponent<Image>(); }
            set { targetImage = value; }
        }
    }
}

namespace UnityEngine.Sprites
{
    /// <summary>Sprite data lookups in Unity; the scripts only import the namespace.</summary>
    public static class DataUtility
    {
    }
}
