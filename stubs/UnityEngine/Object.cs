// Stands in for the Unity engine (UnityEngine.Object): the base of what the engine owns.
namespace UnityEngine
{
    public class Object
    {
    }
}
