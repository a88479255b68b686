// Stand-in for the Unity engine's UI components (not the engine): they hold what the game shows.
namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Outline : Component { }
}
