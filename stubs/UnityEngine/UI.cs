// Stand-in for the Unity engine: the UnityEngine.UI widgets the game holds (Text, Image) as plain data.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
