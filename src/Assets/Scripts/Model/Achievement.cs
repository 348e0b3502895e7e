/*
 * Base for achievements. It holds the id, the translated description and the achieved flag, and
 * defines lifecycle hooks that subclasses override. Achieve sets the flag and raises
 * EventAchieved.
 */
using UnityEngine;
[System.Serializable]
public abstract class Achievement
{
	[SerializeField]
	private string m_id;
	protected string m_desc;
	protected bool m_isAchieved;
	protected bool m_isInGame;

	public event System.Action<Achievement> EventAchieved;

	public virtual void Init()
	{
		m_desc = m_id.Translate();
	}

	public virtual void DeInit() {}

	public virtual void OnLanguageChange() 
	{
		m_desc = m_id.Translate();
	}

	public virtual void StartGame(){}
	public virtual void EndGame(){}

	public string GetDesc()
	{
		return m_desc;
	}

	public string GetID()
	{
		return m_id;
	}

	public bool IsAchieved()
	{
		return m_isAchieved;
	}

	/// <summary>
	/// Sets the flag without raising EventAchieved. Subclasses read m_isAchieved in Init or
	/// StartGame to skip subscribing.
	/// </summary>
	public void SetAchieved(bool achieved)
	{
		m_isAchieved = achieved;
	}

	protected void Achieve()
	{
		m_isAchieved = true;

		// Invoke throws if nothing is subscribed, so a listener must attach before any subclass
		// can call Achieve.
		EventAchieved.Invoke(this);
	}

	public abstract int GetGoal();
	public abstract int GetCurrent();
}
