/*
 * Interior item asset whose sprite is chosen by upgrade grade.
 */
using UnityEngine;

[System.Serializable]
public class InteriorItemConfig : ScriptableObject
{
	public string 	m_imageName;
	public ItemInteriorPlace[] m_places;

	private SimpleImage m_image;

	public void Init(TextureAtlas atlas, int grade)
	{
		m_image = new SimpleImage();
		// Appends "_0" and grade+1, so grade 0 gives name_01 and grade 2 gives name_03.
		string name = m_imageName + "_0" + (grade + 1);
		m_image.Init(atlas, name);
	}

	public SimpleImage GetImage()
	{
		return m_image;
	}
}
