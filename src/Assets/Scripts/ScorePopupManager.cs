/*
 * Keeps a fixed ring of 20 popups. Create overwrites the next slot in turn, reusing the oldest
 * even if it is still alive. Update raises the alpha value a by 2 per second and moves the popup
 * up, and kills it when a reaches 2, one second after creation.
 */
using UnityEngine;

namespace Ralvelia
{
	public class ScorePopupManager
	{
		public const int MAX_SP = 20;
		public const float SP_FADE_SPEED = 2f;
		public const float SP_RISE_SPEED = 2f;
		
		public int next_sp;

		public RGame game;
		public ScorePopup[] sp = new ScorePopup[MAX_SP];
		
		public ScorePopupManager(RGame g)
		{
			game = g;
			
			for (int k = 0; k < MAX_SP; k++)
			{
				sp[k] = new ScorePopup();
			}
		}
		
		public void DestroyAll()
		{
			for (int k = 0; k < MAX_SP; k++)
			{
				sp[k].alive = false;
			}
		}
		
		public void Create(string s, Vector2 pos, Color c, float sz)
		{
			sp[next_sp].alive = true;
			sp[next_sp].s = s;
			sp[next_sp].pos = pos;
			sp[next_sp].c = c;
			sp[next_sp].sz = sz;
			sp[next_sp].a = 0f;
			
			next_sp = (next_sp + 1) % MAX_SP;
		}
		
		public void Update()
		{
			for (int k = 0; k < MAX_SP; k++)
			{
				if (sp[k].alive)
				{
					sp[k].a += RGame.FRAMETIME_UI * SP_FADE_SPEED;
					
					if (sp[k].a >= 2f)
					{
						sp[k].alive = false;
					}
					else
					{
						// y decreases by 2 per second in UI frame time.
						sp[k].pos.y -= RGame.FRAMETIME_UI * SP_RISE_SPEED;
					}
				}
			}
		}
	}
}
