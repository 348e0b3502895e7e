/*
 * Forwards Repaint and Layout events from OnGUI to OnDraw, and exposes the object's AudioSource.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{
	public delegate void Delegate();

	public Delegate OnDraw;

	public AudioSource GetSoundSource()
	{
		return audio;
	}

	void OnGUI()
	{
		if(Event.current.type == EventType.Repaint || Event.current.type ==EventType.Layout)
		{
			OnDraw();
		}
	}

}
