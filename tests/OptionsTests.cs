using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// Job 13: options, graphics pop-up, profile, reset progress, credits, more games, rate the game.
	public class OptionsTests
	{
		// the corner buttons (UIElement's layouts; the UI bounds are known once the game has started):
		// bottom left is OPTIONS on the main menu and BACK on the others
		static Vector2 LeftCorner { get { return new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL); } }
		/// <summary>
		/// The top right corner mirrors LeftCorner: right edge inward, top edge downward.
		/// </summary>
		static Vector2 MoreGamesButton { get { return new Vector2(RGame.UI_RIGHT - UIElement.BTN_CORNER_SMALL, RGame.UI_TOP + UIElement.BTN_BOTTOM_SMALL); } }

		// DrawOptionsMenu: rows BTN_CORNER_SMALL apart around the centre
		static readonly Vector2 EFFECTS = new Vector2(-225f, -UIElement.BTN_CORNER_SMALL * 2.75f);
		static readonly Vector2 MUSIC = new Vector2(225f, -UIElement.BTN_CORNER_SMALL * 2.75f);
		static readonly Vector2 PROFILE = new Vector2(0f, -UIElement.BTN_CORNER_SMALL * 0.5f);
		static readonly Vector2 GRAPHICS = new Vector2(0f, UIElement.BTN_CORNER_SMALL * 1.5f);
		static readonly Vector2 CREDITS = new Vector2(0f, UIElement.BTN_CORNER_SMALL * 3.5f);

		// Taps a button and waits for the screen it leads to, ready for input.
		static void Go(GameRun run, Vector2 button, GameState state)
		{
			run.TapUI(button);
			run.RunUntil(state, 300);
			run.Frames(5);
		}

		static GameRun AtMainMenu(string save_path = null)
		{
			GameRun run = new GameRun(save_path);
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			// sub_state 1 is taken as the main menu taking taps. After 300 frames the run is
			// returned anyway, and the next tap may miss.
			for (int i = 0; i < 300 && run.game.sub_state != 1; i++)
			{
				run.Frames(1);
			}
			return run;
		}

		// Options: the sound and music toggles take effect, leaving saves them.
		[Fact]
		public void OptionsToggleSoundAndMusicAndKeepThem()
		{
			GameRun run = AtMainMenu();
			Go(run, LeftCorner, GameState.GS_OPTIONS);
			run.TapUI(EFFECTS);
			run.TapUI(MUSIC);
			Assert.False(run.game.option_sfx);
			Assert.Equal(0f, run.game.audio.volume_fx);
			Assert.False(run.game.option_music);
			Assert.False(run.game.audio.music_enabled);

			// Leaving the options is what saves. The second run on the same save path reads the
			// toggles back from the file.
			Go(run, LeftCorner, GameState.GS_MAIN_MENU);
			GameRun again = AtMainMenu(run.save_path);
			Assert.False(again.game.option_sfx);
			Assert.False(again.game.option_music);
		}

		// Graphics pop-up: each row steps its setting, wrapping from the highest to the lowest.
		[Fact]
		public void GraphicsPopupCyclesTextureAndParticleSettings()
		{
			GameRun run = AtMainMenu();
			Go(run, LeftCorner, GameState.GS_OPTIONS);
			Go(run, GRAPHICS, GameState.GS_GRAPHICS);
			// The starting values are kept to check that three steps come back round to them.
			int ui = UnityManager.itexture_ui, tex = UnityManager.itexture, part = UnityManager.iparticle;
			Assert.Equal(UnityManager.TEXTURE_MAX_UI, ui);
			Assert.Equal(UnityManager.TEXTURE_MAX, tex);
			Assert.Equal(UnityManager.PARTICLE_MAX, part);

			// DrawGraphicsPopup: three rows from y = -210 + 2 * LARGE_STRING + 80, BTN_CORNER_SMALL * 2.25 apart
			float y = -210f + 2f * UIElement.LARGE_STRING + 80f, gap = UIElement.BTN_CORNER_SMALL * 2.25f;
			// Each pass steps all three rows once. The first pass goes from highest to lowest, and
			// the third lands back on the start, so each setting cycles through three values: max,
			// min, the middle one, then max again.
			for (int i = 0; i < 3; i++)
			{
				run.TapUI(new Vector2(0f, y));
				run.TapUI(new Vector2(0f, y + gap));
				run.TapUI(new Vector2(0f, y + gap * 2f));
				if (i == 0)
				{
					Assert.Equal(UnityManager.TEXTURE_MIN, UnityManager.itexture_ui);
					Assert.Equal(UnityManager.TEXTURE_MIN, UnityManager.itexture);
					Assert.Equal(UnityManager.PARTICLE_MIN, UnityManager.iparticle);
				}
			}
			// three steps go all the way round
			Assert.Equal(ui, UnityManager.itexture_ui);
			Assert.Equal(tex, UnityManager.itexture);
			Assert.Equal(part, UnityManager.iparticle);

			Go(run, LeftCorner, GameState.GS_OPTIONS);
		}

		// Credits: they scroll by themselves and go back to the options.
		[Fact]
		public void CreditsRollAndReturnToOptions()
		{
			GameRun run = AtMainMenu();
			Go(run, LeftCorner, GameState.GS_OPTIONS);
			Go(run, CREDITS, GameState.GS_CREDITS);
			UIElement credits = run.game.ui_manager[1].ui_element[run.game.ui_credit];
			Assert.Equal(UIElementType.CREDITS_MENU, credits.type);
			// anim_state carries the scroll, so it must move within 60 frames with no input.
			float scroll = credits.anim_state;
			run.Frames(60);
			Assert.NotEqual(scroll, credits.anim_state);

			Go(run, LeftCorner, GameState.GS_OPTIONS);
		}

		// Profile: the mirror toggle; reset progress: a short hold does nothing; a 5 second hold wipes the save and reloads the scene.
		[Fact]
		public void ProfileMirrorsButtonsAndResetProgressClearsTheSave()
		{
			GameRun run = AtMainMenu();
			Go(run, LeftCorner, GameState.GS_OPTIONS);
			// Turning sound off and leaving the options saves a non-default value, which lets the
			// reset's wipe be seen below.
			run.TapUI(EFFECTS);
			Go(run, LeftCorner, GameState.GS_MAIN_MENU);
			Go(run, LeftCorner, GameState.GS_OPTIONS);
			Go(run, PROFILE, GameState.GS_PROFILE);
			// DrawProfileMenu: MIRROR BUTTONS on top, RESET PROGRESS in the middle row
			run.TapUI(new Vector2(0f, -UIElement.BTN_CORNER_SMALL * 2.5f));
			Assert.True(run.game.option_blast_left);
			Go(run, Vector2.zero, GameState.GS_RESET_PROGRESS);
			// The default of true means a false here was written by the options save.
			Assert.False(PreviewLabs.PlayerPrefs.GetBool("OFX", true));

			// DrawResetProgressMenu: YES at (-155, 45), to be held for 5 seconds
			Vector2 yes = new Vector2(-155f, 45f);
			RGame game = run.game;
			// Holding for 120 frames is short of the hold, so nothing is reset: the same RGame,
			// the same state, and the saved setting is untouched.
			run.TapUI(yes, 120);
			Assert.Same(game, run.game);
			Assert.Equal(GameState.GS_RESET_PROGRESS, run.game.game_state);
			Assert.False(PreviewLabs.PlayerPrefs.GetBool("OFX", true));

			run.TapUI(yes, 330);
			// The scene reload builds a new RGame, and run.game follows it. The wiped save brings
			// the sound back to its default of on.
			Assert.NotSame(game, run.game);
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			Assert.True(run.game.option_sfx);

			GameRun again = AtMainMenu(run.save_path);
			Assert.True(again.game.option_sfx);
		}

		// More games: the main menu's corner button; a title opens its store page, back returns.
		[Fact]
		public void MoreGamesOpensStorePages()
		{
			GameRun run = AtMainMenu();
			// Cleared so that the assert sees only the URL this tap opens.
			Application.last_url = null;
			Go(run, MoreGamesButton, GameState.GS_MORE_GAMES);
			// DrawMoreGamesMenu: ALL GAMES is the fourth row
			run.TapUI(new Vector2(0f, -UIElement.BTN_CORNER_SMALL * 2.5f + UIElement.BTN_CORNER_SMALL * 2.25f * 3f));
			Assert.Equal("http://play.google.com/store/apps/developer?id=Ralvelia", Application.last_url);

			Go(run, LeftCorner, GameState.GS_MAIN_MENU);
			// Visiting the more games screen clears its "new" flag.
			Assert.False(run.game.more_games_new);
		}

		// Rate the game: RATE IT opens the game's store page and goes on to the map.
		[Fact]
		public void RateTheGameOpensStorePage()
		{
			GameRun run = AtMainMenu();
			Application.last_url = null;
			// The game asks on leaving a cleared rate level (GetSelectGameState, far into the game): set what it sets there.
			run.game.next_game_state = GameState.GS_RATE;
			// sub_state 0 so that the main menu takes up next_game_state within the 10 frames.
			run.game.sub_state = 0;
			run.RunUntil(GameState.GS_RATE, 10);
			run.Frames(5);
			// DrawPopupRateTheGame: RATE IT right of the centre
			run.TapUI(new Vector2(250f, 0f));
			Assert.Equal("market://details?id=com.ralvelia.bombcats", Application.last_url);
			run.RunUntil(GameState.GS_MAP, 300);
		}

		// The rate pop-up comes at the rate levels, at most once per ten levels.
		[Fact]
		public void RateLevelsAskOncePerTenLevels()
		{
			GameRun run = new GameRun();
			// IsRateLevel keeps state. After saying yes for 14, it says no when asked again, so
			// these calls must stay in this order.
			Assert.False(run.game.IsRateLevel(13));
			Assert.True(run.game.IsRateLevel(14));
			Assert.False(run.game.IsRateLevel(17));
			Assert.True(run.game.IsRateLevel(41));
			Assert.False(run.game.IsRateLevel(14));
		}
	}
}
