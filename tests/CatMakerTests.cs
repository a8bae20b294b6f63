using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class CatMakerTests
	{
		// Job 16: a cat made in the cat maker is kept in its slot, comes back when its slot is picked again,
		// and is still there after a restart (leaving the maker saves).
		[Fact]
		public void CatMadeInSlotSurvivesRestart()
		{
			GameRun run = new GameRun();
			RGame g = run.game;
			run.MainMenuEntry(13, GameState.GS_CATMAKER);
			run.Frames(2);
			float top = RGame.UI_TOP + UIElement.TITLE_GAP_TOP;
			Vector2 top_right = new Vector2(RGame.UI_RIGHT - 75f, top);
			Vector2 back = new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL);
			run.TapUI(top_right);					// parts: OUTER FUR
			run.TapUI(new Vector2(0f, top + 65f));	// the middle header: colours
			run.TapUI(top_right);					// BODY
			run.TapUI(new Vector2(-75f * 2.5f, RGame.UI_BOTTOM - 34f));	// 4th box of the body colour row
			// The 4th box is colour index 3 (0-based); the tap also sets the body texture to 1.
			Assert.Equal(1, g.cm_tex_body);
			Assert.Equal(3, g.cm_cidx_body);

			run.TapUI(new Vector2(RGame.UI_LEFT + 75f, top));	// SLOTS
			run.RunUntil(GameState.GS_CATMAKER_SLOTS);
			run.Frames(2);
			// Opening the slots screen has already stored the edited cat in slot 0.
			Assert.Equal(1, g.cm_slots[0].cm_tex_body);

			// slot 2 (right of slot 1) holds a plain cat; slot 1 gives ours back
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL + 30f + 135f, -135f));
			// Thirty frames let the slot switch finish before the cat's fields are read.
			run.Frames(30);
			Assert.Equal(1, g.cm_slot_active);
			Assert.Equal(0, g.cm_tex_body);
			// Slot 1 sits 135 to the left of slot 2.
			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL + 30f, -135f));
			run.Frames(30);
			Assert.Equal(0, g.cm_slot_active);
			Assert.Equal(1, g.cm_tex_body);
			Assert.Equal(3, g.cm_cidx_body);

			// back to the maker, then back to the main menu (its back button sits above the two colour rows)
			run.TapUI(back);
			run.RunUntil(GameState.GS_CATMAKER);
			run.Frames(2);
			run.TapUI(new Vector2(back.x, RGame.UI_BOTTOM - 34f - 63f - 85f));
			run.RunUntil(GameState.GS_MAIN_MENU);

			// A new run on the same save path reads only what leaving the maker wrote.
			RGame again = new GameRun(run.save_path).game;
			Assert.Equal(0, again.cm_slot_active);
			Assert.Equal(1, again.cm_slots[0].cm_tex_body);
			Assert.Equal(3, again.cm_slots[0].cm_cidx_body);
			// Slot 1 was never edited, so it still holds the plain cat.
			Assert.Equal(0, again.cm_slots[1].cm_tex_body);
		}
	}
}
