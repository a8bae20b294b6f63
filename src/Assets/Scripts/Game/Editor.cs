/*
 * Holds a level count, a cap of 100 levels, and the owning game.
 */
using UnityEngine;

namespace Ralvelia
{
	public class Editor
	{
		public const int MAX_LEVELS = 100;
		public int num_levels;
		public RGame game;

		public Editor (RGame g)
		{
			game = g;
		}
	}
}
