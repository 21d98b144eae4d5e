/*
 * The host's part: builds the menu (level 0) and the 22 mission levels from the game's own
 * scripts, wired as the engine's scene files would wire them. Art and sound are blank
 * placeholders with names.
 */
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Level 0 is the menu and levels 1 to 22 are the missions, so this is one more than the 22
	/// rows of s_missions.
	/// </summary>
	public const int c_levelCount = 23;
	/// <summary>
	/// Free missions are shown as DragGui pages. The pack page is placed after them at local x 1 +
	/// 10 = 11, and the ad pages at 12 and 13.
	/// </summary>
	public const int c_freeMissions = 10;
	/// <summary>
	/// Missions of the pack. The 10 free ones plus these 12 make the 22 rows of s_missions.
	/// </summary>
	public const int c_packMissions = 12;

	// Win rule, time limit, police cars, target car model, cops follow the target, the target takes the last drive, cars to kill,
	// the civilian cars' and the player's car's health, wrecked civilians are moved ahead and reset.
	static readonly (eWinCriterion rule, int time, int police, string target, bool copsFollowTarget, bool targetTakesDrive, int kills, int civilHealth, int playerHealth, bool noAIcorpses)[] s_missions =
	{
		( eWinCriterion.lastDrive, 120, 1, null, false, false, 0, 100, 100, false ),              // 0 tutorial
		( eWinCriterion.lastDrive, 120, 1, null, false, false, 0, 100, 100, false ),              // 1 meet Le Boss
		( eWinCriterion.lastDrive, 120, 2, null, false, false, 0, 100, 100, false ),              // 2 small favor
		( eWinCriterion.frenzy, 120, 0, null, false, false, 10, 5, 500, true ),                   // 3 frenzy
		( eWinCriterion.endOfTrack, 120, 3, null, false, false, 0, 100, 100, false ),             // 4 avoid the cops
		( eWinCriterion.raceTarget, 120, 0, "arnold", false, false, 0, 100, 100, false ),         // 5 Arnold's challenge
		( eWinCriterion.killTarget, 120, 0, "arnold", false, false, 0, 100, 100, false ),         // 6 Arnold's end
		( eWinCriterion.endOfTrack, 120, 2, null, false, false, 0, 100, 100, false ),             // 7 Gina's revenge
		( eWinCriterion.killTarget, 120, 2, "icecreamVan", false, false, 0, 100, 100, false ),    // 8 ice-cream seller
		( eWinCriterion.endOfTrack, 120, 2, null, false, false, 0, 100, 100, false ),             // 9 yikes
		( eWinCriterion.lastDrive, 120, 1, null, false, false, 0, 100, 100, false ),              // 10 chauffeur
		( eWinCriterion.lastDrive, 120, 2, "limousine", true, true, 0, 100, 100, false ),         // 11 bodyguard
		( eWinCriterion.speed, 30, 1, null, false, false, 0, 100, 100, false ),                   // 12 speed
		( eWinCriterion.raceTarget, 120, 0, "schoolbus", false, false, 0, 100, 100, false ),      // 13 nanny
		( eWinCriterion.endOfTrack, 100, 3, null, false, false, 0, 100, 100, false ),             // 14 hell of a trip
		( eWinCriterion.lastDrive, 120, 2, null, false, false, 0, 100, 100, false ),              // 15 new tool
		( eWinCriterion.frenzy, 120, 0, null, false, false, 20, 5, 500, true ),                   // 16 clear run (tank)
		( eWinCriterion.killTarget, 120, 2, "hubert", true, false, 0, 100, 100, false ),          // 17 hard one
		( eWinCriterion.killTarget, 120, 1, "cleaningLady", true, false, 0, 100, 100, false ),    // 18 cleaning lady
		( eWinCriterion.frenzy, 120, 0, null, false, false, 20, 5, 500, true ),                   // 19 invasion (alien car)
		( eWinCriterion.killTarget, 120, 0, "alienBoss", false, false, 0, 100, 100, false ),      // 20 alien boss
		( eWinCriterion.lastDrive, 120, 1, null, false, false, 0, 100, 100, false ),              // 21 alien ice cream
	};

	/// <summary>
	/// Level 0 builds the menu, and any other level n builds row n - 1. Level 5, for example,
	/// builds row 4: an end-of-track mission with 120 s and three police cars.
	/// </summary>
	public static void Build( int level )
	{
		if( 0 == level )
		{
			Menu();
		}
		else
		{
			Mission( level - 1 );
		}
	}

	static GameObject Go( string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool prefab = false )
	{
		// A child of a prefab object is made through Host.Prefab too, so every object built under
		// a prefab root belongs to that prefab.
		bool inPrefab = prefab || ( null != parent && parent.gameObject.m_isPrefab );
		GameObject go = inPrefab ? Host.Prefab( name ) : new GameObject( name );
		// The parent is set before localPosition, so x, y and z are relative to the parent, or
		// world values when there is no parent.
		go.transform.SetParentRaw( parent );
		go.transform.localPosition = new Vector3( x, y, z );
		return go;
	}

	// A GUITexture centred on a viewport point, w x h pixels.
	static GUITexture Tex( string name, Transform parent, float x, float y, float w, float h, float z = 1, bool prefab = false )
	{
		// For GUI elements, x and y are a viewport point from 0 to 1 and z orders drawing.
		// Textures default to z 1 and texts to z 2, so texts lie over textures.
		GUITexture t = Go( name, parent, x, y, z, prefab ).AddComponent<GUITexture>();
		t.texture = Host.Asset<Texture2D>( name );
		// With zero x and y scale, the size on screen comes only from pixelInset, so w and h are
		// pixels at any screen size.
		t.transform.localScale = new Vector3( 0, 0, 1 );
		// Centres the inset on the point. A 64 x 40 texture gets the rect (-32, -20, 64, 40).
		t.pixelInset = new Rect( -w / 2, -h / 2, w, h );
		return t;
	}

	static GUIText Txt( string name, Transform parent, float x, float y, string text = "", float z = 2 )
	{
		GUIText t = Go( name, parent, x, y, z ).AddComponent<GUIText>();
		// Txt sets its text directly. Label passes an empty string and hands its key to LNGLabel
		// instead.
		t.text = text;
		return t;
	}

	// A GUIText that shows the text for a language key.
	static GUIText Label( string name, Transform parent, float x, float y, string key, float z = 2 )
	{
		GUIText t = Txt( name, parent, x, y, "", z );
		t.gameObject.AddComponent<LNGLabel>().m_textKey = key;
		return t;
	}

	static GameObject Mesh( string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool prefab = false, int layer = 0 )
	{
		GameObject go = Go( name, parent, x, y, z, prefab );
		// Missions put the gas station on layer 9, the exit on 10 and the horses on 12; everything
		// else stays on layer 0.
		go.layer = layer;
		// The material is looked up by the object's own name.
		go.AddComponent<Renderer>().m_sharedMaterial = Host.Asset<Material>( name );
		return go;
	}

	static AudioClip Clip( string name, float length )
	{
		AudioClip clip = Host.Asset<AudioClip>( name );
		// The length is in seconds, for example 2 for the win, fail and motor clips.
		clip.m_length = length;
		return clip;
	}

	static AudioSource Sound( GameObject go, string clip, float length )
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip( clip, length );
		return source;
	}

	static GameObject Camera( float x, float y, float z )
	{
		GameObject cam = Go( "Main Camera", null, x, y, z );
		// Tags the camera MainCamera and adds Camera and GUILayer. In Unity the GUILayer is what
		// lets a camera draw GUITexture and GUIText elements.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<GUILayer>();
		return cam;
	}

	// Kept through the next level load, then gone after a second.
	static GameObject Loading()
	{
		GameObject loading = Go( "loading", null, 0, 0, 0, true );
		// Places the loading text at the lower right, at viewport (0.8, 0.1).
		Label( "loadingText", loading.transform, 0.8f, 0.1f, "LOADING" );
		loading.AddComponent<DontDestroyOnLoad>();
		loading.AddComponent<TimedObjectDestructor>().timeOut = 1;
		return loading;
	}

	static void Menu()
	{
		// The menu camera sits at z -10 and carries the image effects, the static background and
		// the screenshot component.
		GameObject cam = Camera( 0, 0, -10 );
		cam.AddComponent<SepiaToneEffect>().shader = Host.Asset<Shader>( "Sepia" );
		cam.AddComponent<TwirlEffect>().shader = Host.Asset<Shader>( "Twirl" );
		cam.AddComponent<VortexEffect>().shader = Host.Asset<Shader>( "Vortex" );
		cam.AddComponent<StaticBackground>().background = Host.Asset<Texture2D>( "background" );
		cam.AddComponent<HighResScreenshot>();
		cam.AddComponent<FPSDROP>().amount = 1000;
		Txt( "debugInfo", cam.transform, 0.01f, 0.05f ).gameObject.AddComponent<DebugInfo>();
		Go( "parentSync", cam.transform ).AddComponent<ParentSyncBug>().m_parentOffset = Vector3.up;
		Mesh( "boundsProbe", cam.transform, 0, 0, 5 ).AddComponent<LaborScript>();

		// Only the menu's AwakeInit sets deleteHighscores. The one built in Mission keeps its
		// default.
		Go( "init" ).AddComponent<AwakeInit>().deleteHighscores = true;
		InAppPurchases storeKit = Go( "storeKit" ).AddComponent<InAppPurchases>();
		Go( "ads" ).AddComponent<Ads>();
		GameObject music = Go( "music" );
		music.AddComponent<MusicBox>().m_dynAudio = Sound( music, "music", 30 );
		GameObject stream = Go( "audioStream" );
		stream.AddComponent<AudioSource>();
		AudioStream audioStream = stream.AddComponent<AudioStream>();
		// When the AUDIO_URL environment variable is set, it replaces the component's url.
		// Otherwise the existing url is kept.
		audioStream.url = System.Environment.GetEnvironmentVariable( "AUDIO_URL" ) ?? audioStream.url;
		GameCenterHandler gameCenter = Go( "gameCenter" ).AddComponent<GameCenterHandler>();
		Go( "mainGui" ).AddComponent<MainGUI>().m_guiSkin = Host.Asset<GUISkin>( "skin" );
		// One loading object serves both the mission page and the tutorial, which each receive it
		// as m_loadingPrefab.
		GameObject loading = Loading();

		Transform container = Go( "guiContainer" ).transform;
		DragGui drag = Go( "dragGui" ).AddComponent<DragGui>();
		drag.m_storeKit = storeKit;
		drag.m_missionCount = c_freeMissions;
		drag.m_missionCountPack1 = c_packMissions;
		// The dot is a prefab texture of 12 x 12 pixels with no parent. DragGui receives its
		// GameObject, not the GUITexture.
		drag.m_dotPrefab = Tex( "dot", null, 0, 0, 12, 12, 1, true ).gameObject;
		drag.m_guiContainer = container;

		// page 0: language, leaderboards and links
		Transform page0 = Go( "page0", drag.transform ).transform;
		// Page 0 sits at DragGui's local origin; the language, Game Center and link components all
		// live on it.
		LanguageGui language = page0.gameObject.AddComponent<LanguageGui>();
		language.m_missionsText = Txt( "missionsText", page0, 0.7f, 0.15f );
		language.m_deFlagButton = Tex( "flag_de", page0, 0.08f, 0.08f, 64, 40 ).gameObject;
		language.m_enFlagButton = Tex( "flag_en", page0, 0.16f, 0.08f, 64, 40 ).gameObject;
		GameCenterGUI gcGui = page0.gameObject.AddComponent<GameCenterGUI>();
		gcGui.m_gcHandler = gameCenter;
		gcGui.m_leaderboardButton = Tex( "btn_leaderboard", page0, 0.25f, 0.6f, 240, 48 ).gameObject;
		gcGui.m_achievementsButton = Tex( "btn_achievements", page0, 0.25f, 0.5f, 240, 48 ).gameObject;
		// At z 0 these two texts lie behind the button textures, which are at z 1.
		gcGui.m_ltext = Txt( "txt_leaderboard", page0, 0.15f, 0.61f, "", 0 );
		gcGui.m_atext = Txt( "txt_achievements", page0, 0.15f, 0.51f, "", 0 );
		gcGui.m_highscoreText = Txt( "txt_score", page0, 0.15f, 0.4f );
		OpenUrlGui website = page0.gameObject.AddComponent<OpenUrlGui>();
		website.m_btn = Tex( "btn_website", page0, 0.08f, 0.9f, 64, 64 ).gameObject;
		website.m_url = "http://localhost/website";
		Tex( "btn_news", page0, 0.16f, 0.9f, 64, 64 ).gameObject.AddComponent<OpenUrlOnClick>().m_url = "http://localhost/news";
		PlatformGuiSwitch platform = Go( "platform" ).AddComponent<PlatformGuiSwitch>();
		platform.m_iosOnlyElements = new[] { Tex( "btn_gamecenter_ios", page0, 0.24f, 0.9f, 64, 64 ).gameObject };
		// An empty array rather than null, meaning there are no Android-only elements.
		platform.m_androidOnlyElements = new GameObject[0];

		// one page per mission, made by DragGui from this original
		GameObject missionPage = Go( "missionPage", null, 0, 0, 0, true );
		MissionGui mission = missionPage.AddComponent<MissionGui>();
		mission.m_title = Txt( "title", missionPage.transform, 0.3f, 0.75f );
		mission.m_highscore = Txt( "highscore", missionPage.transform, 0.3f, 0.68f );
		mission.m_unlockedTex = Tex( "unlocked", missionPage.transform, 0.5f, 0.45f, 256, 160 );
		mission.m_lockedTex = Tex( "locked", missionPage.transform, 0.5f, 0.45f, 256, 160 );
		// Both pictures share one place and size, and only the unlocked one starts visible.
		mission.m_lockedTex.enabled = false;
		// The play button is a GUIText at z 3, above both pictures.
		mission.m_playBtn = Txt( "playBtn", missionPage.transform, 0.45f, 0.2f, "", 3 ).gameObject;
		mission.m_loadingPrefab = loading;
		mission.m_tutorialPrefab = Tutorial( loading );
		drag.m_missionScreen = missionPage;

		// the mission pack page, and two ad pages
		Transform pack = Go( "packPage", drag.transform, 1 + c_freeMissions ).transform;
		// The pack page uses the same store object as DragGui and offers the product missionPack1.
		PurchaseProductGui purchase = pack.gameObject.AddComponent<PurchaseProductGui>();
		purchase.m_storeKit = storeKit;
		purchase.m_product = InAppPurchases.eProduct.missionPack1;
		Label( "packTitle", pack, 0.3f, 0.8f, "MENU_MISSIONPACK1" );
		purchase.m_subtitle = Txt( "packSubtitle", pack, 0.3f, 0.7f );
		Label( "packOffer", pack, 0.3f, 0.6f, "MENU_MISSIONPACK1_SUBTITLE" );
		purchase.m_pricetag = Txt( "packPrice", pack, 0.3f, 0.52f );
		purchase.m_buyBtn = Txt( "btn_buy", pack, 0.45f, 0.35f ).gameObject;
		purchase.m_btnRestoreProducts = Txt( "btn_restore", pack, 0.45f, 0.2f );
		drag.m_missionPackScreen = pack;
		// AdPage places these two pages after the pack page, at local x 12 and 13.
		drag.m_adScreen = AdPage( drag.transform, 1 );
		drag.m_adScreen2 = AdPage( drag.transform, 2 );

		// HUD helpers and decoration
		Go( "easyGuiHud" ).AddComponent<EasyGuiHud>();
		// A 48-pixel texture at the lower right, flagged as a button for EasyGuiHudTex.
		Tex( "gt_button1", null, 0.94f, 0.06f, 48, 48 ).gameObject.AddComponent<EasyGuiHudTex>().m_isButton = true;
		Go( "guiExample" ).AddComponent<GuiExample>();
		// The logo sits at z 0, behind other textures.
		Tex( "logo", null, 0.25f, 0.25f, 256, 64, 0 ).gameObject.AddComponent<GuiTexResizer>();
		GUIText title = Label( "caption", null, 0.4f, 0.97f, "MENU_CAPTION" );
		title.gameObject.AddComponent<ColorAnim>();
		// The caption also gets a smaller font and material for low resolutions.
		ReplaceTextOnLowRes lowRes = title.gameObject.AddComponent<ReplaceTextOnLowRes>();
		lowRes.m_font = Host.Asset<Font>( "smallFont" );
		lowRes.m_material = Host.Asset<Material>( "smallFontMaterial" );
		GUITexture arrow = Tex( "swipeArrow", null, 0.9f, 0.15f, 64, 64 );
		arrow.gameObject.AddComponent<ShrinkGuiTexOnLowRes>();
		arrow.gameObject.AddComponent<Bounce>().m_direction = new Vector3( 0.02f, 0, 0 );
		GameObject car = Mesh( "menuCar", null, 2, -1, 0 );
		car.AddComponent<MC_AutoRotate>().rotation = new Vector3( 0, 45, 0 );
		car.AddComponent<Highlight>();
	}

	static Transform AdPage( Transform drag, int index )
	{
		// Index 1 gives "adPage1" at local x 12, with the 400 x 300 texture "btn_ad1" centred on
		// the screen.
		Transform page = Go( "adPage" + index, drag, 1 + c_freeMissions + index ).transform;
		OpenUrlGui link = page.gameObject.AddComponent<OpenUrlGui>();
		link.m_btn = Tex( "btn_ad" + index, page, 0.5f, 0.5f, 400, 300 ).gameObject;
		link.m_url = "http://localhost/moregames" + index;
		return page;
	}

	static GameObject Tutorial( GameObject loading )
	{
		GameObject tutorial = Go( "tutorial", null, 0, 0, 0, true );
		TutorialGui gui = tutorial.AddComponent<TutorialGui>();
		// Three hint labels are stacked down the left side at y 0.8, 0.6 and 0.4.
		Label( "wipeLeft", tutorial.transform, 0.1f, 0.8f, "TUTORIAL_WIPELEFT" );
		Label( "wipeDown", tutorial.transform, 0.1f, 0.6f, "TUTORIAL_WIPEDOWN" );
		Label( "wipeAnywhere", tutorial.transform, 0.1f, 0.4f, "TUTORIAL_WIPEANYWHERE" );
		// The play texture and its label share the point (0.5, 0.15) and z 1.
		gui.m_playBtn = Tex( "tutPlayBtn", tutorial.transform, 0.5f, 0.15f, 160, 60 ).gameObject;
		gui.m_playTxt = Label( "tutPlayTxt", tutorial.transform, 0.5f, 0.15f, "TUTORIAL_PLAY", 1 ).gameObject;
		gui.m_loadingPrefab = loading;
		return tutorial;
	}

	/// <summary>
	/// These shared prefabs are set in Mission before the first Car call, and Car copies them into
	/// each Vehicle, so any Car call must come after them. They keep the last built mission's
	/// objects between builds.
	/// </summary>
	static GameObject s_shadow, s_blinker, s_explosion, s_crate, s_crash, s_hpBar, s_laugh;

	static void Mission( int m )
	{
		var spec = s_missions[m];
		// The mission camera is at (0, 16, -15) and follows with FollowCam.
		Camera( 0, 16, -15 ).AddComponent<FollowCam>();
		Go( "init" ).AddComponent<AwakeInit>();
		GameObject loading = Loading();

		// the HUD, the pause and end menus
		GameObject guiObj = Go( "gameGui" );
		guiObj.AddComponent<WipeInput>();
		Sound( guiObj, "coin", 0.5f );
		GameGui gui = guiObj.AddComponent<GameGui>();
		// The floating money text is a prefab with a TextMesh that faces the camera and rises for
		// 1 s.
		gui.m_moneyEffectPrefab = Go( "moneyText", null, 0, 0, 0, true );
		gui.m_moneyEffectPrefab.AddComponent<TextMesh>();
		gui.m_moneyEffectPrefab.AddComponent<LookAtCamera>();
		gui.m_moneyEffectPrefab.AddComponent<RiseAndDie>().m_lifetime = 1;
		gui.m_loadingPrefab = loading;
		gui.m_heatlhFrame = Tex( "healthFrame", null, 0.12f, 0.95f, 200, 20 );
		// The 196 x 16 bar sits inside the 200 x 20 frame at the same point, leaving a 2-pixel
		// border. Its z of 2 puts it over the frame at z 1. The fuel bar below is built the same
		// way.
		gui.m_heatlh = Tex( "health", null, 0.12f, 0.95f, 196, 16, 2 );
		gui.m_fuelFrame = Tex( "fuelFrame", null, 0.12f, 0.91f, 200, 20 );
		gui.m_fuel = Tex( "fuel", null, 0.12f, 0.91f, 196, 16, 2 );
		gui.m_left_symbol = Tex( "leftSymbol", null, 0.1f, 0.5f, 64, 64 );
		gui.m_right_symbol = Tex( "rightSymbol", null, 0.9f, 0.5f, 64, 64 );
		gui.m_scoreText = Txt( "score", null, 0.02f, 0.87f );
		gui.m_timeText = Txt( "time", null, 0.47f, 0.98f );
		gui.m_pause = Tex( "pause", null, 0.95f, 0.94f, 48, 48 );
		gui.m_sound = Tex( "sound", null, 0.88f, 0.94f, 48, 48 );
		// The steering and brake areas use z 0, behind the rest of the HUD.
		gui.m_left = Tex( "left", null, 0.15f, 0.3f, 256, 256, 0 );
		gui.m_right = Tex( "right", null, 0.85f, 0.3f, 256, 256, 0 );
		gui.m_brake = Tex( "brake", null, 0.5f, 0.1f, 256, 128, 0 );
		// The pause and end menus use z 5, above the HUD.
		gui.m_pmPlay = Tex( "pausePlay", null, 0.4f, 0.5f, 96, 96, 5 );
		gui.m_pmStop = Tex( "pauseStop", null, 0.6f, 0.5f, 96, 96, 5 );
		gui.m_pauseText = Txt( "pauseText", null, 0.45f, 0.7f, "Pause", 5 );
		gui.m_end = Tex( "endMenu", null, 0.3f, 0.3f, 96, 96, 5 );
		gui.m_endReplay = Tex( "endReplay", null, 0.5f, 0.3f, 96, 96, 5 );
		gui.m_endNext = Tex( "endNext", null, 0.7f, 0.3f, 96, 96, 5 );
		gui.m_endText = Txt( "endText", null, 0.45f, 0.75f, "", 5 );
		gui.m_endTextFail = Txt( "endTextFail", null, 0.35f, 0.65f, "", 5 );
		gui.m_endTextHigh = Txt( "endTextHigh", null, 0.35f, 0.6f, "", 5 );
		// The three end texts start hidden; the end textures are left enabled.
		gui.m_endText.enabled = gui.m_endTextFail.enabled = gui.m_endTextHigh.enabled = false;
		// Only frenzy missions get the explosion counter and a kill goal: 10 for row 3, and 20 for
		// rows 16 and 19.
		if( eWinCriterion.frenzy == spec.rule )
		{
			gui.m_exploCountText = Txt( "exploCount", null, 0.85f, 0.87f );
			gui.m_carsToKill = spec.kills;
		}
		gui.m_buyMissionsTex = Host.Asset<Texture2D>( "buyMissions" );
		gui.m_soundOffTex = Host.Asset<Texture2D>( "soundOff" );

		// the store opens the car shop first; its Start comes after GameGui's, which looks at the owned mission pack
		Go( "storeKit" ).AddComponent<InAppPurchases>().m_startupStore = CarShop();
		Go( "gameCenter" ).AddComponent<GameCenterHandler>();
		Go( "startOver" ).AddComponent<StartOver>();

		// the intro: mission briefing, Tap to Begin and the movie bars
		IntroOutro intro = Go( "introOutro" ).AddComponent<IntroOutro>();
		intro.m_gui = gui;
		gui.m_intro = intro;
		// The movie bars sit at the top edge (y 1) and bottom edge (y 0) at z 3, and start with
		// zero size.
		intro.m_topBar = Tex( "topBar", null, 0, 1, 0, 0, 3 );
		intro.m_botBar = Tex( "bottomBar", null, 0, 0, 0, 0, 3 );
		intro.m_tapGuiText = Txt( "tapToBegin", null, 0.42f, 0.25f, "", 4 );
		intro.m_tapGuiText.gameObject.AddComponent<LabelFlicker>();
		intro.m_animGuiText = Go( "briefing" );
		for( int i = 1; i <= 3; i++ )
		{
			// m is the zero-based row, so level 5 (row 4) shows MISSION4_1 to MISSION4_3 at y
			// 0.74, 0.68 and 0.62. Adding 4 to z raises the labels from 2 to 6, above the bars at
			// 3 and the tap text at 4.
			Label( "briefing" + i, intro.m_animGuiText.transform, 0.05f, 0.8f - 0.06f * i, "MISSION" + m + "_" + i ).transform.localPosition += Vector3.forward * 4;
		}

		GameObject controlObj = Go( "missionControl" );
		// The win sound lives on the control's own object, while the fail clip is passed as a
		// separate reference.
		Sound( controlObj, "win", 2 );
		MissionControl control = controlObj.AddComponent<MissionControl>();
		// The time limit is 120 s except in row 12 (30 s) and row 14 (100 s).
		control.m_timeLimitSec = spec.time;
		control.m_gameGui = gui;
		control.m_introOutro = intro;
		control.m_failClip = Clip( "fail", 2 );
		control.m_winCriterion = spec.rule;

		// the road: a gas station and an exit between standard pieces
		GameObject trackObj = Go( "track" );
		// Traffic and track management share the one "track" object.
		TrafficManager traffic = trackObj.AddComponent<TrafficManager>();
		TrackManager track = trackObj.AddComponent<TrackManager>();
		control.m_trafficManager = traffic;
		track.m_missionControl = control;
		track.m_stdPiece = Mesh( "street", null, 0, 0, 0, true );
		// Special pieces are a gas station and an exit, on layers 9 and 10; both are tagged "200".
		track.m_specialPieces = new[] { Mesh( "gasStation", null, 0, 0, 0, true, 9 ), Mesh( "exit", null, 0, 0, 0, true, 10 ) };
		track.m_specialPieces[0].tag = track.m_specialPieces[1].tag = "200";
		// These distances pair with the special pieces in order: 500 for the gas station, 1100 for
		// the exit.
		track.m_specialPieceZdist = new[] { 500f, 1100f };

		// the cars and what they leave behind
		s_shadow = Mesh( "shadow", null, 0, 0, 0, true );
		// The blinker is given to every car type except the player (see Car).
		s_blinker = Mesh( "blinker", null, 0, 0, 0, true );
		s_hpBar = Go( "hpBarRoot", null, 0, 0, 0, true );
		Mesh( "hpbar", s_hpBar.transform );
		s_crate = Mesh( "crate", null, 0, 0, 0, true );
		// Crates are removed after 10 s, while the crash effect keeps its destructor's default
		// timeOut.
		s_crate.AddComponent<TimedObjectDestructor>().timeOut = 10;
		s_crash = Go( "crashEffect", null, 0, 0, 0, true );
		s_crash.AddComponent<ParticleEmitter>();
		s_crash.AddComponent<TimedObjectDestructor>();
		s_explosion = Mesh( "explosion", null, 0, 0, 0, true );
		s_explosion.AddComponent<ParticleEmitter>();
		s_explosion.AddComponent<Light>().color = new Color( 1, 0.6f, 0.2f );
		// The explosion emits 40 particles, lights in orange, fades over 2 s and is deleted after
		// 2 s.
		s_explosion.AddComponent<EmitAndDie>().emitCount = 40;
		FadeOutParticleEffect fade = s_explosion.AddComponent<FadeOutParticleEffect>();
		// The chained assignment sets both emitter and fadeOut to true.
		fade.emitter = fade.fadeOut = true;
		fade.fadeSeconds = 2;
		fade.deleteTimeOut = 2;
		fade.originalAlpha = 1;
		s_laugh = Go( "laugh", null, 0, 0, 0, true );
		s_laugh.AddComponent<AudioSource>();
		PlayRandomSound laugh = s_laugh.AddComponent<PlayRandomSound>();
		laugh.m_clips = new[] { Clip( "laugh1", 1.5f ), Clip( "laugh2", 2 ) };
		laugh.m_timeDelay = 0.3f;

		// The player car has speed 20 and four models. The tank and alien ship carry an extra
		// reloadPlane part besides the sombrero.
		Vehicle player = Car( "playerCar", eVehicleType.player, 20, Model( "cabrio", "sombrero" ), Model( "flotterOtto", "sombrero" ),
			Model( "tank", "sombrero", "reloadPlane" ), Model( "alienShip", "sombrero", "reloadPlane" ) );
		Sound( player.gameObject, "motor", 2 );
		// a ram costs both cars their speed difference: in a frenzy the player's car lasts through the rams
		player.m_health = spec.playerHealth;
		// Health is 500 in frenzy rows and 100 in every other row.
		player.m_createsSkidmarks = true;
		player.m_skidMarkPrefab = Mesh( "skidmark", null, 0, 0, 0, true );
		player.m_brokenMat = Host.Asset<Material>( "broken" );
		// The assignment runs inside the call: the prefab is stored on the player first, then gets
		// its sound.
		Sound( player.m_brakeAudioPrefab = Go( "brakeSound", null, 0, 0, 0, true ), "brake", 1 );
		Sound( player.m_fuelAudioPrefab = Go( "fuelSound", null, 0, 0, 0, true ), "fuel", 1 );
		player.m_tankShootPrefab = Go( "tankShot", null, 0, 0, 0, true );
		player.m_tankShootPrefab.AddComponent<ParticleEmitter>();
		player.m_tankShootPrefab.AddComponent<EmitAndDie>().emitCount = 20;
		player.m_laserShootPrefab = Mesh( "laserShot", null, 0, 0, 0, true );
		// Laser shots are removed after 0.5 s.
		player.m_laserShootPrefab.AddComponent<TimedObjectDestructor>().timeOut = 0.5f;
		player.m_tankMotorSound = Clip( "tankMotor", 2 );
		player.m_alienMotorSound = Clip( "alienMotor", 2 );
		// Traffic spawns the player from this prefab.
		traffic.m_playerCarPrefab = player.gameObject;

		GameObject police = Mesh( "policeModel", null, 0, 0, 0, true );
		LightIndicators lights = police.AddComponent<LightIndicators>();
		// Blue and red lights sit left and right at x ±0.3 and 1.2 high, as children of the police
		// model.
		lights.m_blueLight = Mesh( "blueLight", police.transform, -0.3f, 1.2f ).GetComponent<Renderer>();
		lights.m_redLight = Mesh( "redLight", police.transform, 0.3f, 1.2f ).GetComponent<Renderer>();
		traffic.m_policeCarPrefab = Car( "policeCar", eVehicleType.aiPolice, 35, police ).gameObject;
		// The police count runs from 0 to 3 across the rows.
		traffic.m_policeCarCount = spec.police;
		traffic.m_copsFollowTargetInsteadPlayer = spec.copsFollowTarget;
		Vehicle civil = Car( "civilCar", eVehicleType.ai, 25, Model( "sedan" ), Model( "van" ), Model( "pickup" ) );
		// in a frenzy a ram 5 faster than a civilian car wrecks it, and so does a tank or laser shot; the wrecks leave the road
		civil.m_health = spec.civilHealth;
		// Civilians get 25 speed, three models, and health 5 in frenzy rows or 100 otherwise.
		traffic.m_aiCarPrefab = civil.gameObject;
		traffic.m_noAIcorpses = spec.noAIcorpses;
		// Only rows with a target model get a target car: 5, 6, 8, 11, 13, 17, 18 and 20. Other
		// rows leave m_targetCarPrefab unset.
		if( null != spec.target )
		{
			// Target speed is 30, between civilians at 25 and police at 35.
			Vehicle target = Car( "targetCar", eVehicleType.ai, 30, Model( spec.target ) );
			target.m_aiTakesLastDrive = spec.targetTakesDrive;
			// The marker floats 4 above the target, and its RiseAndDie starts disabled.
			GameObject marker = Mesh( "targetMarker", target.transform, 0, 4, 0 );
			marker.AddComponent<RiseIfIntroOver>();
			marker.AddComponent<RiseAndDie>().enabled = false;
			traffic.m_targetCarPrefab = target.gameObject;
		}

		// the obstacle: road works, or a herd of horses that leaves lane 1 open
		GameObject herd = Mesh( "horses", null, 0, 0, 0, true, 12 );
		Sound( herd, "neigh", 1 );
		HorseCollision horses = herd.AddComponent<HorseCollision>();
		horses.m_particles = Go( "horseParticles", null, 0, 0, 0, true );
		horses.m_particles.AddComponent<ParticleEmitter>();
		horses.m_particles.AddComponent<EmitAndDie>().emitCount = 15;
		// Four horses are placed at lanes 0 to 3 and z -20, -28, -36 and -44.
		horses.m_objects = Enumerable.Range( 0, 4 ).Select( i => Mesh( "horse" + i, herd.transform, Util.GetLaneX( i ), 0, -20 - 8 * i ) ).ToArray();
		// The obstacle has speed 0 and two models: the road works or the herd.
		track.m_obstaclePrefab = Car( "obstacle", eVehicleType.obstacle, 0, Model( "roadworks" ), herd ).gameObject;

		// scenery
		Mesh( "ground", null, 0, -0.1f, 100 ).AddComponent<SyncingGround>().m_trafficManager = traffic;
		// The ground sits 0.1 below the road, centred at z 100, and syncs with the traffic
		// manager.
		SideObjectSpawner side = Go( "sideObjects" ).AddComponent<SideObjectSpawner>();
		side.m_trackMan = track;
		GameObject billboard = Mesh( "billboard", null, 0, 0, 0, true );
		billboard.AddComponent<LookAtCamera>();
		// Trees keep the default rotate, while the billboard turns rotate off and faces the camera
		// instead.
		side.m_sideObjects = new[] { new SideObject { obj = Mesh( "tree", null, 0, 0, 0, true ) }, new SideObject { obj = billboard, rotate = false } };
		// The sign stands at z 1090, 10 before the exit's distance of 1100.
		GameObject exitSign = Mesh( "exitSign", null, 0, 2, 1090 );
		exitSign.AddComponent<OverrideX>().newx = 10;
		exitSign.AddComponent<TextMesh>();
		exitSign.AddComponent<LNGLabel>().m_textKey = "TUTORIAL_EXIT";
		GameObject birds = Go( "birds", null, 0, 25, 300 );
		birds.AddComponent<SwarmCenter>().speed = 40;
		Mesh( "bird", birds.transform, 6 );
		GameObject clouds = Go( "clouds" );
		// The three clouds sit at z 200, 400 and 600.
		clouds.AddComponent<RandomDeactivation>().m_objs = new[] { Mesh( "cloud1", clouds.transform, -40, 50, 200 ), Mesh( "cloud2", clouds.transform, 0, 60, 400 ), Mesh( "cloud3", clouds.transform, 40, 50, 600 ) };
		Mesh( "windmill", null, -40, 10, 300 ).AddComponent<MC_AutoRotate>().rotation = new Vector3( 0, 0, 90 );
	}

	// A car model with named parts (sombrero, reloadPlane).
	static GameObject Model( string name, params string[] parts )
	{
		GameObject model = Mesh( name, null, 0, 0, 0, true );
		foreach( string part in parts )
		{
			// Each part goes at local (0, 1, 0) above the model.
			Mesh( part, model.transform, 0, 1, 0 );
		}
		return model;
	}

	static Vehicle Car( string name, eVehicleType type, float speed, params GameObject[] models )
	{
		Vehicle v = Go( name, null, 0, 0, 0, true ).AddComponent<Vehicle>();
		v.m_carType = type;
		v.m_aiTargetSpeed = speed;
		v.m_carPrefabs = models;
		// Every model gets the same size, 0.8 x 1 x 4.
		v.m_carPrefabDim = models.Select( x => new Vector3( 0.8f, 1.0f, 4.0f ) ).ToArray();
		v.m_shadowPrefab = s_shadow;
		// Every type but the player gets a blinker. Only plain ai cars (civilians and the target)
		// get an HP bar; police and obstacles do not.
		v.m_blinkerPrefab = eVehicleType.player != type ? s_blinker : null;
		v.m_hpBarPrefab = eVehicleType.ai == type ? s_hpBar : null;
		v.m_explosionPrefab = s_explosion;
		v.m_cratePrefab = s_crate;
		v.m_crashEffectPrefab = s_crash;
		v.m_laughAudioPrefab = s_laugh;
		return v;
	}

	// The car shop that the mission's store opens first.
	static GameObject CarShop()
	{
		GameObject shop = Go( "carShop", null, 0, 0, 0, true );
		Transform t = shop.transform;
		CarSelectGUI gui = shop.AddComponent<CarSelectGUI>();
		gui.m_bg = Tex( "shopBackground", t, 0, 0, 0, 0, 6 );
		gui.m_selectCarText = Txt( "selectCar", t, 0.4f, 0.93f, "", 8 );
		// Eleven textures: selected and unselected for each of cars 0 to 3, plus a locked one for
		// cars 1 to 3.
		GUITexture[] cars = new GUITexture[11];
		string[] names = { "car0", "car0_unselected", "car1", "car1_unselected", "car1_locked", "car2", "car2_unselected", "car2_locked", "car3", "car3_unselected", "car3_locked" };
		for( int i = 0; i < names.Length; i++ )
		{
			// The fourth character is the car digit. "car2_locked" gives 2, so x = 0.2 + 0.2 * 2 =
			// 0.6.
			int car = names[i][3] - '0';
			// Locked overlays use z 8, over the other car textures at z 7.
			cars[i] = Tex( names[i], t, 0.2f + 0.2f * car, 0.55f, 160, 120, names[i].EndsWith( "locked" ) ? 8 : 7 );
			// At start only car 0's two textures and the three locked overlays are shown.
			cars[i].enabled = 0 == car || names[i].EndsWith( "locked" );
		}
		// The indices follow the order of names.
		gui.m_car0 = cars[0]; gui.m_car0_unselected = cars[1];
		gui.m_car1 = cars[2]; gui.m_car1_unselected = cars[3]; gui.m_car1_locked = cars[4];
		gui.m_car2 = cars[5]; gui.m_car2_unselected = cars[6]; gui.m_car2_locked = cars[7];
		gui.m_car3 = cars[8]; gui.m_car3_unselected = cars[9]; gui.m_car3_locked = cars[10];
		// The cabrio name is plain text with no language key, unlike the other names.
		gui.m_cabrioName = Txt( "cabrioName", t, 0.15f, 0.4f, "", 8 );
		gui.m_flotterOttoName = Label( "ottoName", t, 0.35f, 0.4f, "FLOTTER_OTTO_NAME" );
		gui.m_ottoSubTitle = Label( "ottoSubtitle", t, 0.35f, 0.36f, "OTTODESCRIPTION" );
		gui.m_tankName = Label( "tankName", t, 0.55f, 0.4f, "TANK_NAME" );
		gui.m_tankSubTitle = Label( "tankSubtitle", t, 0.55f, 0.36f, "TUTORIAL_SHOOT" );
		gui.m_alienName = Label( "alienName", t, 0.75f, 0.4f, "SPACESHIP_NAME" );
		gui.m_alienSubTitle = Label( "alienSubtitle", t, 0.75f, 0.36f, "TUTORIAL_SHOOT" );
		// The play texture and its label share the point (0.5, 0.15).
		gui.m_playBtn = Tex( "shopPlay", t, 0.5f, 0.15f, 160, 60, 7 ).gameObject;
		Label( "shopPlayText", t, 0.5f, 0.15f, "MENU_PLAY" );
		return shop;
	}
}
