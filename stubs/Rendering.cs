// Stand-in for Unity's render pipeline: the post-processing volume, whose effect is the renderer's.
namespace UnityEngine.Rendering;

public class Volume : MonoBehaviour { }
