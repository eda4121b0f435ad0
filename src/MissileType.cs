/// <summary>
/// How a GuidedMissileSystem flies once launched: Guided steers to its locked target.
/// </summary>
public enum MissileType
{
	Guided,
	Unguided
}
