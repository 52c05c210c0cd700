// Stand-in for the Unity engine (UnityEngine): only what the game uses, run by EngineLoop.Step.
namespace UnityEngine
{
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }
}
