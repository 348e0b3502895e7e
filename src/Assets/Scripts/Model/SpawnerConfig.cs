/*
 * Spawner asset with an id, the spawned kitchen object, a collision adjustment, a target id,
 * places, a sound and an image. Init loads the image, choosing it by the food's upgrade grade when
 * upgradeable.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerConfig : ScriptableObject
{
	public string 		m_id;

	public bool			m_upradeable;


	[SerializeField]
	private string 		m_imageName;
	[SerializeField]
	private string[]	m_upgrades;

	public KitchenItemObject 	m_spawnObject;

	/// <summary>
	/// Defaults to the full unit rect.
	/// </summary>
	public Rect 		m_collisionDiff = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	public string		m_targetId;

	public ItemPlace[] m_places;

	[SerializeField]
	private AudioClip	m_soundClip;

	private SimpleImage m_image;

	public virtual void Init(TextureAtlas atlas)
	{
		m_image = new SimpleImage();

		if (m_upradeable)
		{
			// Grade 0 uses m_imageName, and grade g uses m_upgrades[g-1]; grade 2 uses
			// m_upgrades[1]. m_upgrades needs an entry for every grade above 0.
			int grade = UpgradesManager.Instance().GetGradeForFood(m_id);
			if (grade == 0)
			{
				m_image.Init(atlas, m_imageName);
			}
			else
			{
				m_image.Init(atlas, m_upgrades[grade - 1]);
			}
		}
		else
		{	
			m_image.Init(atlas, m_imageName);
		}
	}

	public SimpleImage GetImage()
	{
		return m_image;
	}

	public AudioClip GetSound()
	{
		return m_soundClip;
	}
}
