using Ralvelia;
using Xunit;

namespace Ralvelia.Tests
{
	public class StartTests
	{
		// Job 1: the start goes GS_INIT -> GS_INTRO -> GS_MAIN_MENU, loading what it needs on the way.
		[Fact]
		public void StartReachesMainMenu()
		{
			GameRun run = new GameRun();
			Assert.Equal(GameState.GS_INIT, run.game.game_state);
			run.RunUntil(GameState.GS_INTRO, 5);
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			Assert.Equal(3, run.game.prop_manager.d_rock_cv.Length);
			Assert.All(run.game.prop_manager.d_rock_cv, v => Assert.True(v.Length > 2));
			Assert.True(run.game.url[9].MXnumQuads > 0);
		}
	}
}
