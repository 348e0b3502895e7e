/*
 * Shared base for the frontend panels. It owns the background, title and layout images and the
 * title label; Init prepares them and Draw renders them beneath each subclass's own widgets.
 * Subclasses supply Tick to report the next action.
 */
using UnityEngine;

[System.Serializable]
public abstract class FrontendPanel : MonoBehaviour
{
	[SerializeField]
	protected SimpleImage m_background;

	[SerializeField]
	protected SimpleImage m_titleBackground;

	[SerializeField]
	protected SimpleImage m_laouot;

	[SerializeField]
	protected Label m_title;

	protected FrontendManager.Action m_prevPanel;
	
	public virtual void Init(TextureAtlas atlas)
	{
		m_background.Init(atlas);
		m_titleBackground.Init(atlas);
		m_laouot.Init(atlas);
		m_title.Init();
	}
	/// <summary>
	/// Unity calls this on teardown, and it forwards to the overridable Destroy hook.
	/// </summary>
	private void OnDestroy()
	{
		Destroy();
	}
	protected virtual void Destroy()
	{
	}
	public void SetPrevPanel(FrontendManager.Action prevPanel)
	{
		m_prevPanel = prevPanel;
	}

	public abstract FrontendManager.Action Tick(float delta);
	public virtual void Show()
	{
	}

	


	public virtual void Draw()
	{		
		m_background.Draw();
		m_titleBackground.Draw();
		m_laouot.Draw();
		m_title.Draw();
	}
}
