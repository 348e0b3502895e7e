// Stand-in for the Unity engine: GUIUtility (keyboard focus, state objects, pivot transforms of GUI.matrix).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's GUIUtility also exposes hotControl and GetControlID, but this stub does not.
	/// </summary>
	public class GUIUtility
	{
		public static int keyboardControl
		{
			get { return GuiSystem.sm_keyboardControl; }
			set { GuiSystem.sm_keyboardControl = value; }
		}

		public static object GetStateObject(Type t, int controlID)
		{
			return GuiSystem.GetStateObject(t, controlID);
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 current = GuiSystem.sm_matrix;
			Vector2 pivot = GuiSystem.Unclip(pivotPoint);
			Matrix4x4 lhs = Matrix4x4.Multiply(
				Matrix4x4.Multiply(Matrix4x4.Translate(pivot.x, pivot.y), Matrix4x4.RotateZ(angle)),
				Matrix4x4.Translate(-pivot.x, -pivot.y));
			GuiSystem.sm_matrix = Matrix4x4.Multiply(lhs, current);
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 current = GuiSystem.sm_matrix;
			Vector2 pivot = GuiSystem.Unclip(pivotPoint);
			Matrix4x4 lhs = Matrix4x4.Multiply(
				Matrix4x4.Multiply(Matrix4x4.Translate(pivot.x, pivot.y), Matrix4x4.Scale(scale.x, scale.y)),
				Matrix4x4.Translate(-pivot.x, -pivot.y));
			GuiSystem.sm_matrix = Matrix4x4.Multiply(lhs, current);
		}
	}
}
