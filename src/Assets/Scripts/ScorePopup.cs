/*
 * Plain data for one floating text popup, pooled and animated by ScorePopupManager.
 */
using UnityEngine;

namespace Ralvelia
{
	public class ScorePopup
	{
		public string s;
		public Color c;
		public float sz;
		public Vector2 pos;
		public float a;
		public bool alive;
		
		public ScorePopup()
		{
			s = "";
			c = Color.white;
			pos = Vector2.zero;
			sz = 1f;
			a = 0f;
			alive = false;
		}
	}
}
