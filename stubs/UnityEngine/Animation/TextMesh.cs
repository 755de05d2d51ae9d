// Stand-in for Unity's TextMesh (UnityEngine): holds the text; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
