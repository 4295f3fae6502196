// Stand-in for the namespace UnityEngine.AI: MazeGenerator has a using of it and calls nothing there.
namespace UnityEngine.AI
{
	internal static class Empty { }
}
