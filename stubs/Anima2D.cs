// Stand-in of Anima2D, not the real one: the mesh asset and its instance, with no rendering.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMesh : ScriptableObject { }
    public class SpriteMeshInstance : MonoBehaviour { public SpriteMesh spriteMesh; }
}
