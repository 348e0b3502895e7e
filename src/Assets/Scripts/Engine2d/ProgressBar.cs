using UnityEngine;

[System.Serializable]
public class ProgressBar
{
	[SerializeField]
	private	SimpleImage	m_background;
	[SerializeField]
	private	SimpleImage	m_line;
	
	private	float		m_progress	= 1.0f;
	
	public void Init(TextureAtlas atlas)
	{
		m_background.Init(atlas);
		m_line.Init(atlas);
	}
	
	public void Draw()
	{
		m_background.Draw();
		
		var	lineRect	= m_line.GetRect();
		var	rect		= new Rect(lineRect.x, lineRect.y, lineRect.width * m_progress, lineRect.height);
		
		// The group clips drawing to the shortened rect. Inside the group, coordinates are
		// relative to it, so the line is drawn from (0,0) at full width.
		GUI.BeginGroup(rect);
			lineRect.x = 0;
			lineRect.y = 0;
			m_line.Draw(lineRect);
		GUI.EndGroup();
	}
	
	public void ReCalcRect()
	{
		m_background.RecalcRect();
		m_line.RecalcRect();
	}
	
	public void SetProgress(float progress)
	{
		m_progress = progress;
	}
	
	public float GetProgress()
	{
		return m_progress;
	}
	
	public void SetManualDestroy()
	{
		m_background.IsManualDestroy 	= true;
		m_line.IsManualDestroy 			= true;
	}
}
