using UnityEngine;


/// <summary>
/// Frame time that ignores Time.timeScale, so AnimationPlayer's clip moves while the game is paused.
/// </summary>
public static class Timer
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
