/*
 * An item a scroll list can draw into a given rect.
 */
using UnityEngine;

public interface IScrollListItem
{
	void Draw(Rect rect);
}
