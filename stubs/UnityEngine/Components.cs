// Stand-in for Unity's sound, rendering and UI components: they keep their values, and draw and play nothing.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play() { }
        public void Stop() { }
    }

    // A blank placeholder with a name.
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
    }

    public class GridLayoutGroup : MonoBehaviour
    {
    }
}
