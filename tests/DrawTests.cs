using System.Linq;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	// The drawing each frame: the layers' quads follow what is on screen.
	public class DrawTests
	{
		// the quads drawn this frame (those past it collapse to nothing)
		static int Quads(UnityRenderLayer url)
		{
			// A quad counts when any vertex is off the origin; this relies on EndDrawing2 zeroing
			// the quads past the frame's count.
			return Enumerable.Range(0, url.MXnumQuads).Count(i => url.MXvertices.Skip(i * 4).Take(4).Any(v => v != Vector3.zero));
		}

		// quads whose UVs lie on an atlas entry (a font page)
		static int QuadsOn(UnityRenderLayer url, GameAtlas atlas, int entry)
		{
			Vector2 lt = atlas.left_top[entry], rb = atlas.right_bottom[entry];
			int n = 0;
			for (int i = 0; i < url.MXnumQuads * 4; i += 4)
			{
				// The UV centre, from the diagonal corners 0 and 2; min and max allow an atlas
				// entry stored with either corner order.
				Vector2 uv = (url.MXUVs[i] + url.MXUVs[i + 2]) * 0.5f;
				if (url.MXvertices[i] != Vector3.zero && uv.x > Mathf.Min(lt.x, rb.x) && uv.x < Mathf.Max(lt.x, rb.x) && uv.y > Mathf.Min(lt.y, rb.y) && uv.y < Mathf.Max(lt.y, rb.y))
				{
					n++;
				}
			}
			return n;
		}

		static float MeanX(UnityRenderLayer url)
		{
			// Average of an empty sequence throws, so the layer must have drawn something.
			return Enumerable.Range(0, url.MXnumQuads * 4).Where(i => url.MXvertices[i] != Vector3.zero).Average(i => url.MXvertices[i].x);
		}

		// Job 1/8's drawing: the main menu's element fills its layer and the quads follow it when it moves;
		// another screen draws other quads.
		[Fact]
		public void MenuQuadsFollowTheirElement()
		{
			GameRun run = new GameRun();
			run.RunUntil(GameState.GS_MAIN_MENU);
			run.Frames(90);
			RGame g = run.game;
			// Exactly one alive element across all UI managers on the main menu.
			UIElement menu = Assert.Single(g.ui_manager.SelectMany(m => m.ui_element), e => e.alive);
			int quads = Quads(g.url[9]);
			Assert.True(quads > 100);
			float x = MeanX(g.url[9]);
			menu.position.x += 100f;
			run.Frames(1);
			Assert.Equal(quads, Quads(g.url[9]));
			// The range lets the vertices move between half of the 100 and a little over it.
			Assert.InRange(MeanX(g.url[9]) - x, 50f, 110f);

			run.TapUI(new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL));
			run.RunUntil(GameState.GS_OPTIONS, 200);
			run.Frames(90);
			// The options screen leaves layer 9 empty and draws on layer 8.
			Assert.Equal(0, Quads(g.url[9]));
			Assert.True(Quads(g.url[8]) > 0);
		}

		// Text lands on the layers through both fonts in play: the RAT font's on the UI layer, the KAI font's
		// (score pop-ups) on the game's sprite layer.
		[Fact]
		public void PlayTextThroughBothFonts()
		{
			GameRun run = PlayTests.FirstLevel();
			RGame g = run.game;
			Cat c = PlayTests.WaitForCat(run);
			Assert.True(QuadsOn(g.url[8], g.atlas[1], 1) > 0);		// AtlasIndex1.GAMEFONT1_0, the RAT font's page
			Assert.True(Quads(g.url[7]) > 0);
			PlayTests.ThreeTapRescue(run, c);
			Assert.True(QuadsOn(g.url[7], g.atlas[0], 58) > 0);		// AtlasIndex0.KAI_1, the KAI font's page
		}
	}
}
