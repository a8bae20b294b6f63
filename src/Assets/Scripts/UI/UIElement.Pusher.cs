using UnityEngine;

namespace Ralvelia
{
	public partial class UIElement
	{
		// GAME_PUSHER: a pulsing ring under the finger while aiming (anim_state3 fades it with show_pusher).
		public void DrawGamePusher()
		{
			if (anim_state3 <= 0f)
			{
				return;
			}
			// Size pulses by 0.05 per unit of anim_state6 and fades with anim_state3; at 1 and 0
			// it is 0.3.
			float s = (0.3f + anim_state6 * 0.05f) * anim_state3;
			Vector2 pos = game.mouse_position_ui;
			game.DrawSpriteUI(pos + Vector2.up * 2f, s, s, game.C_black, 0.4f * anim_state3, (int)AtlasIndex1.RING_THIN);
			game.DrawSpriteUI(pos, s, s, game.C_white, anim_state3, (int)AtlasIndex1.RING_THIN);
		}
	}
}
