/*
 * Preparer asset with an id, the item ids for its take, ready and over stages, ready and over
 * times, optional image and effect image, places and a ding sound.
 */
using UnityEngine;

[System.Serializable]
public class PreparerConfig : ScriptableObject
{
	public string	m_id;

	public string 	m_takeId;
	public string 	m_readyId;
	public string 	m_overId;

	public float	m_timeReady;
	public float	m_timeOver;

	public bool		m_haveImage;
	public SimpleImage m_image;

	public bool		m_hasEffect;
	public SimpleImage m_effectImage;

	public ItemPlace[] m_places;


	[SerializeField]
	private AudioClip	m_dingSound;

	public void Init(TextureAtlas atlas)
	{
		// Each image is loaded only when its flag is set; otherwise it is left as serialized.
		if (m_haveImage)
		{
			m_image.Init(atlas);
		}

		if (m_hasEffect)
		{
			m_effectImage.Init(atlas);
		}
	}

	public AudioClip GetDingSound()
	{
		return m_dingSound;
	}
}
