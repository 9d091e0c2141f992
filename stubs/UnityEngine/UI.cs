// Stand-in for Unity's UI text; the host prints it in place of a screen.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
