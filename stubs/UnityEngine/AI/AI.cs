// Stand-in for the Unity engine (not rebuilt): UnityEngine.AI is imported by the game, nothing used: the namespace only.
namespace UnityEngine.AI { internal static class Namespace { } }
