// The four scenes the game loads (0 splash, 1 Home, 2 Loading, 3 game, the indexes FishScroll expects),
// built in code from the game's own components with the values a scene would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ELLEDEX.PluginProps;
using BH = GlobalEnums.enumButtonHome;
using BG = GlobalEnums.enumButtonGame;

/// <summary>
/// Each builder below creates its scene's objects and components directly in code. Register hands
/// them to Engine under both a name and an index, and Host.Find and Host.Show later look those
/// objects up by the names given here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Start calls this before loading scene 0. Home and Game read Prefabs fields such as
	/// level, dot, shopItem, coin and enemies, so Prefabs.Build must have set them before those
	/// scenes are built.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("splash", 0, Splash);
		Engine.RegisterScene("Home", 1, Home);
		Engine.RegisterScene("Loading", 2, Loading);
		Engine.RegisterScene("game", 3, Game);
		using (Engine.Assets()) Prefabs.Build();
		// The project's collision matrix: bubbles (the hero's and the enemies') pass through one another.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("playerBullet"), LayerMask.NameToLayer("playerBullet"));
	}

	// ---- building blocks ----

	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		// SetParent with worldPositionStays false keeps the new object at zero local position
		// under its parent, so every child starts at its parent's origin.
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		// Deactivation happens after parenting. Objects created inactive (dialogs, the game's end
		// screens, fireworks) stay hidden until the game's own code activates them.
		if (!active) g.SetActive(false);
		return g;
	}

	/// <summary>
	/// The callback runs on the new component before it is returned. Callers set fields inside it
	/// and then pass the result to Fill, which keeps those fields and fills in only what is still
	/// empty.
	/// </summary>
	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	public static UILabel Label(GameObject parent, string name) { return Obj(name, parent).AddComponent<UILabel>(); }

	static UISprite Sprite(GameObject parent, string name) { return Obj(name, parent).AddComponent<UISprite>(); }

	/// <summary>An NGUI button: sprite, collider (what a touch hits) and UIButton.</summary>
	public static GameObject Button(GameObject parent, string name)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<UISprite>();
		g.AddComponent<BoxCollider>();
		g.AddComponent<UIButton>();
		return g;
	}

	// Home and in-game buttons are named by their buttonType.
	static GameObject HomeBtn(GameObject parent, BH type) { return Add<ButtonHomeManager>(Button(parent, type.ToString()), b => b.buttonType = type).gameObject; }
	/// <summary>
	/// This returns the UIButton rather than the GameObject, for manager fields typed UIButton.
	/// </summary>
	static UIButton HB(GameObject parent, BH type) { return HomeBtn(parent, type).GetComponent<UIButton>(); }
	static GameObject GameBtn(GameObject parent, BG type) { return Add<ButtonGameManager>(Button(parent, type.ToString()), b => b.buttonType = type).gameObject; }

	/// <summary>
	/// Unlike HomeBtn and GameBtn, this button carries no button manager. Its click calls the given
	/// method directly through onClick.
	/// </summary>
	static UIButton Click(GameObject parent, string name, EventDelegate.Callback call)
	{
		UIButton b = Button(parent, name).GetComponent<UIButton>();
		b.onClick.Add(new EventDelegate(call));
		return b;
	}

	/// <summary>
	/// What the editor would have linked: each unset public widget field (a GameObject or an NGUI component)
	/// gets a child of the field's name holding it; lists, arrays and strings are never null, as Unity
	/// serializes them.
	/// </summary>
	public static T Fill<T>(T c, bool widgets = true) where T : Component
	{
		// GetFields with Public | Instance also returns public fields inherited from base classes,
		// so those are filled too.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(c);
			// A UnityEngine.Object is tested through its bool conversion and anything else against
			// null. A field already set, such as one assigned in Add's callback, is therefore
			// skipped.
			if (v is UnityEngine.Object o ? o : v != null) continue;
			if (t == typeof(string)) v = "";
			else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
			else if (!widgets) continue;
			else if (t == typeof(GameObject)) v = Obj(f.Name, c.gameObject);
			else if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace == null && t.Assembly == typeof(UIWidget).Assembly && !t.IsAbstract)
			{
				// A UIButton field gets a full Button, with sprite and BoxCollider, so a touch
				// command can hit it.
				GameObject g = t == typeof(UIButton) ? Button(c.gameObject, f.Name) : Obj(f.Name, c.gameObject);
				// Button has already added the UIButton, so GetComponent finds it and no second
				// one is added.
				v = g.GetComponent(t) ?? g.AddComponent(t);
			}
			else continue;
			f.SetValue(c, v);
		}
		return c;
	}

	// A UI root with its camera (not the main one).
	static GameObject UI(out Camera cam)
	{
		GameObject root = Obj("UI Root");
		root.layer = LayerMask.NameToLayer("UI");
		// The root's height is fixed at 720 units, which is the figure the camera's
		// orthographicSize of 360 matches.
		root.AddComponent<UIRoot>().manualHeight = 720;
		GameObject c = Obj("Camera", root);
		c.layer = root.layer;
		// The camera sits on the UI layer like its root. It is returned so that Game can give it
		// to the HUD pads, while Home discards it.
		cam = c.AddComponent<Camera>();
		// One UI unit a screen pixel: the root's 720 units fill the screen's height.
		cam.orthographicSize = 360f;
		return root;
	}

	// ---- 0: splash, the managers kept across scenes ----

	static readonly string[] permanent = { "all", "cresus", "moneyx2", "freeunlimitedcontinue", "scanner", "coeur_1", "coeur_2", "coeur_3" };
	/// <summary>
	/// This array runs parallel to permanent: the same index gives the coin price, so "moneyx2" at
	/// index 2 costs 3000.
	/// </summary>
	static readonly int[] permanentCoins = { 0, 0, 3000, 5000, 2000, 500, 1000, 1500 };
	// The store's products in the order ShopManager.OnInAppPrice numbers them.
	static readonly string[] store = { "moneyx2", "coeur_1", "coeur_2", "coeur_3", "freeunlimitedcontinue", "cresus", "scanner", "all" };
	/// <summary>
	/// This array runs parallel to store by index, so "all", the last entry, is "9.99 $".
	/// </summary>
	static readonly string[] storePrices = { "1.99 $", "0.99 $", "0.99 $", "0.99 $", "2.99 $", "4.99 $", "1.99 $", "9.99 $" };

	static void Splash()
	{
		GameObject m = Obj("Managers");
		Add<VarsManager>(m, v => { v.PACKS = 4; v.CURRENT_LEVEL_TIME = 120; v.useLevelEditor = false; v.giftAndroidTexture = new Texture2D(64, 64); });
		// Update builds the sources on the first frame, before the home screen plays anything.
		Add<SoundManager>(m, s => { s.toLoad = Prefabs.Clips(); s.MAX_SOUND_ONESHOT = 8; s.updateSounds = true; s.listLoop = new List<Sound>(); s.listOneShot = new List<Sound>(); });
		Add<ShopManager>(m, s =>
		{
			// listPermanent[i] takes its store price from the product checkInAppPrice reads for it.
			s.listPermanent = permanent.Select((n, i) => new ShopManager.Item { id = "bba_shop_permanent_" + n, priceMagma = permanentCoins[i], image = "shop_permanent_" + n }).ToList();
			// Every hat costs 300, and the skin at index i costs 200 + 100 * i: skin_a costs 200
			// and skin_t (i = 19) costs 2100.
			s.listSkins = Prefabs.skins.Select((n, i) => new ShopManager.Item { id = "bba_shop_" + n, priceMagma = n.StartsWith("chapeau_") ? 300 : 200 + 100 * i, image = n }).ToList();
		});
		Add<LevelManager>(m);
		Add<GlobalManager>(m);
		Add<CloudManagerBBA>(m);
		Add<ManagerAch>(m);
		// Product identifiers use the same "bba_shop_permanent_" prefix as listPermanent, so both
		// lists name the same products. "cresus" is index 1 of permanent but index 5 of store,
		// with price "4.99 $".
		Add<ELLEDEX.PluginScriptBase>(m, p => p.listInApp = store.Select((n, i) => new InApp { identifier = "bba_shop_permanent_" + n, price = storePrices[i] }).ToList());
		Add<MyEventHandler>(m);
		Add<ScreenShot>(m);
		// SplashLoader goes on its own root object, apart from the managers.
		Add<SplashLoader>(Obj("Splash"));
	}

	// ---- 1: Home, every menu screen ----

	static void Home()
	{
		GameObject ui = UI(out _);
		// The UI camera is not needed here, so it is discarded.
		UIHomeManager hm = Add<UIHomeManager>(Obj("UIHomeManager", ui));

		GameObject home = hm.UIRootHome = Obj("UIRootHome", ui);
		UIRootHomeManager rh = home.AddComponent<UIRootHomeManager>();
		// These buttons go into no field. They are reached only by their names.
		foreach (BH b in new[] { BH.Play, BH.Shop, BH.Settings, BH.Facebook, BH.Share, BH.Rate, BH.newsLetter }) HomeBtn(home, b);
		rh.moreGames = HomeBtn(home, BH.MoreGames);
		rh.btnNews = HomeBtn(home, BH.News);
		rh.otherGames = HomeBtn(home, BH.OtherGames);
		rh.btnGameService = HB(home, BH.GameService);
		rh.appOfDay = Obj("NGUIButtonAppOfTheDayAndroid", home);
		// The app-of-the-day button is created inactive.
		Add<AppOfTheDay>(rh.appOfDay, a => a.button = Obj("button", rh.appOfDay, false));
		GameObject gs = rh.dialogGameService = Obj("dialogGameService", home, false);
		rh.gameServicesConnected = Label(gs, "gameServicesConnected");
		rh.btnConnect = HB(gs, BH.ConnectGameService);
		rh.btnAchievements = HB(gs, BH.ShowAchievements);
		rh.btnLeaderboards = HB(gs, BH.ShowLeaderboards);
		rh.btnQuests = HB(gs, BH.showQuests);
		rh.btnGifts = HB(gs, BH.showGifts);
		rh.btnGiveGifts = HB(gs, BH.sendGifts);
		HomeBtn(gs, BH.CloseDialogGameService);

		hm.UIRootQuit = Obj("UIRootQuit", ui);
		HomeBtn(hm.UIRootQuit, BH.QuitYes);
		HomeBtn(hm.UIRootQuit, BH.QuitNo);

		GameObject ls = hm.UIRootLevelSelection = Obj("UIRootLevelSelection", ui);
		// Fill runs after the callback, so prefabLevel, puce and the arrows are kept and every
		// other widget field gets a child of its own name.
		Fill(Add<UIRootLevelSelectionManager>(ls, l => { l.prefabLevel = Prefabs.level; l.puce = Prefabs.dot; l.btnLeft = HomeBtn(ls, BH.LevelLeft); l.btnRight = HomeBtn(ls, BH.LevelRight); }));
		HomeBtn(ls, BH.Back);

		GameObject cs = hm.UIRootCharacterSelection = Obj("UIRootCharacterSelection", ui);
		Fill(Add<UIRootCharacterSelectionManager>(cs, c =>
		{
			c.puce = Prefabs.dot;
			c.btnLeft = HomeBtn(cs, BH.CharacterLeft);
			c.btnRight = HomeBtn(cs, BH.CharacterRight);
			(c.buttonBuy = HomeBtn(cs, BH.ShopCara)).SetActive(false);
			c.btnPlay = HomeBtn(cs, BH.ClickCharacterNext);
			(c.labelNeedFindHat = Obj("labelNeedFindHat", cs, false)).AddComponent<UILabel>().text = "Stomp the enemy wearing this hat to find it";
		}));
		HomeBtn(cs, BH.Back);

		// The shop's manager sits on a child of its screen.
		hm.UIRootShop = Obj("UIRootShop", ui);
		GameObject sh = Obj("Shop", hm.UIRootShop);
		Fill(Add<UIRootShopManager>(sh, s =>
		{
			s.prefabItemShop = Prefabs.shopItem;
			s.puce = Prefabs.dot;
			s.btnLeft = HomeBtn(sh, BH.ShopLeft);
			s.btnRight = HomeBtn(sh, BH.ShopRight);
			s.btnNext = HomeBtn(sh, BH.ClickShopNext);
			s.btnPlay = HomeBtn(sh, BH.JumpPlay);
		}));
		// Back hangs on the screen root, not on the Shop child that holds the manager.
		HomeBtn(hm.UIRootShop, BH.Back);

		GameObject ds = hm.UIRootDialogShop = Obj("UIRootDialogShop", ui);
		Fill(Add<UIRootDialogShopManager>(ds, d =>
		{
			d.buttonMagma = HB(ds, BH.BuyMagma);
			d.labelMagma = Label(d.buttonMagma.gameObject, "labelMagma");
			d.buttonInApp = HB(ds, BH.BuyInApp);
			d.labelInApp = Label(d.buttonInApp.gameObject, "labelInApp");
		}));
		HomeBtn(ds, BH.CloseDialogShop);

		GameObject st = hm.UIRootSettings = Obj("UIRootSettings", ui);
		UIRootSettingsManager sm = st.AddComponent<UIRootSettingsManager>();
		sm.buttonMusic = HB(st, BH.SettingsMusic);
		sm.buttonSound = HB(st, BH.SettingsSound);
		foreach (BH b in new[] { BH.SettingsAbout, BH.SettingsCredits, BH.SettingsChangelog, BH.SettingsPrivacyPolicy, BH.SettingsRestorePurchase, BH.Back }) HomeBtn(st, b);
		sm.dialogAbout = Dialog(st, "dialogAbout", BH.CloseAbout);
		sm.labelAbout = Label(sm.dialogAbout, "labelAbout");
		// The About dialog carries its own MoreGames button, and it is stored on the home root's
		// manager.
		rh.moreGamesAbout = HomeBtn(sm.dialogAbout, BH.MoreGames);
		sm.dialogCredits = Dialog(st, "dialogCredits", BH.CloseCredits);
		sm.dialogChangelog = Dialog(st, "dialogChangelog", BH.CloseChangelog);
		sm.labelChangelog = Label(sm.dialogChangelog, "labelChangelog");
		// The white sprite gets a disabled 0.3 s alpha tween.
		sm.white = Sprite(st, "white").gameObject;
		Add<TweenAlpha>(sm.white, t => { t.duration = 0.3f; t.enabled = false; });
		// Filling rh comes only after moreGamesAbout and the other rh fields have been set. Done
		// earlier, it would create a stray child named after each field still empty at that
		// moment.
		Fill(rh);

		hm.UIRootComingSoon = Obj("UIRootComingSoon", ui);
		HomeBtn(hm.UIRootComingSoon, BH.Back);

		// Every widget of this manager comes from Fill.
		Fill(Add<UIRootCommonManager>(Obj("UIRootCommon", ui)));
	}

	// A settings dialog: hidden, scales in, with its close button.
	static GameObject Dialog(GameObject parent, string name, BH close)
	{
		GameObject d = Obj(name, parent, false);
		// The scale tween starts disabled, so nothing plays until the dialog is opened.
		Add<TweenScale>(d, t => { t.duration = 0.3f; t.enabled = false; });
		HomeBtn(d, close);
		return d;
	}

	// ---- 2: Loading ----

	static void Loading()
	{
		// A root of its own: the manager keeps its object into the level while it fades out.
		GameObject l = Obj("UIRootLoading");
		l.AddComponent<UIRoot>();
		Fill(Add<UIRootLoadingManager>(l, m =>
		{
			// The panel is on the same object as the manager. durationFade is the fade's length in
			// seconds.
			m.panel = l.AddComponent<UIPanel>();
			m.durationFade = 0.5f;
			// Four sprites, artefact1 to artefact4, are created under the root.
			m.artefacts = Enumerable.Range(1, 4).Select(i => Sprite(l, "artefact" + i).gameObject).ToList();
		}));
	}

	// ---- 3: game, a level ----

	static void Game()
	{
		Spawner sp = Add<Spawner>(Obj("Terrain"), s =>
		{
			// Each of these parent objects is a scene root of its own, not a child of Terrain.
			s.parentgraphic = Obj("Graphic");
			s.parentphysic = Obj("Physic");
			s.parentcollectibles = Obj("Collectibles");
			s.parentgraphicMobile = Obj("GraphicMobile");
			s.parentenemys = Obj("Ennemies");
			s.parentpics = Obj("Pics");
			s.coin = Prefabs.coin;
			s.artefact = Prefabs.artefact;
			s.coeur = Prefabs.heart;
			s.cle = Prefabs.key;
			s.checkpoint = Prefabs.checkpoint;
			s.drapeauFin = Prefabs.endFlag;
			s.positionnalSound = Prefabs.sound;
			s.pic = Prefabs.pic;
			s.ennemis = Prefabs.enemies;
			s.materialWall = new PhysicsMaterial2D { name = "wall" };
			s.materialPlateforme = new PhysicsMaterial2D { name = "platform" };
			s.materialPorte = new PhysicsMaterial2D { name = "door" };
			s.spriteMaterial = new Material { name = "sprites" };
			s.sprites = Prefabs.tileSprites;
		});
		// Only Spawner's strings, arrays and lists are filled here. Its remaining GameObject and
		// widget fields stay as the callback left them.
		Fill(sp, false);
		Add<SpawnerInstantitate>(sp.gameObject, s => s.simpleSpritePrefab = Prefabs.simpleSprite);
		// These roots hold what GameManager spawns during play (the hero's scattered artefacts and
		// both kinds of bubble) and are passed to it below.
		GameObject artefacts = Obj("artefactsPlayer"), playerBullets = Obj("PlayerBullets"), enemyBullets = Obj("EnnemyBullets");

		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		// At z = -10 the camera stands in front of sprites placed at z = 0. An orthographicSize of
		// 5 shows 10 units of height.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Add<Camera>(cam, c => c.orthographicSize = 5f);
		Add<CameraFollow>(cam, c =>
		{
			c.fadeOverlay = Obj("fade", cam).AddComponent<SpriteRenderer>();
			c.fadeOverlay.enabled = false;
			c.fireworks = Obj("fireworks", cam, false).AddComponent<ParticleSystem>();
		});

		// The UI: HUD, the four screens over it, and their manager.
		GameObject ui = UI(out Camera uicam);
		GameObject hud = Obj("UIRootHUD", ui);
		// hearths holds six HearthHUD sprites and artefacts holds four ArtefactHUD sprites. Other
		// widget fields are left to Fill.
		HUDDisplayManager hd = Fill(Add<HUDDisplayManager>(hud, h =>
		{
			h.hearths = Enumerable.Range(1, 6).Select(i => Sprite(hud, "hearth" + i).gameObject.AddComponent<HearthHUD>()).ToArray();
			h.artefacts = Enumerable.Range(1, 4).Select(i => Sprite(hud, "artefact" + i).gameObject.AddComponent<ArtefactHUD>()).ToArray();
			h.buttonPause = GameBtn(hud, BG.Pause);
		}));
		// labelCoins and doubleCoin are not set in the callback. Fill created them as child
		// labels, which is why their text can be set here.
		hd.labelCoins.text = "0";
		hd.doubleCoin.text = "x2";
		GameObject Pad(string name, float y)
		{
			GameObject b = Button(hud, name);
			b.AddComponent<UIEventTrigger>();
			b.AddComponent<UIDragObjectWithBounds>().enabled = false;
			// Host.Hold turns a pad's world position into a screen touch through uicam. A pad
			// without it gets no touch.
			b.AddComponent<HUDButton>().uicam = uicam;
			// btnAction sits at y -120, while the other three pads use -280.
			b.transform.localPosition = new Vector3(0f, y, 0f);
			return b;
		}
		GameObject left = Pad("btnLeft", -280f), right = Pad("btnRight", -280f), jump = Pad("btnJump", -280f), action = Pad("btnAction", -120f);
		UILabel levelNumber = Label(hud, "levelNumber");
		levelNumber.gameObject.SetActive(false);
		// The tween is set to carry the label to y 300 over 1 s after a 1.5 s delay. It starts
		// disabled, and GameManager receives the object as levelNumber.
		Add<TweenPosition>(levelNumber.gameObject, t => { t.to = new Vector3(0f, 300f, 0f); t.delay = 1.5f; t.duration = 1f; t.enabled = false; });

		UIGameManager ugm = Add<UIGameManager>(Obj("UIGameManager", ui));
		GameObject gj = ugm.UIRootGoodJob = Obj("UIRootGoodJob", ui, false);
		UIRootGoodJobManager g = gj.AddComponent<UIRootGoodJobManager>();
		// Each chest is a clickable sprite bound to one of the manager's open methods. Its scale
		// tween, which starts disabled, runs from zero.
		UISprite Chest(string name, EventDelegate.Callback open)
		{
			UIButton b = Click(gj, name, open);
			Add<TweenScale>(b.gameObject, t => { t.from = Vector3.zero; t.duration = 0.3f; t.enabled = false; });
			return b.GetComponent<UISprite>();
		}
		g.chest1 = Chest("chest1", g.openChest1);
		g.chest2 = Chest("chest2", g.openChest2);
		g.chest3 = Chest("chest3", g.openChest3);
		g.dialogReward = Obj("dialogReward", gj, false);
		g.labelReward = Label(g.dialogReward, "labelReward");
		g.lbl_content = Label(g.dialogReward, "lbl_content");
		Click(g.dialogReward, "closeReward", g.closeDialogChest);
		g.key = Sprite(gj, "key");
		Add<TweenScale>(g.key.gameObject, t => { t.from = Vector3.zero; t.duration = 0.3f; t.enabled = false; });
		g.labelKey = Obj("labelKey", gj, false);
		// Fill runs only after the chests, dialog and key have been assigned, so it creates only
		// the widgets still missing.
		Fill(g);
		foreach (BG b in new[] { BG.NextLevel, BG.RetryFromGoodJob, BG.Home, BG.Shop }) GameBtn(gj, b);

		GameObject go = ugm.UIRootGameOver = Obj("UIRootGameOver", ui, false);
		UIRootGameOverManager over = go.AddComponent<UIRootGameOverManager>();
		// Continue calls payContinue directly. Its sprite is a child of the button.
		over.buttonContinue = Click(go, "Continue", over.payContinue).gameObject;
		over.spriteContinue = Sprite(over.buttonContinue, "spriteContinue");
		Fill(over);
		GameBtn(go, BG.RetryFromPause);
		GameBtn(go, BG.Home);

		GameObject pause = ugm.UIRootPause = Obj("UIRootPause", ui, false);
		Fill(pause.AddComponent<UIRootPauseManager>());
		foreach (BG b in new[] { BG.Resume, BG.RetryFromPause, BG.Home, BG.Shop, BG.Settings }) GameBtn(pause, b);

		// The controls editor moves the HUD's own pads; active at load so that its Awake runs.
		GameObject ctl = ugm.UIRootSettings = Obj("UIRootSettingsControls", ui);
		UIRootSettingsControlsManager cm = ctl.AddComponent<UIRootSettingsControlsManager>();
		// The same pad objects go to PlayerInputs below, so moving them in the controls editor
		// moves the controls the hero reads.
		cm.btnLeft = left; cm.btnRight = right; cm.btnJump = jump; cm.btnAction = action;
		UISlider Slider(string name, EventDelegate.Callback change)
		{
			UISlider s = Obj(name, ctl).AddComponent<UISlider>();
			// Each slider reports changes through onChange, which calls the editor's setOpacity or
			// setSize.
			s.onChange.Add(new EventDelegate(change));
			return s;
		}
		cm.sliderOpacity = Slider("sliderOpacity", cm.setOpacity);
		cm.sliderSize = Slider("sliderSize", cm.setSize);
		GameBtn(ctl, BG.backFromSettings);
		GameBtn(ctl, BG.Reset);

		// The hero: a bubble of radius 0.45 that walks about 4 units a second and jumps about 3 tiles.
		GameObject hero = Obj("Hero");
		hero.layer = LayerMask.NameToLayer("Hero");
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<CircleCollider2D>().radius = 0.45f;
		hero.AddComponent<TrailRenderer>();
		// The ground check sits 0.4 below the centre, just inside the 0.45 radius.
		Obj("groundCheck", hero).transform.localPosition = new Vector3(0f, -0.4f, 0f);
		// The bubble child carries the hero's visuals (sprite, skin, body, reflet), apart from the
		// physics on the root.
		GameObject bubble = Obj("BubbleBlast", hero);
		PlayerVisual pv = Add<PlayerVisual>(hero, v =>
		{
			v.heroSpriteRenderer = Add<SpriteRenderer>(bubble, r => r.sprite = Prefabs.S("bubble_blast"));
			v.skin = Obj("skin", bubble);
			v.skin.AddComponent<SpriteRenderer>();
			v.shadowR = Obj("shadowR", hero); v.shadowL = Obj("shadowL", hero); v.shadowC = Obj("shadowC", hero);
			foreach (GameObject s in new[] { v.shadowR, v.shadowL, v.shadowC }) s.AddComponent<SpriteRenderer>();
			v.fireBullet = Obj("fireBullet", hero);
			v.fireBullet.AddComponent<ParticleSystem>();
			v.body = Obj("body", bubble);
			v.reflet = Obj("reflet", bubble);
			v.trail = hero.GetComponent<TrailRenderer>();
		});
		// AddForce acts over one 0.02 s step (impulse F*0.02 per unit of mass): 400 gives 8 u/s, about 3.3 tiles.
		Fill(Add<PlayerControl>(hero, p =>
		{
			p.playerVisual = pv;
			p.USEWALLJUMP = true;
			// By the same rule, jumpForce2 of 330 gives 6.6 u/s and jumpForce3 of 450 gives 9 u/s,
			// both under clampVelocityY of 12.
			p.jumpForce = 400f; p.jumpForce2 = 330f; p.jumpForce3 = 450f;
			p.jumpForceRepousseUp = 250f; p.jumpForceRepousseLeftRight = 150f;
			p.jumpForceOnWall = new Vector2(200f, 350f);
			p.clampVelocityX = 8f; p.clampVelocityY = 12f;
			p.speedLateral = 4f; p.speedLateralNotGrounded = 3.5f; p.factorReduceSpeedX = 0.7f; p.onPlateformeSpeedFactor = 1f;
			p.jumpHackIterationToleranceNumber = 3; p.jumpHackIterationToleranceMaxSpeed = 1;
			p.onWallDelayGrip = 0.3f;
			p.bulletSpeed = 8f;
			p.speedFallLava = -50f; p.speedJumpFromLava = 300f; p.speedJumpInLava = 300f;
			// The bullet prefab's PlayerBullet component is given rather than the GameObject.
			p.playerBulletInstance = Prefabs.playerBullet.GetComponent<PlayerBullet>();
		}), false);
		hero.AddComponent<PlayerHealth>();
		// The hero reads the same four HUD pads that Pad created and the controls editor moves.
		Add<PlayerInputs>(hero, i => { i.uiBtnLeft = left; i.uiBtnRight = right; i.uiBtnJump = jump; i.uiBtnAction = action; });

		Fill(Add<GameManager>(Obj("GameManager"), m =>
		{
			// The sound distances are given twice, as floats for enemies and as ints for the rest.
			m.soundMinDistanceEnnemy = 2f; m.soundMaxDistanceEnnemy = 12f; m.soundMinDistance = 2; m.soundMaxDistance = 12;
			m.artefactParent = artefacts.transform;
			m.ennemyBulletTransform = enemyBullets.transform;
			m.playerBulletTransform = playerBullets.transform;
			m.artefactPrefab = Prefabs.heroArtefact;
			m.ennemyBulletPrefab = Prefabs.enemyBullet;
			m.ennemyBulletSpeed = 4f;
			m.delayArtfactDisappear = 3f; m.artefactDisappearBlinkDurationStart = 0.2f; m.artefactDisappearBlinkDurationEnd = 0.05f;
			m.artefactExplodeRangeXMin = 2f; m.artefactExplodeRangeXMax = 4f; m.artefactExplodeRangeYMin = 4f; m.artefactExplodeRangeYMax = 6f;
			m.artefactExplodeRangeXMinWhenUpOnly = 0.5f; m.artefactExplodeRangeXMaxWhenUpOnly = 1.5f;
			m.artefactExplodeRangeYMinWhenUpOnly = 5f; m.artefactExplodeRangeYMaxWhenUpOnly = 7f;
			m.artefactExplodeSpeedXMax = 6f; m.artefactExplodeSpeedYMax = 6f;
			// FireBalls is created here as a root of its own.
			m.fireBallParent = Obj("FireBalls").transform;
			m.levelNumber = levelNumber.gameObject;
			m.tileFumeeHasBonus = new Material { name = "fumeeBonus" };
		}), false);
	}
}
