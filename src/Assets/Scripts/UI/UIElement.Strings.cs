/*
 * Draws small text with one of three alignments by shifting the position down and scaling the
 * size, then handing off to the game's aligned draw calls. One method overrides the text's alpha.
 * The other draws a faint black copy first and the real text over it.
 */
using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement
	{
		/// <summary>
		/// Replaces c1's alpha with a. The y shift of 5 * scale and the size of 15 * scale match
		/// DrawStringSmallShadow, so both place text alike. An offset not listed in the switch
		/// draws nothing.
		/// </summary>
		public void DrawStringSmallAlpha(string s, Vector2 pos, float scale, StringOffset so, Color c1, float a){

			pos.y += scale * 5f;
			c1.a = a;
			switch(so){
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos, 15f * scale , c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos, 15f * scale , c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos, 15f * scale , c1);
				break;
			}
		}
	
		public void DrawStringSmallShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1){
			
			Color c2 = Color.black;
			// The shadow's opacity follows the text, e.g. text alpha 0.5 gives a shadow alpha of
			// 0.2.
			c2.a = 0.4f * c1.a;
			
			pos.y += scale * 5f;
			switch(so){
			case StringOffset.CENTER:
				// The shadow is drawn first, 1.2 units along +y, so the main text drawn next
				// covers it.
				game.DrawStringAlignCenter(s, pos + Vector2.up * 1.2f , 15f * scale , c2);
				game.DrawStringAlignCenter(s, pos , 15f * scale , c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos + Vector2.up * 1.2f, 15f * scale , c2);
				game.DrawStringAlignRight(s, pos , 15f * scale , c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos + Vector2.up * 1.2f, 15f * scale , c2);
				game.DrawStringAlignLeft(s, pos , 15f * scale , c1);
				break;
			}
		}

	}
}
