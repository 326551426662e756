// Stand-in for Unity's Time: game time advanced by Engine.Step, 1/60 s a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameTime;
		public static float realtimeSinceStartup => time;
		public static int frameCount { get; internal set; }
	}
}
