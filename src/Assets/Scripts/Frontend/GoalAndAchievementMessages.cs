/*
 * Defines two HUD message types, a goal message with a star label and an achievement message with
 * an icon, a text label and a side animation. Each copies its serialized parts from a template
 * message passed to Init(HudMessage, string), then lays them out and draws them. Draw and Tick are
 * meant to be called every frame. The base class supplies the shared layout state: m_rect,
 * m_offset, m_label, m_background and the m_curTime, m_downTime and m_showTime timers.
 */
using System;
using UnityEngine;

[Serializable]
public class GoalMessage : HudMessage
{
	[SerializeField]
	private Label m_starLabel;

	/// <summary>
	/// Takes the star label reference from the template m; the cast throws InvalidCastException if
	/// m is not a GoalMessage.
	/// </summary>
	public override void Init(HudMessage m, string text)
	{
		base.Init(m, text);
		GoalMessage goalMessage = (GoalMessage)m;
		this.m_starLabel = goalMessage.m_starLabel;
		this.m_starLabel.Init();
		this.m_type = HudMessage.MessageType.Goal;
	}

	public override void Init()
	{
		base.Init();
		this.m_starLabel.Init();
	}

	public void SetStarText(string text)
	{
		this.m_starLabel.SetText(text);
	}

	/// <summary>
	/// Draws the base message first, then the star label at its own rect moved up by m_offset, so
	/// it slides with the rest of the message.
	/// </summary>
	public override void Draw()
	{
		base.Draw();
		this.m_rect = this.m_starLabel.GetRect();
		this.m_rect.y -= this.m_offset;
		this.m_starLabel.Draw(this.m_rect);
	}
}

[Serializable]
public class AchievementMessage : HudMessage
{
	[SerializeField]
	private SimpleImage m_ladle;

	[SerializeField]
	private TextureAtlas m_effectAtlas;

	[SerializeField]
	private HudAnimation m_animation;

	[SerializeField]
	private float m_distance;

	/// <summary>
	/// Measured in Init() to size the label and background; Draw reuses the stored size and does
	/// not measure again.
	/// </summary>
	private GUIContent m_content = new GUIContent();

	private Vector2 m_lableSize;

	private bool m_animationIsPlaying;

	/// <summary>
	/// Copies the icon, effect atlas and animation references from the template, then runs Init()
	/// so the layout uses the copied parts. The cast throws if m is not an AchievementMessage.
	/// </summary>
	public override void Init(HudMessage m, string text)
	{
		base.Init(m, text);
		AchievementMessage achievementMessage = (AchievementMessage)m;
		this.m_ladle = achievementMessage.m_ladle;
		this.m_effectAtlas = achievementMessage.m_effectAtlas;
		this.m_effectAtlas.Init();
		this.m_animation = achievementMessage.m_animation;
		this.m_type = HudMessage.MessageType.Achievement;
		this.Init();
	}

	/// <summary>
	/// Sizes the background to fit everything: label width, gap, icon width and 4% of the screen as
	/// margins, centred horizontally. Example: screen 1000, label 200, m_distance 0.01, icon 50
	/// gives 200+10+50+40 = 300 wide at x = 350.
	/// </summary>
	public override void Init()
	{
		base.Init();
		this.m_ladle.Init(SingletonGameObject<FrontendManager>.Instance().GetFrontendAtlas());
		this.m_lableSize = this.m_label.CalcSize(this.m_content);
		float width = this.m_lableSize.x + this.m_distance * Screen.width + this.m_ladle.GetRect().width + 0.04f * Screen.width;
		this.m_rect = this.m_background.GetRect();
		this.m_rect.width = width;
		this.m_rect.x = (Screen.width - width) / 2f;
		this.m_background.SetRect(this.m_rect);
		this.m_animation.Init(this.m_effectAtlas);
	}

	/// <summary>
	/// Lays out left to right from the background's x: a 2%-of-screen margin, the icon, a gap of
	/// m_distance times screen width, then the label. This uses the same widths Init() added up,
	/// leaving the other 2% as a right margin.
	/// </summary>
	public override void Draw()
	{
		this.m_rect = this.m_background.GetRect();
		this.m_rect.y -= this.m_offset;
		this.m_background.Draw(this.m_rect);
		this.m_rect = this.m_ladle.GetRect();
		this.m_rect.x = this.m_background.GetRect().x + 0.02f * Screen.width;
		this.m_rect.y -= this.m_offset;
		this.m_ladle.Draw(this.m_rect);
		float x = this.m_rect.x + this.m_rect.width + this.m_distance * Screen.width;
		this.m_rect = this.m_label.GetRect();
		this.m_rect.x = x;
		this.m_rect.y -= this.m_offset;
		this.m_rect.width = this.m_lableSize.x;
		this.m_rect.height = this.m_lableSize.y;
		this.m_label.Draw(this.m_rect);
		// The animation is drawn twice, centred on the background's left edge and then its right
		// edge. Unlike the other parts it is not moved by m_offset.
		this.m_rect = this.m_animation.GetRect();
		this.m_rect.x = this.m_background.GetRect().x - this.m_rect.width / 2f;
		this.m_animation.Draw(this.m_rect);
		this.m_rect.x = this.m_background.GetRect().x + this.m_background.GetRect().width - this.m_rect.width / 2f;
		this.m_animation.Draw(this.m_rect);
	}

	/// <summary>
	/// Starts the animation once, on the first tick where m_curTime is strictly between m_downTime
	/// and m_downTime + m_showTime. The flag is never cleared, so an instance plays it only once,
	/// but the animation is ticked every frame.
	/// </summary>
	public override void Tick(float delta)
	{
		base.Tick(delta);
		if (!this.m_animationIsPlaying && this.m_curTime > this.m_downTime && this.m_curTime < this.m_downTime + this.m_showTime)
		{
			this.m_animationIsPlaying = true;
			this.m_animation.Play();
		}
		this.m_animation.Tick(delta);
	}
}
