// Stand-in for the Unity engine (UnityEngine): an asset with only a name; the art itself is not here.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
