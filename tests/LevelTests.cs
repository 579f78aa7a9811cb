using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Level 1-1 as the host builds it: building, moving, collecting, firing, getting hurt.
public class LevelTests
{
	static PlayerControl Hero => PlayerControl.instance;
	static PlayerHealth Health => PlayerControl.instance.playerHealth;
	static HUDDisplayManager Hud => HUDDisplayManager.Instance;
	static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
	static Vector3 Pos(Component c) => c.transform.position;
	static KillPlayerIfTouch Enemy(KindEnnemy k, bool hat = false) => All<KillPlayerIfTouch>().First(e => e.kindEnnemi == k && e.has_chapeau == hat && e.parentToKill != e.gameObject);
	static int Children(string parent) => GameObject.Find(parent).transform.childCount;

	// Places the hero (a test's shortcut to far pieces) and runs the game a while.
	static void Put(float x, float y, float wait)
	{
		Hero.transform.position = new Vector3(x, y, 0f);
		Game.Do("wait " + wait);
	}

	[Fact]
	public void LevelOneOneBuildsEveryBlockKind()
	{
		Game.IntoLevel();
		Assert.Contains("levelNumber: Level 1-1", Game.Do("show"));
		int t0 = int.Parse(Hud.timeLabel.text);
		Game.Do("wait 2");
		Assert.InRange(t0 - int.Parse(Hud.timeLabel.text), 1, 2);

		// Walls (floor, sides, shelves, roof, crate) in Physic; their tiles and the background in Graphic.
		var boxes = All<BoxCollider2D>().Where(b => b.transform.parent == GameObject.Find("Physic").transform).ToList();
		Assert.Equal(8, boxes.Count(b => b.gameObject.layer == LayerMask.NameToLayer("Mur")));
		Assert.Contains(GameObject.Find("Graphic").transform.Cast<Transform>(), t => t.GetComponent<SpriteRenderer>().sprite.name == "BGround");
		// Smoke walls in groups 1 and 2; the moving and the breakable platforms; lava, fireball, spike.
		Assert.Equal(new[] { 1, 2 }, TileFumee.groups.Keys.OrderBy(k => k));
		Assert.Single(boxes, b => b.gameObject.layer == LayerMask.NameToLayer("Plateformes") && b.GetComponent<Position>() != null);
		Assert.Equal(3, All<Friable>().Single().tiles.Count);
		Assert.Equal(2, All<LavePiege>().Length);
		Assert.Equal(ModeMove.Vertical, All<BouleDeFeu>().Single(b => !b.isSmall).transform.parent.GetComponent<Position>().movingProperty1.mode);
		Assert.Single(All<PicScript>());
		// One enemy of each kind, a second rectangle with a hat.
		var enemies = All<KillPlayerIfTouch>().Where(e => e.parentToKill != e.gameObject).ToList();
		Assert.Equal(new[] { KindEnnemy.Triangle, KindEnnemy.Square, KindEnnemy.Rectangle, KindEnnemy.Rectangle, KindEnnemy.Vollant, KindEnnemy.Pierre }, enemies.Select(e => e.kindEnnemi).OrderBy(k => k));
		Assert.Single(enemies, e => e.has_chapeau);
		// Pickups; the switch drives the door and the trap; the checkpoint and the end flag.
		var pickups = All<Collectible>().Where(c => c.kind != KindCollectible.Hat).GroupBy(c => c.kind).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(7, pickups[KindCollectible.Coin]);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { KindCollectible.Life, KindCollectible.Key, KindCollectible.Ammo }.Select(k => pickups[k]));
		Assert.Equal(new[] { new Vector2(17, 1), new Vector2(27, 5) }, All<SwitchScript>().Single().li.Select(s => (Vector2)Pos(s.target)));
		Assert.Equal(new Vector2(20, 1), (Vector2)Pos(All<CheckPoint>().Single(c => c.number == 1)));
		Assert.Equal(new Vector2(37, 1), (Vector2)Pos(All<DrapeauFin>().Single()));

