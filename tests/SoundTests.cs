using System.Linq;
using System.Reflection;
using Ralvelia;
using UnityEngine;
using Xunit;

namespace Ralvelia.Tests
{
	public class SoundTests
	{
		static readonly Vector2 OPTIONS_EFFECTS = new Vector2(-225f, -UIElement.BTN_CORNER_SMALL * 2.75f);
		static readonly Vector2 OPTIONS_MUSIC = new Vector2(225f, -UIElement.BTN_CORNER_SMALL * 2.75f);

		static Vector2 MainMenuOptions()
		{
			return new Vector2(RGame.UI_LEFT + UIElement.BTN_CORNER_SMALL, RGame.UI_BOTTOM - UIElement.BTN_BOTTOM_SMALL);
		}

		// the sound effect sources playing the named clip
		static AudioSource[] Playing(GameRun run, SoundEffect effect)
		{
			string name = effect.ToString().ToLower();
			return run.game.audio.a_source.Where(s => s.isPlaying && s.clip.name == name).ToArray();
		}

		// the sources that started playing the clip since `before`
		static AudioSource[] Started(GameRun run, SoundEffect effect, AudioSource[] before)
		{
			return Playing(run, effect).Except(before).ToArray();
		}

		// the audio layer's own music source (private)
		static AudioSource Music(GameRun run)
		{
			return (AudioSource)typeof(UnityAudioLayer).GetField("music_source", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.game.audio);
		}

		static GameRun MainMenu()
		{
			GameRun run = new GameRun();
			run.RunUntil(GameState.GS_MAIN_MENU, 600);
			run.Frames(60);
			return run;
		}

		// Job 19: a menu tap plays the select cue, then the button's cue, at their set volumes.
		[Fact]
		public void MenuTapPlaysItsCue()
		{
			GameRun run = MainMenu();
			Assert.Empty(Playing(run, SoundEffect.MENU_SELECT));

			run.TapUI(MainMenuOptions());
			AudioSource select = Assert.Single(Playing(run, SoundEffect.MENU_SELECT));
			AudioSource button = Assert.Single(Playing(run, SoundEffect.BUTTON2));
			Assert.Equal(0.5f, select.volume);
			Assert.Equal(0.9f, button.volume);
			Assert.Equal(1f, button.pitch);
		}

		// Job 19: the menu music starts from the intro; the options' effects toggle silences the cues, the music
		// toggle stops and restarts the music, and a start with music saved off plays none.
		[Fact]
		public void MusicAndEffectsFollowTheOptions()
		{
			GameRun run = MainMenu();
			Assert.True(Music(run).isPlaying);
			Assert.Equal("music3", Music(run).clip.name);

			run.TapUI(MainMenuOptions());
			run.RunUntil(GameState.GS_OPTIONS, 120);
			run.Frames(60);
			AudioSource[] before = Playing(run, SoundEffect.BUTTON1);
			run.TapUI(OPTIONS_EFFECTS);
			Assert.Equal(0f, Assert.Single(Started(run, SoundEffect.BUTTON1, before)).volume);

			run.TapUI(OPTIONS_MUSIC);
			Assert.False(Music(run).isPlaying);
			run.TapUI(OPTIONS_MUSIC);
			Assert.True(Music(run).isPlaying);
			run.TapUI(OPTIONS_MUSIC);

			// leaving the options (the bottom left corner) saves them
			run.TapUI(MainMenuOptions());
			run.RunUntil(GameState.GS_MAIN_MENU, 120);
			GameRun again = new GameRun(run.save_path);
			again.RunUntil(GameState.GS_MAIN_MENU, 600);
			again.Frames(60);
			Assert.False(Music(again).isPlaying);
		}

		// Job 19: a change of game state stops the sounds still playing (KillAllSounds), but for those
		// as long as sound 117 (the achievement's).
		[Fact]
		public void StateChangeStopsSounds()
		{
			GameRun run = MainMenu();
			run.TapUI(MainMenuOptions());
			for (int i = 0; i < 120 && run.game.next_game_state == run.game.game_state; i++)
			{
				run.Frames(1);
			}
			// cues still playing as the state changes (the menus' own end before their 1 s fade-out)
			run.game.audio.PlayCue((int)SoundEffect.BUTTON1);
			run.game.audio.PlayCue((int)SoundEffect.ACHIEVEMENT);
			// the blank clips are all 1 s long: give the achievement's the longer length a real one has
			Assert.Single(Playing(run, SoundEffect.ACHIEVEMENT)).clip.length = 3f;
			run.Frames(1);
			Assert.Equal(GameState.GS_OPTIONS, run.game.game_state);
			Assert.Empty(Playing(run, SoundEffect.BUTTON1));
			Assert.Single(Playing(run, SoundEffect.ACHIEVEMENT));
		}

		// Job 19: sounds end and free their source: a long run of taps keeps playing each tap's cue.
		[Fact]
		public void CuesKeepPlayingThroughManyTaps()
		{
			GameRun run = MainMenu();
			run.TapUI(MainMenuOptions());
			run.RunUntil(GameState.GS_OPTIONS, 120);
			for (int i = 0; i < UnityAudioLayer.MAX_SOURCES; i++)
			{
				run.Frames(90);
				AudioSource[] before = Playing(run, SoundEffect.BUTTON1);
				run.TapUI(OPTIONS_MUSIC);
				Assert.Single(Started(run, SoundEffect.BUTTON1, before));
			}
		}
	}
}
