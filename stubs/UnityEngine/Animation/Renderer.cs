// Stand-in for Unity's Renderer and MeshRenderer (UnityEngine): the enabled flag only; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }
}