		// Retried past a thousand spinning coins in all, it still builds them without an error.
		string retries = string.Concat(Enumerable.Range(0, 145).Select(i => Game.Do("tap Pause", "tap RetryFromPause", "wait 1")));
		Assert.DoesNotContain("script error", retries);
	}

	[Fact]
	public void HeroWalksJumpsGripsWallsFallsAndIsFollowed()
	{
		Game.IntoLevel();
		Game.Do("press btnRight", "wait 0.5", "release btnRight", "wait 0.2");
		float x = Pos(Hero).x;
		Assert.InRange(x, 4.3f, 5.5f);
		Game.Do("press btnLeft", "wait 0.3", "release btnLeft", "wait 0.2");
		Assert.InRange(Pos(Hero).x, x - 2f, x - 1f);

		// Jump, then double jump; the shadow stays on the ground, smaller.
		Put(23f, 1.5f, 0.3f);
		Game.Do("tap btnJump", "wait 0.3");
		float y = Pos(Hero).y;
		Assert.InRange(y, 3.3f, 4.3f);
		GameObject shadow = Hero.playerVisual.shadowC;
		Assert.True(shadow.activeSelf);
		Assert.Equal(1f, Pos(shadow.transform).y, 3);
		Assert.InRange(shadow.transform.localScale.x, 0.05f, 0.6f);
		Game.Do("tap btnJump", "wait 0.3");
		Assert.InRange(Pos(Hero).y, 5.2f, 6.5f);
		// The camera follows the hero.
		Assert.Equal(23f, Pos(CameraFollow.instance).x, 1);
		Assert.InRange(CameraFollow.instance.rangeMinX, 14f, 15f);
		Game.Do("wait 1.5");
		Assert.Equal(1.45f, Pos(Hero).y, 2);

		// Against the left wall in the air he grips it; a jump then throws him off it, to the right.
		Put(2.5f, 3.5f, 0f);
		Game.Do("press btnLeft", "wait 0.3");
		Assert.InRange(Pos(Hero).x, 1.4f, 1.5f);
		Game.Do("tap btnJump", "wait 0.2");
		Assert.True(Pos(Hero).x > 2.2f);
		Game.Do("release btnLeft", "wait 1");

		// Below the world: a heart lost, back to the start.
		Put(23f, -5f, 0.2f);
		Assert.Equal(2, Health.heart);
		Assert.InRange(Pos(Hero).x, 2f, 3f);
	}

	[Fact]
	public void HeroCollectsCoinsHeartsKeyArtefactsAndHats()
	{
		Game.Start(() => SecurePrefs.SetInt("bba_shop_permanent_moneyx2", 1));
		Game.Do("tap Play", "wait 3", "press btnRight", "wait 0.8", "release btnRight");
		// Two coins, counted double with the upgrade.
		Assert.Equal(4, Health.coins);
		Assert.Equal("4", Hud.labelCoins.text);
		Assert.True(Hud.doubleCoin.enabled);
		Put(25.5f, 6.5f, 0.2f);
		Assert.True(Health.key);
		Assert.Equal("spr_key_full", Hud.key.spriteName);

		// The heart is left while the hearts are full, taken after one is lost.
		Put(36.2f, 6.5f, 0.2f);
		Assert.NotNull(GameObject.Find("coeur_35, 6"));
		Put(23f, -5f, 0.2f);
		Assert.Equal(2, Health.heart);
		Put(36.2f, 6.5f, 0.2f);
		Assert.Equal(3, Health.heart);
		Assert.Null(GameObject.Find("coeur_35, 6"));
		Assert.Equal(3, Hud.hearths.Count(h => h.isOn));

		// Four artefacts at most.
		Health.artefacts = 4;
		Put(12.5f, 1.5f, 0.2f);
		Assert.Equal(4, Health.artefacts);
		Health.artefacts = 0;
		Put(15.5f, 1.5f, 0.1f);
		Put(12.5f, 1.5f, 0.2f);
		Assert.Equal(1, Health.artefacts);
		Assert.Equal(1, Hud.artefacts.Count(a => a.isOn));

		// A bubble knocks the hat wearer over; its hat drops and is taken.
		Put(35.6f, 6.5f, 0.2f);
		Game.Do("tap btnAction", "wait 1.5");
		Collectible hat = All<Collectible>().Single(c => c.kind == KindCollectible.Hat && c.enabled);
		Put(Pos(hat).x - 0.3f, Pos(hat).y + 0.7f, 0.3f);
		Assert.Equal(new[] { hat.chapeauID }, Health.hatsList);
		Assert.True(VarsManager.Instance.isChapeauDispo(hat.chapeauID));
		Assert.Matches("banner: Hat [1-8] is now available in the shop!", Game.Do("show"));
	}

	[Fact]
	public void ArtefactsFireFourBubblesThatHitEnemiesAndBreakOnWallsAndTriggers()
	{
		Game.IntoLevel();
		Game.Do("tap btnAction");
		Assert.Equal(0, Children("PlayerBullets"));
		Put(12.5f, 1.5f, 0.2f);
		Health.artefacts = 3;
		Vector3 body = Hero.playerVisual.body.transform.localScale;

		// In the air: four bubbles, one each way; the one going down breaks on the floor.
		Game.Do("tap btnJump", "wait 0.2", "tap btnAction");
		Assert.Equal(2, Health.artefacts);
		var dirs = GameObject.Find("PlayerBullets").transform.Cast<Transform>().Select(b => b.GetComponent<Rigidbody2D>().velocity.normalized);
		Assert.Equal(new[] { Vector2.right, -Vector2.right, -Vector2.up, Vector2.up }, dirs);
		Game.Do("wait 0.3");
		Assert.Equal(3, Children("PlayerBullets"));

		// On the ground the one going left hits the patrolling square: hurt, then killed.
		Game.Do("wait 1");
		KillPlayerIfTouch square = Enemy(KindEnnemy.Square);
		Game.Do("tap btnAction", "wait 0.5");
		Assert.Equal(0, square.life);
		Game.Do("tap btnAction", "wait 0.5");
		Assert.Equal(-1, square.life);
		Game.Do("wait 3.5");
		Assert.True(square == null);
		Assert.Equal(0, Health.artefacts);
		// Each shot's pulses end on the body's own size, also when shots overlap.
		Assert.Equal(body, Hero.playerVisual.body.transform.localScale);

		// Lava, a trigger, breaks the one going right.
		Health.artefacts = 1;
		Put(26.5f, 6.5f, 0.2f);
		Game.Do("tap btnAction", "wait 0.5");
		Assert.DoesNotContain(GameObject.Find("PlayerBullets").transform.Cast<Transform>(), b => b.position.x > 31f);
	}

	[Fact]
	public void HurtScattersArtefactsOrCostsAHeartAndEnemiesAreStomped()
	{
		Game.Start(() => SecurePrefs.SetInt("bba_shop_permanent_coeur_1", 1));
		Game.Do("tap Play", "wait 3");
		Put(20.5f, 1.5f, 0.2f); // the checkpoint
		Put(12.5f, 1.5f, 0.2f); // an artefact
		// Into the square with an artefact: it scatters, he blinks untouchable, no heart lost.
		Game.Do("press btnLeft");
		for (int i = 0; i < 100 && !Health.intouchable; i++) Game.Do("wait 0.02");
		Game.Do("release btnLeft");
		Assert.Equal(0, Health.artefacts);
		Assert.True(Health.intouchable);
		Assert.Equal(1, Children("artefactsPlayer"));
		Assert.Equal(4, Health.heart);
		Put(23f, 1.5f, 3.5f);
		Assert.False(Health.intouchable);

		// Stomped, the rectangle falls over; stomped again it fades out and goes.
		KillPlayerIfTouch rect = Enemy(KindEnnemy.Rectangle);
		Put(3.6f, 8.7f, 0.6f);
		Assert.InRange(rect.transform.eulerAngles.z, 80f, 100f);
		Put(2.8f, 8f, 0.8f);
		Assert.Equal(Vector3.zero, rect.transform.localScale);
		Game.Do("wait 3");
		Assert.True(rect == null);

		// The flying square, brought down beside the square and stomped, shoots its bubbles: one takes a
		// life of the square (a combo), one hurts the hero.
		KillPlayerIfTouch flying = Enemy(KindEnnemy.Vollant), square = Enemy(KindEnnemy.Square);
		Position p = flying.transform.parent.GetComponent<Position>();
		(p.x, p.y, p.movingProperty1.mode) = (12f, 1.1f, ModeMove.None);
		Put(12.5f, 2.8f, 1.5f);
		Assert.Equal(-1, flying.life);
		Assert.Equal(0, square.life);
		Assert.Equal(1, typeof(ManagerAch).GetField("combos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ManagerAch.instance));
		Assert.Equal(3, Health.heart);
		Game.Do("wait 3");

		// Without artefacts lava, the spike and the fireball each cost a heart and send him to the checkpoint.
		Transform ball = All<BouleDeFeu>().Single(b => !b.isSmall).transform;
		foreach (var (x, y, wait) in new[] { (31.5f, 6.5f, 0.3f), (29.5f, 6.5f, 3.6f), (0f, 0f, 0.05f) })
		{
			int hearts = Health.heart;
			if (x == 0)
			{
				Put(26f, 6.5f, 0.1f);
				for (int i = 0; i < 40 && Pos(ball).y < 8f; i++) Game.Do("wait 0.1");
				Put(Pos(ball).x, Pos(ball).y + 0.3f, wait);
			}
			else Put(x, y, wait);
			Assert.Equal(hearts - 1, Health.heart);
			Assert.InRange(Pos(Hero).x, 19.5f, 20.5f);
			Game.Do("wait 3.2");
		}
	}
}
