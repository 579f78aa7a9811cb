using System.Linq;
using UnityEngine;
using Xunit;

// SoundManager's rules under the game's sounds: fading in, sounds on an object, pausing and resuming.
public class SoundTests
{
	static SoundManager Sm => SoundManager.Instance;

	[Fact]
	public void FadeInRisesOnThePlayingSourceAndObjectSoundsSkipSilentSources()
	{
		Game.Start();
		// A sound not played before fades in on the source that plays it.
		Sm.PlaySoundFadeIn("sfx_menu_key", 1f);
		AudioSource key = Sm.audioSourcesOneShot.Single(a => a.isPlaying && a.clip.name == "sfx_menu_key");
		Assert.Equal(0f, key.volume, 0.05f);
		Game.Do("wait 1.2");
		Assert.Equal(1f, key.volume);

		// An object whose source holds no clip gets a source of its own for the sound.
		GameObject speaker = new GameObject("speaker");
		speaker.AddComponent<AudioSource>();
		Sm.PlaySoundPositional("sfx_ingame_jump", speaker, -1, -1);
		Assert.Contains(speaker.GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "sfx_ingame_jump");
	}

	[Fact]
	public void ResumingPlaysOnlyWhatWasPaused()
	{
		// In a level the menu music was stopped and the start jingles have finished.
		Game.IntoLevel();
		string[] Playing() => Sm.audioSourcesLoop.Concat(Sm.audioSourcesOneShot).Where(a => a.isPlaying).Select(a => a.clip.name).ToArray();
		string[] level = { "music_ingame_loop_fadeout2_dynfade", "sfx_ingame_ambiance_loop_fadeout2" };
		Assert.Equal(level, Playing());
		Sm.pause(true);
		Assert.Empty(Playing());
		Sm.pause(false);
		Assert.Equal(level, Playing());
	}
}
