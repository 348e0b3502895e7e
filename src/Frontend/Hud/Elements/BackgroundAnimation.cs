using UnityEngine;

/// <summary>
/// Containes array of animations and plays them together.
/// </summary>
public class BackgroundAnimation : MonoBehaviour {
	/// <summary>
	/// Stays null until SetAnimations is called, so SetAnimations has to come before the first Tick
	/// or OnGUI.
	/// </summary>
	private HudAnimation[] m_animations;

	/// <summary>
	/// Calculates all animations.
	/// </summary>
	/// <param name="delta">difference between current frame and previous frame in seconds</param>
	public void Tick(float delta) {
		foreach (HudAnimation hudAnim in m_animations) {
			hudAnim.Tick(delta);
		}
	}

	/// <summary>
	/// Usual OnGUI(), draws all animations.
	/// </summary>
	void OnGUI() {
		// Unity draws a higher GUI.depth behind a lower one, so 98 keeps these animations behind
		// other HUD GUI.
		GUI.depth = 98;
		foreach (HudAnimation hudAnim in m_animations) {
			hudAnim.Draw();
		}
	}

	/// <summary>
	/// Sets new array of animations and plays them.
	/// </summary>
	/// <param name="animations">array of new animations</param>
	public void SetAnimations(HudAnimation[] animations) {
		// The array is kept by reference, not copied. Each animation is restarted even if it was
		// already playing.
		m_animations = animations;
		foreach (HudAnimation hudAnim in m_animations) {
			hudAnim.Play();
		}
	}
}
