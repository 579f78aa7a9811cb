using System.Linq;
using UnityEngine;
using Xunit;

// The rules under building and moving: LevelLoader's errors, the Position/MoveProperty cycles, the spikes' phases.
public class MotionRuleTests
{
	[Fact]
	public void MissingOrEmptyLevelFileRaisesTheLoadersErrors()
	{
		foreach (bool empty in new[] { false, true })
		{
			Game.StartAgain(() => SecurePrefs.SetInt("progress_challenge", 2));
			if (empty) Engine.RegisterResource("Levels/All_Levels_Final/01_03.level", new TextAsset(new byte[0]));
			string o = Game.Do("tap Play", "wait 1", "tap MenuLevel#3", "wait 1", "tap ClickCharacterNext", "wait 3");
			Assert.Contains("script error: Exception: " + (empty ? "Level has no data" : "Level 'Levels/All_Levels_Final/01_03.level' not found"), o);
		}
	}

	// An object moved by a Position at (5, 3), in the camera's range: 3 units right and back at 1 unit a
	// second with 1 s waits at both ends (a cycle of 8 s), or round a circle of radius 2 at 90 degrees a second.
	static Position Mover(ModeMove mode)
	{
		Position p = new GameObject("mover").AddComponent<Position>();
		(p.x, p.y) = (5f, 3f);
		bool round = mode == ModeMove.Circle;
		p.movingProperty1 = new MoveProperty { mode = mode, moveTo = round ? 0 : 3, speed = round ? 90 : 1, timeWait = 1, radiusX = 2, radiusY = 2 };
		return p;
	}

	[Fact]
	public void PositionsGoBackAndForthWithWaitsGoRoundAndASwitchStopsThemAtTheCycleEnd()
	{
		Game.IntoLevel();
		Position line = Mover(ModeMove.Horizontal), held = Mover(ModeMove.Horizontal), round = Mover(ModeMove.Circle);
		float[] lineX = { 6.5f, 8f, 6.5f, 5f, 6.5f }, heldX = { 6.5f, 8f, 6.5f, 5f, 5f };
		for (int i = 0; i < 5; i++)
		{
			// Times 1.5, 3.5, 5.5, 7.5, 9.5: going, waiting at the far end, coming back, waiting, going again.
			Game.Do(i == 0 ? "wait 1.5" : "wait 2");
			float t = 1.5f + 2 * i, a = t * 90f * Mathf.Deg2Rad;
			Assert.Equal(lineX[i], line.transform.position.x, 0.1f);
			Assert.Equal(heldX[i], held.transform.position.x, 0.1f);
			Assert.Equal(5f + 2f * Mathf.Cos(a), round.transform.position.x, 0.1f);
			Assert.Equal(3f + 2f * Mathf.Sin(a), round.transform.position.y, 0.1f);
			Assert.Equal(3f, line.transform.position.y);
			// Switched while going, it carries on to the end of its cycle (t = 7) and stays there.
			if (i == 0) held.onPushSwitchButton();
		}
		Assert.True(held.movingProperty1.time.Paused);
		// Switched back, it starts a new cycle.
		held.onPushSwitchButton();
		Game.Do("wait 1.5");
		Assert.Equal(6.5f, held.transform.position.x, 0.1f);
		Assert.Equal(8f, line.transform.position.x, 0.1f);
	}

	[Fact]
	public void SpikesRestComeOutStayDangerousAndGoBackInOrStayOutWithoutRest()
	{
		Game.IntoLevel();
		PicScript Spike(float rest) => Spawner.instance.AddPic(new InfoPic
		{
			x = 6, y = 3, tempsReplie = rest, tempsAnimSort = 0.5f, tempsDangereux = 1f, tempsAnimRentre = 0.5f,
			expand = Vector3.up, s = Spawner.instance.SpriteBy("pi_1"), s2 = Spawner.instance.SpriteBy("pi_2"),
		});
		PicScript spike = Spike(1f), always = Spike(0f);
		// How far out the spike is (0 in, 1 out), read from its collider, which grows with it.
		float Out(PicScript p) => p.colliderPic.size.y - 0.6f;
		// Times 0.5, 1.1, 1.4, 2, 2.6, 2.9, 3.5 of the 3 s cycle: in, coming out, dangerous, going back in, in.
		float[] waits = { 0.5f, 0.6f, 0.3f, 0.6f, 0.6f, 0.3f, 0.6f }, outs = { 0f, 0.2f, 0.8f, 1f, 0.8f, 0.2f, 0f };
		for (int i = 0; i < waits.Length; i++)
		{
			Game.Do("wait " + waits[i]);
			Assert.Equal(outs[i], Out(spike), 0.1f);
			Assert.Equal(1f, Out(always), 0.001f);
		}
		// Switched at 3.5, it stops in at the cycle's end (6) and stays in at 8; switched back, it goes on.
		spike.onPushSwitchButton();
		Game.Do("wait 4.5");
		Assert.Equal(0f, Out(spike), 0.1f);
		spike.onPushSwitchButton();
		Game.Do("wait 2");
		Assert.Equal(1f, Out(spike), 0.1f);
	}
}
