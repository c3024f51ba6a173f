/// <summary>
/// How MainCamera.LateUpdate moves: jump to the goal, or ease toward it.
/// </summary>
public enum CameraTransitionType
{
	Instant,
	Decelerating
}
