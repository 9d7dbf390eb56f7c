using UnityEngine;

/// <summary>
/// Editor only helpers for quickly disabling game checks.
/// DISABLE ANY OF THE CHECKS BEFORE BUILD!
/// </summary>
public class DodoTestingParameters : ScriptableObject
{
	public bool m_passCountdown;
	public bool m_hidePauseButton = false;
	public bool m_displayInGameDebugLog = false;

	public bool m_constantSpeed;
	public bool m_godModeIgnoreCollisions;
	/// <summary>
	/// Enable this to enter god mode on loading blocks scene.
	/// </summary>
	public bool m_startInGodMode = false;
}
