/*
 * Round-trips levels through RawWriter and RawReader and checks how the static
 * BBA_LevelData.Version steers reading. Save lets the level write its own version header and
 * blocks. Load reads that Int32 into Version first and only then calls OnLoad, because block reads
 * depend on it. Tests that read single blocks or hand-built files set Version themselves
 * beforehand.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level file format through BBA_LevelData.OnSave/OnLoad, RawWriter and RawReader.
public class LevelFileTests
{
	static byte[] Save(BBA_LevelData level)
	{
		var stream = new MemoryStream();
		// The bytes are taken only after the using block has disposed the writer.
		using (var w = new RawWriter(stream)) level.OnSave(w);
		return stream.ToArray();
	}

	static BBA_LevelData Load(byte[] data)
	{
		var level = new BBA_LevelData();
		using (var r = new RawReader(data))
		{
			BBA_LevelData.Version = r.ReadInt32();
			level.OnLoad(r);
		}
		return level;
	}

	[Fact]
	public void SavedLevelLoadsBackTheSame()
	{
		var wall = new BBA_Bloc { kind = BBA_Bloc.WALL, position = new Vector3(3, 0, 0), switchTimer = 7 };
		// The empty default Tile does not survive the round trip; only the A11 tile comes back.
		wall.tiles = new[] { new Tile { spriteName = "A11", x = 3, y = 0, width = 2, height = 1, group = 4 }, new Tile() };
		wall.collidable = new Collidable { isCollider = true, x = 3, y = 0, w = 2, h = 1 };
		var door = new BBA_Bloc { kind = BBA_Bloc.DOOR, position = new Vector3(9, 1, 0) };
		door.activable = new Activable { isActivable = true, dx = -2, dy = 0 };
		door.move1 = new Movable { style = Movable.VERTICAL, paused = false, from = 1, to = 2, speed = 3, timeWait = 1 };
		var spike = new BBA_Bloc { kind = BBA_Bloc.SPIKE_DOWN, position = new Vector3(5, 1, 0), direction = BBA_Bloc.DIR_UP };
		spike.spike = new Spike { tempsReplie = 2, tempsDecalage = 0.5f, size = 2 };
		spike.sound = new Soundable { soundID = Soundable.LAVA, minRadius = 1, maxRadius = 4 };
		var sw = new BBA_Bloc { kind = BBA_Bloc.SWITCH, position = new Vector3(7, 1, 0), switchTimer = 5 };
		var original = new BBA_LevelData { name = "1-1", background = 2, music = 1, blocs = new[] { wall, door, spike, sw } };

		var loaded = Load(Save(original));

		// After loading, Version holds the newest layout, the one the writer used.
		Assert.Equal(BBA_LevelData.LATEST_VERSION, BBA_LevelData.Version);
		Assert.Equal("1-1", loaded.name);
		Assert.Equal(4, loaded.total);
		// Switches are written first, so they come back first.
		Assert.Equal(BBA_Bloc.SWITCH, loaded.blocs[0].kind);
		// GetAtXY finds blocks by position, so these checks do not depend on the order in which
		// blocks were written.
		var w2 = loaded.GetAtXY(3, 0);
		Assert.Equal(BBA_Bloc.WALL, w2.kind);
		Assert.Single(w2.tiles);
		Assert.Equal("A11", w2.tiles[0].spriteName);
		Assert.Equal(4, w2.tiles[0].group);
		Assert.Equal(7, w2.switchTimer);
		Assert.Equal(2f, w2.collidable.w);
		var d2 = loaded.GetAtXY(9, 1);
		Assert.Equal(-2, d2.activable.dx);
		Assert.Equal(Movable.VERTICAL, d2.move1.style);
		Assert.Equal(3f, d2.move1.speed);
		var s2 = loaded.GetAtXY(5, 1);
		Assert.Equal(2, s2.spike.size);
		Assert.Equal(0.5f, s2.spike.tempsDecalage);
		Assert.Equal(4f, s2.sound.maxRadius);

		// Version 3 blocks carry only the groups their kind uses and still read back one after another.
		BBA_LevelData.Version = BBA_LevelData.VERSION_3;
		// Version is static, so it selects the version-3 layout for both the writes and the reads
		// here.
		var stream = new MemoryStream();
		using (var w = new RawWriter(stream)) { sw.OnSave(w); spike.OnSave(w); }
		BBA_Bloc sw3 = new BBA_Bloc(), spike3 = new BBA_Bloc();
		using (var r = new RawReader(stream.ToArray())) { sw3.OnLoad(r); spike3.OnLoad(r); }
		Assert.Equal(5, sw3.switchTimer);
		Assert.Equal(BBA_Bloc.SPIKE_DOWN, spike3.kind);
		Assert.Equal(2, spike3.spike.size);
	}

	[Fact]
	public void BadVersionAndShortFilesRaiseErrors()
	{
		// With Version set to 3, OnLoad throws a plain Exception whose message names that version.
		BBA_LevelData.Version = 3;
		using (var r = new RawReader(new byte[8]))
			Assert.Equal("Bad Version number: 3", Assert.Throws<Exception>(() => new BBA_LevelData().OnLoad(r)).Message);
		var data = Save(new BBA_LevelData { name = "x", blocs = new[] { new BBA_Bloc { kind = BBA_Bloc.COIN } } });
		// Dropping the last four bytes, or offering only two bytes (too few for the version
		// Int32), both end in EndOfStreamException.
		Assert.Throws<EndOfStreamException>(() => Load(data.Take(data.Length - 4).ToArray()));
		Assert.Throws<EndOfStreamException>(() => Load(new byte[2]));
	}

	[Fact]
	public void OlderVersionsLackTheTileGroupAndSwitchTimerAndShippedLevelsLoad()
	{
		foreach (int version in new[] { 0, 1 })
		{
			var stream = new MemoryStream();
			using (var w = new RawWriter(stream))
			{
				BBA_LevelData.Version = version; // what an older editor wrote: header then blocks
				w.WriteInt32(version); w.WriteLString("old"); w.WriteInt32(1); w.WriteInt32(0); w.WriteInt32(1);
				var b = new BBA_Bloc { kind = BBA_Bloc.WALL, switchTimer = 4 };
				b.tiles = new[] { new Tile { x = 1, width = 1, height = 1, group = 3 } };
				b.OnSave(w);
			}
			var loaded = Load(stream.ToArray()).blocs[0];
			// Version 0 blocks carry neither tile group nor switch timer, and version 1 adds only
			// the timer. So group 3 reads back as 0 in both, and the timer survives only in
			// version 1.
			Assert.Equal(0, loaded.tiles[0].group);
			Assert.Equal(version == 0 ? 10 : 4, loaded.switchTimer); // 10 the default
		}
		foreach (string f in new[] { "01_01", "01_02" })
		{
			// Shipped level assets load with versions 0 to 2, and each holds an end block.
			var level = Load(Resources.Load<TextAsset>("Levels/All_Levels_Final/" + f + ".level").bytes);
			Assert.InRange(BBA_LevelData.Version, 0, 2);
			Assert.Contains(level.blocs, b => b.kind == BBA_Bloc.THE_END);
		}
	}
}
