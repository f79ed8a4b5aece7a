// Stand-in for the Unity engine (not Unity itself): immediate-mode GUI, recording what each frame
// draws for the Player's look, and clicking the button whose label the Player names.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
	}

	public static class GUI
	{
		public static List<string> drawn = new List<string> ();
		public static string clicked;

		public static void Box (Rect position, string text, GUIStyle style = null)
		{
			drawn.Add ("box \"" + text + "\"" + (style == null ? "" : " " + style.normal.textColor));
		}

		public static bool Button (Rect position, string text)
		{
			drawn.Add ("button \"" + text + "\"");
			return text == clicked;
		}

		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			drawn.Add ("scroll view at " + scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView ()
		{
		}
	}
}
