// Stand-in for the Unity engine's UI controls: their values only; the host does the clicks.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class InputField : Component
    {
        public string text = "";
        public bool interactable = true;
    }

    public class Dropdown : Component
    {
        public int value;
    }
}
