/*
 * Wastebasket asset with an id, one place, a collision adjustment defaulting to the full rect, a
 * serialized image loaded in Init, and a sound.
 */
using UnityEngine;

[System.Serializable]
public class WastebasketConfig : ScriptableObject
{
	public string 		m_id;

	public ItemPlace	m_place;

	public Rect 		m_collisionDiff = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

	[SerializeField]
	private SimpleImage m_image;

	[SerializeField]
	private AudioClip	m_soundClip;

	public virtual void Init(TextureAtlas atlas)
	{
		m_image.Init(atlas);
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
