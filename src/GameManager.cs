/*
 * Singleton that holds game tuning values and scene references and runs a level from load to end.
 * Start fills object pools, swaps music and leaves everything paused; the first Update starts
 * loadLevel, which builds the level over several frames and then unpauses. Update counts the
 * remaining time down to the HUD until the level ends through goodJob (score, coins, progress,
 * results screen) or playerDeath (game over). pause and unPause freeze and resume the player,
 * bullets, artefacts, environment particles and Timer together. Static helpers test layer indices
 * and build raycast masks from layer names.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MM.Managers;
using MM.Utils;

public class GameManager : MonoBehaviour {

    /*
     * GENERAL
     */
    
    //RANGE OF THE ACTIVITY (ENNEMIES AND PARTICLES)
    public float soundMinDistanceEnnemy, soundMaxDistanceEnnemy;
    public float LEVELWIDTH, LEVELHEIGHT;

    public static float time1 = 0, time2 = 0;

    /// <summary>
    /// Each child is a spawned artefact whose first child carries the Artefact component; pause and
    /// unPause depend on that layout.
    /// </summary>
    public Transform artefactParent;
    public Transform ennemyBulletTransform;
    public Transform playerBulletTransform;
    public GameObject artefactPrefab;
    /// <summary>
    /// Read by Artefact, BumpScale and Update to freeze gameplay; set by Start, loadLevel, pause
    /// and unPause.
    /// </summary>
    public bool PAUSED = false;
    
    public PlayerControl hero;
    public CameraFollow cam;
    

    //SINGLETON PATTERN
    static GameManager _instance;
    /// <summary>
    /// Assigned in Awake to the first instance.
    /// </summary>
    public static GameManager instance { get { return _instance; } }

    /*
     * WORLD ARTEFACT PARAMS
     */
    public float delayArtfactDisappear;
    public float artefactDisappearBlinkDurationStart, artefactDisappearBlinkDurationEnd;

    public float artefactExplodeRangeXMin, artefactExplodeRangeXMax, artefactExplodeRangeYMin, artefactExplodeRangeYMax;
    /// <summary>
    /// Velocity caps applied by Artefact.Update on each axis.
    /// </summary>
    public float artefactExplodeSpeedXMax, artefactExplodeSpeedYMax;

    public float artefactExplodeRangeXMinWhenUpOnly, artefactExplodeRangeXMaxWhenUpOnly, artefactExplodeRangeYMinWhenUpOnly, artefactExplodeRangeYMaxWhenUpOnly;

    public List<ParticleSystem> particleSystemsEnv;

    /*
     * ENEMIES
     */

    public float ennemyBulletSpeed;
    public GameObject ennemyBulletPrefab;

    /*
     * LEVELS
     */

    public CheckPoint lastCheckPoint = null;//the activated checkpoint

    //RANGE OF THE WORLD SOUNDS
    public int soundMinDistance, soundMaxDistance;

    public Transform fireBallParent;

    public GameObject levelNumber;

    public bool LOADED = false;
    /// <summary>
    /// Set at the end of loadLevel; it lets the frame counter in Update advance.
    /// </summary>
    bool NEXT = false;

    public Material tileFumeeHasBonus;

    /// <summary>
    /// Remaining seconds, starting at CURRENT_LEVEL_TIME; it can go below zero.
    /// </summary>
    float gameTime;

    /// <summary>
    /// Frame counter: 0 starts loadLevel, 1 becomes 2, then it waits at 2 until NEXT and climbs to
    /// 12, so HACK is true for exactly one frame, the eighth Update after NEXT.
    /// </summary>
    int firstTime = 0;

    public bool HACK = false;

    /// <summary>
    /// Set by goodJob; it stops the countdown and the per-frame level updates.
    /// </summary>
    bool finished = false;
    public bool hasPassedACheckPoint = false;

    void Awake() {
        // A second instance removes both its component and its GameObject, so only one manager
        // stays.
        if (_instance != null && _instance != this) {
            Destroy(this);
            Destroy(gameObject);

        }
        else {

            _instance = this;
            tourne.Init();
        }
    }

	void Start () {

        // Pools are filled before anything spawns artefacts or bullets.
        Spawner.InitPrefab(artefactPrefab, 10);
        cam = Camera.main.GetComponent<CameraFollow>();
        hero = FindObjectOfType<PlayerControl>();

        SoundManager.Instance.StopSound("sfx_menu_time_fadeout2_loop_");
        SoundManager.Instance.StopMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.StopMusic("sfx_ingame_ambiance_loop_fadeout2");
        SoundManager.Instance.StopMusic("music_endgame_loop_fadeout2_dly");
        SoundManager.Instance.PlayMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.PlayMusic("sfx_ingame_ambiance_loop_fadeout2");

        Spawner.InitPrefab(ennemyBulletPrefab, 30);

        // newGame runs with the timer running, then the timer, player physics and PAUSED stay
        // frozen until loadLevel finishes.
        ELLEDEX.Utils.Timer.unpause();
        gameTime = VarsManager.Instance.CURRENT_LEVEL_TIME;
        ManagerAch.instance.newGame();
        ELLEDEX.Utils.Timer.pause();
        PlayerControl.instance.pausePhysic(true);
        PAUSED = true;

        Door.lastTimeOpenDoor = 0;//eviter que la porte s'affiche lors du chargement
        Door.lastTimeCloseDoor = 0;
        if(!VarsManager.Instance.useLevelEditor)
            VarsManager.Track("game/newgame/" + VarsManager.Instance.CURRENT_PACK + "/" + VarsManager.Instance.CURRENT_LEVEL);
        
	}
    /// <summary>
    /// Builds the level over several frames, then unpauses the game.
    /// </summary>
    public IEnumerator loadLevel() {

        // The label shows pack and level counted from one, e.g. pack 0, level 2 gives "1-3".
        levelNumber.GetComponent<UILabel>().text = TextManager.GetText("res_level").Replace("%1s", (VarsManager.Instance.CURRENT_PACK + 1).ToString() + "-" + (VarsManager.Instance.CURRENT_LEVEL + 1));
        PlayerControl.instance.pausePhysic(true);
        if (!VarsManager.Instance.debugLevel)
            foreach (var c in LevelLoader.LoadLevel(LevelManager.Instance.getLevel(VarsManager.Instance.CURRENT_PACK, VarsManager.Instance.CURRENT_LEVEL))) {
                // One frame is yielded per loader step, spreading the load across frames;
                // debugLevel skips loading.
                yield return 0;
            }

        // Tile culling is set up only after the tiles exist.
        TileCullingHandler.Initialize();

        if (!VarsManager.Instance.useLevelEditor) {
            // A key already saved for this level is removed from the scene and counted as held
            // from the start.
            if (VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK, VarsManager.Instance.CURRENT_LEVEL)) {
                Debug.Log("KEY DESTROYED");
                Destroy(Spawner.instance.levelKey);
                HUDDisplayManager.Instance.findKey(true);
                PlayerControl.instance.playerHealth.key = true;
            }
            else {
                Debug.Log("KEY NOT ALREADY FOUND");
            }
        }

        if (UIRootLoadingManager.instance != null)
            UIRootLoadingManager.instance.remove();
        // Physics and the timer resume, and the achievement start time is taken only now, so load
        // time is not counted.
        PlayerControl.instance.pausePhysic(false);
        ELLEDEX.Utils.Timer.unpause();

        ManagerAch.instance.startTime = ELLEDEX.Utils.Timer.getTime();

        PAUSED = false;
        NEXT = true;
        TileFumee.managerGroups();

        PlayerControl.instance.playerVisual.trail.time = 0.4f;
        levelNumber.SetActive(true);
        levelNumber.GetComponent<TweenPosition>().enabled = true;
	}
    public void LateUpdate() {
        
    }
	// Update is called once per frame
	void Update(){
        if(firstTime == 0) {
            firstTime = 1;
            StartCoroutine("loadLevel");
        }
        else if(firstTime == 1) {
            firstTime = 2;
        }
        if (NEXT && firstTime < 12)
            firstTime++;
        
        if(firstTime == 10) {
            HACK = true;
        }
        if(firstTime == 11) {
            HACK = false;
        }
        // The countdown runs only while unpaused and unfinished; the HUD shows 0 once it reaches
        // zero or below.
        if(!PAUSED && !finished)
            gameTime -= Time.deltaTime;
        if (gameTime <= 0)
            HUDDisplayManager.Instance.setTime(0);
        else
            HUDDisplayManager.Instance.setTime(gameTime);

        // Everything after this runs only during active play.
        if (PAUSED || finished) return;


        TileFumee.groupsContainsPlayer();

        tourne.UpdateTourniquet();
    }

    /// <summary>
    /// Runs the hero and tile culling on the fixed step, with no pause check.
    /// </summary>
    void FixedUpdate() {
        hero.FixedUpd();
        TileCullingHandler.LateUpd();
    }

    public void playerDeath() {
        quit();
    }

    /// <summary>
    /// finished is set at once, so the countdown stops while showGoodJob plays its timed sequence.
    /// </summary>
    public void goodJob() {
        SoundManager.Instance.FadeMusicWithOwnTimer("music_ingame_loop_fadeout2_dynfade",0.25f , 0);
        SoundManager.Instance.FadeMusicWithOwnTimer("sfx_ingame_ambiance_loop_fadeout2", 0.25f, 0);
        SoundManager.Instance.PlaySound("jingle_goodjob");
        StartCoroutine("showGoodJob");
        finished = true;

    }

    public void goHome() {
        showControls();
    }

    /// <summary>
    /// Blocks input, stops the music, pauses, submits the score, grants coins, shows the results
    /// screen, saves the key and progress, then runs counters, achievements and the cloud save.
    /// </summary>
    IEnumerator showGoodJob() {
        SoundManager.Instance.StopSound("sfx_ingame_friableplateforme_fadeout1_fadein1");

        PlayerControl.instance.NOINPUT = true;
        yield return new WaitForSeconds(0.4f);
        VarsManager.Instance.NOMOREFISTTIME();
        SoundManager.Instance.StopMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.StopMusic("sfx_ingame_ambiance_loop_fadeout2");
        yield return new WaitForSeconds(0.6f);


        pause(true);

        // Leaderboard index is pack * 20 + level (pack 1, level 3 gives 23), used only if that
        // many leaderboards exist; the score is elapsed milliseconds, e.g. 90 s allowed with 30.5
        // s left gives 59500.
        int leaderBoardChannel = VarsManager.Instance.CURRENT_PACK * 20 + VarsManager.Instance.CURRENT_LEVEL;
        if (!VarsManager.isAmazon() && AndroidPlugin.GameServices.isSignedIn() && ELLEDEX.PluginScriptBase.Instance.listLeaderboards.Count > leaderBoardChannel )
        {
            ELLEDEX.PluginScriptBase.Instance.submitScore(leaderBoardChannel, (int)((VarsManager.Instance.CURRENT_LEVEL_TIME - gameTime) * 1000));
        }
 
        SoundManager.Instance.PlayMusicDelay("music_endgame_loop_fadeout2_dly", 2.6f);
        // Negative time counts as zero; the coins granted are those collected plus whole seconds
        // left, e.g. 12 coins and 30.7 s give 42.
        float time = gameTime > 0 ? gameTime : 0;
        ManagerAch.instance.dCOLLECTED_COINS = hero.playerHealth.coins;
        VarsManager.Instance.setCoins(VarsManager.Instance.getCoins() + hero.playerHealth.coins + (int)time);
        yield return new WaitForSeconds(0.3f);
        UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.GoodJob);
        // hasKey is read before gotKey runs, so the first argument is true only for a key found
        // for the first time in this run.
        UIRootGoodJobManager.Instance.set(PlayerControl.instance.playerHealth.key && !VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK, VarsManager.Instance.CURRENT_LEVEL), time, VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK, VarsManager.Instance.CURRENT_LEVEL), hero.playerHealth.coins);
        yield return new WaitForSeconds(0.3f);
        UIRootGoodJobManager.Instance.set2();

        

        if (PlayerControl.instance.playerHealth.key)
            VarsManager.Instance.gotKey();

        VarsManager.Track("game/goodjob/" + VarsManager.Instance.CURRENT_PACK + "/" + VarsManager.Instance.CURRENT_LEVEL + "/Key=" + VarsManager.Instance.hasKey(VarsManager.Instance.CURRENT_PACK, VarsManager.Instance.CURRENT_LEVEL) + "/" + (int)gameTime);

        // Captured before levelNext so that a newly unlocked pack can be detected by comparison.
        int previousMaxPack = VarsManager.Instance.getMaxPack();
        Debug.Log("previousMaxPack=" + previousMaxPack + "-" + VarsManager.Instance.CURRENT_LEVEL);


        VarsManager.Instance.GOTOCOMINGSOON = VarsManager.Instance.levelNext();
        
        Debug.Log("afterMaxPack=" + VarsManager.Instance.CURRENT_PACK + "-" + VarsManager.Instance.CURRENT_LEVEL);
        if (previousMaxPack < VarsManager.Instance.getMaxPack() || VarsManager.Instance.GOTOCOMINGSOON) {
            CameraFollow.instance.showFireWorks();
            // The unlock popup is shown only while the max pack is 4 or below and no coming-soon
            // screen follows.
            if (VarsManager.Instance.getMaxPack() <= 4 && !VarsManager.Instance.GOTOCOMINGSOON)
                FishScroll.Popup(TextManager.GetText("unlockedNextPack"));
        }

        /*ANIM COUNTER */

        StartCoroutine("animScore", new object[] { hero.playerHealth.coins, hero.playerHealth.coins + (int)time, UIRootGoodJobManager.Instance.labelCoins, 1f, true });
        // The coin label counts up from the collected coins to the new total, and the timer label
        // counts down from the seconds left to zero.
        StartCoroutine("animScore", new object[] { (int) time, 0, UIRootGoodJobManager.Instance.labelTimer, 1f ,false});

        ManagerAch.instance.walk(PlayerControl.instance.playerVisual.distanceFromStart);
        ManagerAch.instance.dCOLLECTED_COINS = hero.playerHealth.coins;
        ManagerAch.instance.checkAchs(false, true);

        Debug.Log("CLOUD START");
        if (VarsManager.Instance.fromHome) CloudManagerBBA.instance.saveValues();
        Debug.Log("CLOUD DONE");

    }
    
    /// <summary>
    /// Game over: stops the level audio, pauses, records achievements, tracks the event and shows
    /// the game-over screen.
    /// </summary>
    void quit() {
        SoundManager.Instance.StopSound("sfx_ingame_friableplateforme_fadeout1_fadein1");
        SoundManager.Instance.StopMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.StopMusic("sfx_ingame_ambiance_loop_fadeout2");
        SoundManager.Instance.PlaySound("sfx_ingame_bubbledie");
        SoundManager.Instance.StopMusic("music_endgame_loop_fadeout2_dly");
        pause(true);

        ManagerAch.instance.walk(PlayerControl.instance.playerVisual.distanceFromStart);
        ManagerAch.instance.checkAchs(true, true);
        
        VarsManager.Track("game/gameover/" + VarsManager.Instance.CURRENT_PACK + "/" + VarsManager.Instance.CURRENT_LEVEL + "/" + (int)gameTime);
        UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.GameOver);

        if (VarsManager.Instance.fromHome) CloudManagerBBA.instance.saveValues();
    }

    /// <summary>
    /// Toggles the controls settings screen based on its configMode.
    /// </summary>
    public void showControls() {
        if (!UIRootSettingsControlsManager.Instance.configMode) {
            UIRootSettingsControlsManager.Instance.show();
        }
        else {
            UIRootSettingsControlsManager.Instance.hide();
        }
    }

    /// <summary>
    /// With ending true, only the player, particles and Timer are paused; the music fade and bullet
    /// and artefact pausing run only for an in-game pause.
    /// </summary>
    public void pause(bool ending) {

        if (!ending)
        {
            SoundManager.Instance.FadeMusicWithOwnTimer("music_ingame_loop_fadeout2_dynfade", 0.3f, 0.2f);
        }

        levelNumber.GetComponent<UITweener>().enabled = false;
        PlayerControl.instance.pausePhysic(true);

        if (!ending)
        {
            for (int i = 0; i < ennemyBulletTransform.childCount; i++) {
                // Bullets hold their behaviour on the pooled object itself (artefacts on its first
                // child); enemy bullets are also read as PlayerBullet here.
                ennemyBulletTransform.transform.GetChild(i).GetComponent<PlayerBullet>().pausePhysic(true);
            }

            for (int i = 0; i < playerBulletTransform.childCount; i++)
            {
                playerBulletTransform.transform.GetChild(i).GetComponent<PlayerBullet>().pausePhysic(true);
            }

            // Each artefact's component is on the first child of its spawned object.
            for (int i = 0; i < GameManager.instance.artefactParent.childCount; i++)
            {
                GameManager.instance.artefactParent.GetChild(i).GetChild(0).GetComponent<Artefact>().pausePhysic(true);
            }
        }

        foreach (ParticleSystem ps in particleSystemsEnv)
        {
            ps.Pause();
        }

        // Timer is paused before PAUSED is set, so the blink and scale effects freeze together.
        Timer.pause();
        PAUSED = true;
        
    }

    /// <summary>
    /// Always resumes the bullets and artefacts, whichever way pause was called.
    /// </summary>
    public void unPause() {
        SoundManager.Instance.FadeMusicWithOwnTimer("music_ingame_loop_fadeout2_dynfade", 0.3f, 1);

        levelNumber.GetComponent<UITweener>().enabled = true;

        PlayerControl.instance.pausePhysic(false);

        for (int i = 0; i < ennemyBulletTransform.childCount; i++) {
            ennemyBulletTransform.transform.GetChild(i).GetComponent<PlayerBullet>().pausePhysic(false);
        }

        for (int i = 0; i < playerBulletTransform.childCount; i++)
        {
            playerBulletTransform.transform.GetChild(i).GetComponent<PlayerBullet>().pausePhysic(false);
        }

        for (int i = 0; i < GameManager.instance.artefactParent.childCount; i++)
        {
            GameManager.instance.artefactParent.GetChild(i).GetChild(0).GetComponent<Artefact>().pausePhysic(false);
        }

        foreach (ParticleSystem ps in particleSystemsEnv)
        {
            ps.Play();
        }

        PAUSED = false;
        Timer.unpause();
    }

    void initLayers() {
    }

    /// <summary>
    /// Each helper looks up layer indices by name on every call and compares them to the given
    /// index.
    /// </summary>
    public static bool isWallOrPlateforme(int layer) {
        return layer == LayerMask.NameToLayer("Plateformes") || layer == LayerMask.NameToLayer("Mur"); }


    public static bool isEnnemy(int layer) { return layer == LayerMask.NameToLayer("Ennemies"); }

    public static bool isWallOrPlateformeOrLave(int layer) {
        return layer == LayerMask.NameToLayer("Plateformes") ||
            layer == LayerMask.NameToLayer("Mur") ||
            layer == LayerMask.NameToLayer("Lave");
            
    }


    public static bool isPlateforme(int layer) { return layer == LayerMask.NameToLayer("Plateformes"); }
    public static bool isLava(int layer) { return layer == LayerMask.NameToLayer("Lave"); }
    public static bool isHero(int layer) { return layer == LayerMask.NameToLayer("Hero"); }
    public static bool isWall(int layer) { return layer == LayerMask.NameToLayer("Mur"); }

    public static int layerWallAndPlateforme() {
        // One bit per layer index; if Mur were layer 8 and Plateformes layer 9, the mask would be
        // 256 | 512 = 768.
        return 1 << LayerMask.NameToLayer("Mur") | 1 << LayerMask.NameToLayer("Plateformes");
    }

    public static int layerWallAndPlateformeAndLava() {
        return 1 << LayerMask.NameToLayer("Mur") | 1 << LayerMask.NameToLayer("Plateformes") | 1 << LayerMask.NameToLayer("Lave");
    }

    public static int layerWallAndPlateformeAndLavaAndEnnemies() {
        return 1 << LayerMask.NameToLayer("Mur") | 1 << LayerMask.NameToLayer("Plateformes") | 1 << LayerMask.NameToLayer("Lave") | 1 << LayerMask.NameToLayer("Ennemies");
    }

    public static int layerWall() {
        return 1 << LayerMask.NameToLayer("Mur");
    }

    public static bool isPlayer(int layer) { return layer == LayerMask.NameToLayer("Hero"); }

    /// <summary>
    /// Keeps the highest-numbered checkpoint reached: with 3 stored, passing 2 keeps 3; any call
    /// with first false records that a checkpoint was passed.
    /// </summary>
    public void setLastCheckPoint(CheckPoint c, bool first) {
        if (!first) hasPassedACheckPoint = true;
        if (lastCheckPoint == null || lastCheckPoint.number < c.number ) {
            lastCheckPoint = c;
        }
    }

    /// <summary>
    /// Parameters arrive as an object array (start, target, label, delay, sound flag) because the
    /// coroutine is started by name.
    /// </summary>
    IEnumerator animScore(object[] parms) {
        int current = (int)parms[0];
        int target = (int)parms[1];
        UILabel label = (UILabel)parms[2];
        float delay = (float)parms[3];
        bool playSound = (bool)parms[4];
        bool ascending = current < target;

        yield return new WaitForSeconds(delay);
        // Steps by one every 0.01 s after the delay, e.g. 5 to 8 shows 6, 7, 8; equal values
        // change nothing.
        while (current != target) {
            current += ascending ? 1 : -1;
            label.text = string.Empty + current;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Resumes after a game over: music back on, screen cleared, game unpaused, player sent to the
    /// checkpoint with reset health.
    /// </summary>
    public void paidContinue() {
        SoundManager.Instance.PlayMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.PlayMusic("sfx_ingame_ambiance_loop_fadeout2");
        UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.None);
        unPause();
        PlayerControl.instance.returnToCheckPoint();
        PlayerControl.instance.playerHealth.reset();
    }

    private void OnApplicationPause(bool pauseStatus) {
        Object[] sm = FindObjectsOfType(typeof(SkinnedMeshRenderer));
        
        foreach (SkinnedMeshRenderer s in sm) {
            // Each shared mesh's vertices, colors and UVs are written back onto the same mesh.
            s.sharedMesh.vertices = s.sharedMesh.vertices;
            s.sharedMesh.colors = s.sharedMesh.colors;
            s.sharedMesh.colors32 = s.sharedMesh.colors32;
            s.sharedMesh.uv = s.sharedMesh.uv;
        }

        // Opens the pause screen only when the app is being paused, the level is loaded and no
        // other UI root is showing.
        if (pauseStatus && LOADED && GlobalManager.Instance.currentGameRoot.Equals(GlobalEnums.enumGameRoot.None)) {
            UIGameManager.Instance.switchDisplay(GlobalEnums.enumGameRoot.Pause);
            pause(false);
        }
    }

    public void leaveGame() {
        // i steps back after each destroy, because the removed coin leaves this parent and the
        // next child moves into its index.
        for(int i = 0; i < Spawner.instance.parentcollectibles.transform.childCount; i++) {
            if (Spawner.instance.parentcollectibles.transform.GetChild(i).name.StartsWith("Coin")) {
                Spawner.Destroy(Spawner.instance.parentcollectibles.transform.GetChild(i).gameObject);
                i--;
            }
        }
        SoundManager.Instance.StopMusic("music_ingame_loop_fadeout2_dynfade");
        SoundManager.Instance.StopMusic("sfx_ingame_ambiance_loop_fadeout2");
        SoundManager.Instance.StopMusic("music_endgame_loop_fadeout2_dly");
        SoundManager.Instance.StopSound("jingle_goodjob");
            // Stops this manager's coroutines, such as the results sequence and the score
            // counters, and the sound manager's coroutines.
            instance.StopAllCoroutines();
            SoundManager.Instance.StopAllCoroutines();
    }
}
