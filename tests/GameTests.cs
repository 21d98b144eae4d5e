/*
 * One short test for each part of the game, played through the example's scenes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// xUnit facts that play the example's scenes level by level through the Play helpers and check
/// what each part of the game shows, saves and logs. Each test starts with Launch or Drive, which
/// writes the given prefs text to a temp file, seeds the random generator (1 unless given) and
/// starts the host. It then feeds frames, taps, holds and swipes, and asserts on scene objects,
/// PlayerPrefs, Host.Log and engine statics. Time.timeScale, PlayerPrefs, Host.Log, the platform
/// and store lists are process-wide. That is why tests run one at a time and the Play constructor
/// resets the platform and a few globals before each test.
/// </summary>
public class GameTests : Play
{
	[Fact]
	public void StartResetsTimeVolumeAndLoadsTheSavedLanguage()
	{
		// The prefs text holds one "type key value" entry per line. So the menu opens with the
		// saved language de and an h0 entry of 5.
		Launch( 0, "string language de\nint h0 5\n" );
		Assert.Equal( "Spielen", LNG.Get( "MENU_PLAY" ) );
		Assert.Equal( 60, Application.targetFrameRate );
		// Time and volume are set to odd values before loading level 2, so the asserts after Load
		// show that the level start puts both back to 1.
		Time.timeScale = 0.2f;
		AudioListener.volume = 0;
		// The loading prefab's clone is made on the menu and is still found after Load(2), so it
		// outlives the level change.
		Object.Instantiate( One<MissionGui>().m_loadingPrefab );
		Load( 2 );
		Assert.Equal( 1, Time.timeScale );
		Assert.Equal( 1, AudioListener.volume );
		Assert.Equal( 5, PlayerPrefs.GetInt( "h0" ) );
		Assert.NotNull( Obj( "loading(Clone)" ) );
		// A second Launch starts from an empty prefs file, so the language falls back to English.
		Launch();
		Assert.Equal( "Play", LNG.Get( "MENU_PLAY" ) );
	}

	[Fact]
	public void MenuWindowListsMissionsAndOpensOptionsAndCredits()
	{
		Launch();
		Assert.True( Host.Press( "Options" ) );
		// Host.Controls lists the immediate-mode controls as "kind: label" strings. Once the first
		// entry is skipped, the Options window holds only its back button.
		Assert.Equal( new[] { "button: back" }, Host.Controls.Skip( 1 ) );
		Host.Press( "back" );
		Assert.True( Host.Press( "Credits" ) );
		Assert.Contains( Host.Controls, c => c.StartsWith( "label: seltaza:" ) );
		Host.Press( "back" );
		Host.Press( "Play" );
		Assert.Contains( "button: 1. Meet Le Boss", Host.Controls );
		Host.Press( "back" );
		Assert.Contains( "button: Options", Host.Controls );
		Host.Press( "Play" );
		Host.Press( "1. Meet Le Boss" );
		// One extra frame lets the load requested by the mission button take effect before
		// loadedLevel is read.
		Host.Frame();
		Assert.Equal( 2, Application.loadedLevel );
	}

	[Fact]
	public void SwipeMenuMovesSnapsAndLightsTheDot()
	{
		Launch();
		// 22 mission pages and 25 container children are the menu's layout counts in this scene.
		Assert.Equal( 22, Object.FindObjectsOfType( typeof( MissionGui ) ).Length );
		Assert.Equal( 25, GameObject.Find( "guiContainer" ).transform.m_children.Count );
		Wait( 1 );
		Transform pages = One<DragGui>().transform;
		// A swipe from x 800 to 200 over 0.5 s moves one page. After 2 s of settling (120 frames),
		// the pages rest at x -1 and the second dot is fully opaque.
		Program.Swipe( 800, 400, 200, 400, 0.5f );
		Wait( 2 );
		Assert.Equal( -1, pages.position.x, 2 );
		Assert.Equal( 1, GameObject.Find( "guiContainer" ).transform.m_children[1].guiTexture.color.a );
		// A shorter swipe with the default duration is still above -1.5 right after it ends. Three
		// seconds later it has passed -2.5 and snapped to a whole number, checked to 2 decimals.
		Program.Swipe( 800, 400, 400, 400 );
		Assert.True( pages.position.x > -1.5f );
		Wait( 3 );
		Assert.True( pages.position.x < -2.5f );
		Assert.Equal( Math.Round( pages.position.x ), pages.position.x, 2 );
		// Escape on the menu quits, which the host logs instead of exiting.
		Host.Key( "escape" );
		Host.Frame();
		Assert.True( Logged( "[Application.Quit]" ) );
	}

	/// <summary>
	/// Finds a mission page by the number at the end of its object name. First throws if no page
	/// has that number.
	/// </summary>
	static MissionGui Page( int mission )
	{
		return ( (MissionGui[])Object.FindObjectsOfType( typeof( MissionGui ) ) ).First( p => p.name == "missionPlayBtn" + mission );
	}

	[Fact]
	public void MissionPageShowsTitleLockAndPlaysItsLevel()
	{
		Launch( 0, "int h1 70\n" );
		// With h1 set to 70, page 1 shows that highscore but stays locked, while page 2 is
		// unlocked.
		Assert.Equal( "2. Small Favor", Page( 2 ).m_title.text );
		Assert.Equal( "(Highscore: 70$)", Page( 1 ).m_highscore.text );
		Assert.True( Page( 1 ).m_lockedTex.enabled );
		Assert.False( Page( 2 ).m_lockedTex.enabled );
		One<DragGui>().transform.position = new Vector3( -2, 0, 0 );
		Wait( 1 );
		// Holding for a single frame time acts as a tap. The page at x -2 is locked, so level 0
		// stays loaded, and the unlocked page at -3 loads level 3.
		Program.Hold( 470, 145, Host.c_frameTime );
		Assert.Equal( 0, Application.loadedLevel );
		One<DragGui>().transform.position = new Vector3( -3, 0, 0 );
		Wait( 1 );
		Program.Hold( 470, 145, Host.c_frameTime );
		Assert.Equal( 3, Application.loadedLevel );
	}

	[Fact]
	public void TutorialRemovesTheMenuAndPlaysLevelOne()
	{
		Launch();
		// With the pages at x -1, the same tap spot starts the tutorial. One frame later, the drag
		// pages and the dot container are gone.
		One<DragGui>().transform.position = new Vector3( -1, 0, 0 );
		Program.Hold( 470, 145, Host.c_frameTime );
		Host.Frame();
		Assert.Null( One<DragGui>() );
		Assert.Null( Obj( "guiContainer" ) );
		Assert.False( Shown( "tutPlayBtn" ) );
		// Eight seconds (480 frames) pass before the tutorial's play text is shown. Tapping its
		// button then loads level 1.
		Wait( 8 );
		Assert.True( Shown( "tutPlayTxt" ) );
		Tap( "tutPlayBtn" );
		Assert.Equal( 1, Application.loadedLevel );
	}

	[Fact]
	public void FlagsSwitchEveryTextAndSaveTheLanguage()
	{
		Launch();
		// The flag tap saves the language and rewrites every visible text in place, page buttons
		// included, without a level reload.
		Tap( "flag_de" );
		Assert.Equal( "de", PlayerPrefs.GetString( "language" ) );
		Assert.Equal( "Missionen »", Text( "missionsText" ) );
		Assert.Equal( "Ranglisten", Text( "txt_leaderboard" ) );
		Assert.Equal( "Spielen", Page( 0 ).m_playBtn.guiText.text );
		Assert.Equal( "Hol' Dir 6 weitere Missionen für nur:", Text( "packOffer" ) );
		Tap( "flag_en" );
		Assert.Equal( "Leaderboards", Text( "txt_leaderboard" ) );
		Assert.Equal( "Get 6 more unique missions for just:", Text( "packOffer" ) );
		// An unknown key returns a marker string rather than throwing.
		Assert.Equal( "!!Key = NOPE not found!!", LNG.Get( "NOPE" ) );
	}

	[Fact]
	public void LeaderboardsPageShowsTheScoreAndOpensTheBoards()
	{
		// The saved score is shown under a "Score:" line with a dollar prefix.
		Launch( 0, "int score 1234\n" );
		Assert.Equal( "Score:\n$1234", Text( "txt_score" ) );
		Tap( "btn_leaderboard" );
		Tap( "btn_achievements" );
		// Both checks come after both taps because the log keeps every line until it is cleared.
		Assert.True( Logged( "GameCenter: leaderboard shown" ) );
		Assert.True( Logged( "GameCenter: achievements shown" ) );
	}

	[Fact]
	public void LinksOpenTheirWebPages()
	{
		Launch();
		Tap( "btn_website" );
		Tap( "btn_news" );
		// The host logs opened URLs instead of starting a browser.
		Assert.True( Logged( "[OpenURL http://localhost/website]" ) );
		Assert.True( Logged( "[OpenURL http://localhost/news]" ) );
	}

	[Fact]
	public void PurchasesAskTheUnpaidStoreAndKeepWhatIsOwned()
	{
		Launch( 0, "int pepe2011c1 1\n" );
		InAppPurchases store = One<InAppPurchases>();
		// A single saved key is enough for HasProduct to report both the mission pack and car1 as
		// owned.
		Assert.True( store.HasProduct( InAppPurchases.eProduct.missionPack1 ) );
		Assert.True( store.HasProduct( InAppPurchases.eProduct.car1 ) );
		// A listed SKU gives the pack page a price string to show. The page is moved into view and
		// given a frame so it reads that price.
		GoogleIABEventListener.m_skus.Add( new GoogleIABSku { productId = "pepe2011m1", price = "0,99 €" } );
		Obj( "packPage" ).transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal( "0,99 €", Text( "packPrice" ) );
		// The store refuses the purchase. The button reads "Busy..." until 6 seconds (360 frames)
		// later, when it reads "Buy" again.
		Tap( "btn_buy" );
		Assert.True( Logged( "purchase of pepe2011m1 refused" ) );
		Assert.Equal( "Busy...", Text( "btn_buy" ) );
		Wait( 6 );
		Assert.Equal( "Buy", Text( "btn_buy" ) );
		// The log is cleared so the next Logged check can only match the restore request.
		Host.Log.Clear();
		Tap( "btn_restore" );
		Assert.True( Logged( "GoogleIAB: queryInventory" ) );
		Assert.Equal( "Loading...", Text( "btn_restore" ) );
		Assert.False( store.HasProduct( InAppPurchases.eProduct.car2 ) );
	}

	[Fact]
	public void CarShopSavesTheOwnedCarAndAsksForLockedOnes()
	{
		// The car shop of level 3 needs about a second to appear before its cars can be tapped.
		Launch( 3, "int pepe2011c1 1\n" );
		Wait( 1.1f );
		Assert.False( Shown( "car1_locked" ) );
		Tap( "car1_unselected" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "activeCar" ) );
		// A locked car starts a purchase. After the refusal it stays locked, and no player car
		// exists until shopPlay is tapped and one frame runs.
		Tap( "car2_locked" );
		Assert.True( Logged( "purchase of pepe2011c2 refused" ) );
		Assert.True( Shown( "car2_locked" ) );
		Assert.Null( One<TrafficManager>().GetPlayerCar() );
		Tap( "shopPlay" );
		Host.Frame();
		Assert.Null( One<CarSelectGUI>() );
		Assert.NotNull( One<TrafficManager>().GetPlayerCar() );
		Assert.True( Shown( "tapToBegin" ) );
	}

	[Fact]
	public void AdsStartOnTheSecondLaunchAndShowOnce()
	{
		Launch();
		// With no adcounter pref, the first launch makes no ad-network call at all.
		Assert.False( Logged( "Chartboost" ) );
		Launch( 0, "int adcounter 1\n" );
		Load( 2 );
		Load( 0 );
		// Across the second launch and the two loads after it, the network is set up once while an
		// interstitial is shown twice.
		Assert.Single( Host.Log, l => l.Contains( "Chartboost: init" ) );
		Assert.Equal( 2, Host.Log.Count( l => l.Contains( "interstitial shown" ) ) );
		One<Ads>().CacheMoreGames();
		One<Ads>().ShowMoreGames();
		Assert.True( Logged( "Chartboost: more apps shown" ) );
	}

	[Fact]
	public void IntroWaitsForATapThenSlidesTheBarsAway()
	{
		// After the shop is left, the intro keeps the top bar up and the health bar hidden until
		// the tap. Pausing brings the top bar back.
		LeaveShop( 2 );
		Wait( 1.1f );
		Assert.True( Shown( "topBar" ) );
		Assert.False( Shown( "health" ) );
		TapToBegin();
		Assert.True( One<IntroOutro>().IsIntroOver() );
		Assert.False( Shown( "topBar" ) );
		Assert.True( Shown( "health" ) );
		Tap( "pause" );
		Assert.True( Shown( "topBar" ) );
	}

	[Fact]
	public void TrackIsBuiltBetweenTheSpecialPieces()
	{
		Launch( 2 );
		TrackManager track = One<TrackManager>();
		// Level 2's track ends at z 1300. Street pieces are scaled by length / 7, so street_0
		// spans 500 units, and street_1 starts at 700 and spans 400, with a texture scale of about
		// 57.143.
		Assert.Equal( 1300, track.GetEndOfTrack() );
		Assert.Equal( 500 / 7f, Obj( "street_0" ).transform.localScale.z, 3 );
		Assert.Equal( 700, Obj( "street_1" ).transform.position.z );
		Assert.Equal( 400 / 7f, Obj( "street_1" ).transform.localScale.z, 3 );
		Assert.Equal( 400 / 7f, Obj( "street_1" ).renderer.material.mainTextureScale.y, 3 );
		Assert.InRange( Obj( "obstacle(Clone)" ).transform.position.z, 600, 900 );
		// Drive relaunches level 2 with seed 1, so the drive-status checks run on a freshly
		// started copy of the track measured above.
		Vehicle player = Drive( 2 );
		player.transform.position = new Vector3( 0, 0, 1200 );
		player.SetLane( 4, true );
		float offset = 0;
		// In lane 4, GetDriveStatus returns 3 at z 1200 and 2 at z 600. The offset filled by ref
		// is not checked.
		Assert.Equal( 3, One<TrackManager>().GetDriveStatus( player, ref offset ) );
		player.transform.position = new Vector3( 0, 0, 600 );
		Assert.Equal( 2, One<TrackManager>().GetDriveStatus( player, ref offset ) );
	}

	[Fact]
	public void TrafficSpawnsAndRecyclesCarsAroundThePlayer()
	{
		Vehicle player = Drive( 3 );
		Assert.Equal( "Player_Car", player.name );
		Assert.Equal( 3, player.GetLane() );
		Assert.Equal( 2, Cars( "Police_Car" ).Length );
		Transform civil = Obj( "AICars" ).transform.m_children[0];
		// A civilian moved 60 behind the player is moved on the next frame to 270 to 290 units
		// ahead of the player.
		civil.position = new Vector3( civil.position.x, 0, player.transform.position.z - 60 );
		Host.Frame();
		Assert.InRange( civil.position.z - player.transform.position.z, 270, 290 );
		Vehicle ahead = civil.GetComponent<Vehicle>();
		// GetCollision finds that car in its own lane within one unit of its z.
		Assert.Same( ahead, One<TrafficManager>().GetCollision( -2, ahead.GetLane(), civil.position.z - 1, civil.position.z + 1 ) );
	}

	[Fact]
	public void WipesSteerAndBrakeWhileFuelIsUsed()
	{
		Vehicle player = Drive( 5 );
		Wait( 1 );
		// A right-to-left swipe moves one lane to lane 2. After a second the car sits at that
		// lane's x, to 2 decimals.
		Program.Swipe( 600, 400, 400, 400 );
		Wait( 1 );
		Assert.Equal( 2, player.GetLane() );
		Assert.Equal( Util.GetLaneX( 2 ), player.transform.position.x, 2 );
		float speed = player.GetSpeed();
		// A vertical swipe held for a second drops speed by more than 5 and stretches a skidmark
		// beyond length 1.
		Program.Swipe( 500, 500, 500, 300, 1 );
		Assert.True( player.GetSpeed() < speed - 5 );
		Assert.True( Obj( "skidmark(Clone)" ).transform.localScale.z > 1 );
		Assert.Equal( 1, One<GameGui>().m_fuel.color.g );
		Assert.InRange( One<GameGui>().m_fuel.color.r, 0.01f, 0.2f );
		Program.Swipe( 400, 400, 600, 400 );
		Program.Swipe( 400, 400, 600, 400 );
		Wait( 1 );
		Assert.Equal( 3, player.GetLane() );
		// The health color is checked after +100 then -75, so any clamping at the top bears on the
		// result.
		player.ChangeHealthBy( 100 );
		player.ChangeHealthBy( -75 );
		Assert.Equal( new Color( 1, 0.5f, 0.5f, 0.5f ), One<GameGui>().m_heatlh.color );
	}

	[Fact]
	public void CiviliansKeepRightAndBrakeWhilePoliceChase()
	{
		Vehicle player = Drive( 3 );
		float z = player.transform.position.z;
		Vehicle[] civil = Obj( "AICars" ).GetComponentsInChildren<Vehicle>();
		// Every civilian after the fourth is parked 45 behind the player in lane 0, so only the
		// four staged cars matter ahead.
		foreach( Vehicle v in civil.Skip( 4 ) )
		{
			Place( v, 0, z - 45 );
		}
		Place( civil[3], 1, z + 185 );
		civil[0].m_aiKeepsRight = civil[0].m_aiIsBlinking = true;
		Place( civil[0], 0, z + 100 );
		Place( civil[1], 2, z + 200 );
		civil[1].SetSpeed( civil[1].m_aiTargetSpeed = 10 );
		Place( civil[2], 2, z + 185 );
		// This line sets civil[3]'s target speed to 25 and uses the same value as civil[2]'s
		// speed. civil[2] sits 15 behind the 10-speed civil[1] in lane 2 and has to brake below
		// 22.
		civil[2].SetSpeed( civil[3].m_aiTargetSpeed = 25 );
		civil[3].SetSpeed( 25 );
		Vehicle[] police = Cars( "Police_Car" );
		Assert.Same( player, police[0].m_aiCarToChase );
		// The police car 30 behind at speed 10 must speed up past 11. The one 20 ahead at speed 20
		// must slow below 19 within half a second.
		Place( police[0], player.GetLane(), z - 30 );
		Place( police[1], player.GetLane(), z + 20 );
		police[0].SetSpeed( 10 );
		police[1].SetSpeed( 20 );
		Wait( 0.5f );
		Assert.True( police[0].GetSpeed() > 11 );
		Assert.True( police[1].GetSpeed() < 19 );
		Assert.True( civil[2].GetSpeed() < 22 );
		bool blinked = false;
		// Runs at most 240 frames (4 s) until civil[0] leaves lane 0, and records whether its
		// blinker was lit on any of those frames.
		for( int i = 0; i < 240 && 0 == civil[0].GetLane(); i++ )
		{
			Host.Frame();
			blinked |= civil[0].transform.Find( "blinker(Clone)" ).renderer.enabled;
		}
		Assert.True( blinked );
		Wait( 1 );
		Assert.Equal( 1, civil[0].GetLane() );
		// A destroyed police car comes back on the next frame with 100 health and more than 60
		// units behind the player.
		police[1].ChangeHealthBy( -1000 );
		Host.Frame();
		Assert.Equal( 100, police[1].GetHealth() );
		Assert.True( police[1].transform.position.z < player.transform.position.z - 60 );
		// With no car to chase, the police car must keep moving forward without logging an
		// exception.
		police[0].m_aiCarToChase = null;
		z = police[0].transform.position.z;
		Host.Frame();
		Assert.False( Logged( "Exception" ) );
		Assert.True( police[0].transform.position.z > z );
	}

	[Fact]
	public void StoppingAtTheGasStationRefuelsAndRepairsForMoney()
	{
		Vehicle player = Drive( 2 );
		// z 595 in lane 4 at speed 0 is where the stop is made. The 30 health lost and the 50
		// dollars added give something to repair and money to pay with.
		player.transform.position = new Vector3( 0, 0.1f, 595 );
		player.SetLane( 4, true );
		player.SetSpeed( 0 );
		player.ChangeHealthBy( -30 );
		One<GameGui>().ChangeScoreBy( 50 );
		int score = One<GameGui>().GetScore();
		// A two-second vertical swipe is the stop that repairs the car above 70 health and lowers
		// the score.
		Program.Swipe( 500, 500, 500, 300, 2 );
		Assert.True( player.GetHealth() > 70 );
		Assert.True( One<GameGui>().GetScore() < score );
	}

	[Fact]
	public void TankShootsTheFirstCarInItsLaneThenReloads()
	{
		Vehicle player = Drive( 17 );
		Transform reload = player.transform.Find( "tank(Clone)" ).Find( "reloadPlane" );
		// The target is the nearest car in the player's lane within 1000 units ahead.
		Vehicle target = One<TrafficManager>().GetCollision( player.m_id, player.GetLane(), player.transform.position.z, player.transform.position.z + 1000 );
		int score = One<GameGui>().GetScore();
		Vector3 pos = target.transform.position;
		// An upward vertical swipe fires the tank.
		Program.Swipe( 500, 300, 500, 500 );
		// the frenzy sweeps the wreck ahead and resets it; its crate stays where the first car in the lane was hit
		Assert.InRange( ( Obj( "crate(Clone)" ).transform.position - pos ).magnitude, 0, 2 );
		Assert.Equal( score + 20, One<GameGui>().GetScore() );
		// The hit adds 20 dollars and sets the explo pref to 1. The reload plane stays hidden
		// until 10 seconds (600 frames) later.
		Assert.Equal( 1, PlayerPrefs.GetInt( "explo" ) );
		Assert.NotNull( Obj( "tankShot(Clone)" ) );
		Assert.False( reload.renderer.enabled );
		Wait( 10 );
		Assert.True( reload.renderer.enabled );
	}

	[Fact]
	public void MissionEndsWithATimeBonusAndSavesTheHighscore()
	{
		Vehicle player = Drive( 5 );
		Assert.Equal( "$ 0", Text( "score" ) );
		Wait( 2 );
		Assert.StartsWith( "1:5", Text( "time" ) );
		// Moving the player to z 1310 ends the mission on the next frame with a win.
		player.transform.position = new Vector3( player.transform.position.x, 0, 1310 );
		Host.Frame();
		Assert.Equal( "WIN!", Text( "endText" ) );
		// Level 5 saves its highscore under h4. The result above 200 includes the time bonus, and
		// it is also stored as score and sent to the leaderboard.
		int score = PlayerPrefs.GetInt( "h4" );
		Assert.True( score > 2 * 100 );
		Assert.True( Shown( "endNext" ) && Shown( "endReplay" ) && Shown( "endMenu" ) );
		Assert.Equal( score, PlayerPrefs.GetInt( "score" ) );
		Assert.True( Logged( "GameCenter: score earnedmoney " + score ) );
		Tap( "endNext" );
		Assert.Equal( 6, Application.loadedLevel );
	}

	[Fact]
	public void PauseStopsTimeAndSoundIsMutedAndSaved()
	{
		Drive( 2 );
		Tap( "pause" );
		// Pausing sets the time scale to 0.00001 rather than 0.
		Assert.Equal( 0.00001f, Time.timeScale );
		Assert.True( Shown( "pausePlay" ) && Shown( "pauseStop" ) && Shown( "bottomBar" ) );
		Tap( "pausePlay" );
		Assert.Equal( 1, Time.timeScale );
		Tap( "sound" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "muted" ) );
		Assert.Equal( 0, AudioListener.volume );
		Host.Focus( false );
		Assert.True( Shown( "pausePlay" ) );
		// Each lost-focus or pause message is sent after the game is resumed again.
		// RequireReceiver makes SendMessage report an error if GameGui has no handler, and both
		// messages must pause the game.
		foreach( (string message, bool value) lost in new[] { ( "OnApplicationFocus", false ), ( "OnApplicationPause", true ) } )
		{
			Tap( "pausePlay" );
			One<GameGui>().gameObject.SendMessage( lost.message, lost.value, SendMessageOptions.RequireReceiver );
			Assert.True( Shown( "pausePlay" ) );
		}
		// Escape during a mission returns to level 0 after one frame.
		Host.Key( "escape" );
		Host.Frame();
		Assert.Equal( 0, Application.loadedLevel );
	}

	[Fact]
	public void CameraFollowsThePlayerAndWidensWithSpeed()
	{
		Vehicle player = Drive( 2 );
		Transform cam = Camera.main.transform;
		// The camera trails the player by 15 units on z, checked to 0 decimals, and its field of
		// view is above 52 while driving.
		Assert.Equal( player.transform.position.z - 15, cam.position.z, 0 );
		Assert.Equal( 0, cam.position.x );
		Assert.True( Camera.main.fieldOfView > 52 );
		player.SetSpeed( 0 );
		// Capping the top speed near zero lets the field of view settle at 50 within a second.
		player.m_maxSpeed = 0.001f;
		Wait( 1 );
		Assert.Equal( 50, Camera.main.fieldOfView, 1 );
	}

	[Fact]
	public void HorsesVanishWithParticlesAndPayWhenThePlayerIsNear()
	{
		// Seed 2 is passed here instead of the default 1.
		Vehicle player = Drive( 2, "", 2 );
		HorseCollision herd = One<HorseCollision>();
		int score = One<GameGui>().GetScore();
		GameObject horse = herd.m_objects[3];
		player.SetLane( 3, true );
		// The player is put in lane 3, 2.5 units behind the fourth horse. One frame hides that
		// horse, plays the herd's sound, spawns particles and pays 5.
		player.transform.position = horse.transform.position - Vector3.forward * 2.5f;
		Host.Frame();
		Assert.False( horse.renderer.enabled );
		Assert.True( herd.audio.isPlaying );
		Assert.NotNull( Obj( "horseParticles(Clone)" ) );
		Assert.Equal( score + 5, One<GameGui>().GetScore() );
	}

	[Fact]
	public void SceneryAndAnimationsMove()
	{
		Launch( 0 );
		Wait( 1 );
		Assert.Equal( 0.2f, One<ColorAnim>().guiText.material.color.r, 1 );
		Assert.NotEqual( Quaternion.identity.w, Obj( "menuCar" ).transform.rotation.w );
		Assert.True( Obj( "menuCar" ).renderer.material.m_floats.ContainsKey( "_GlowStrength" ) );
		Assert.NotEqual( 0.9f, Obj( "swipeArrow" ).transform.position.x );
		LeaveShop( 9 );
		// Over 70 frames, "tap to begin" is seen both shown and hidden, so it blinks.
		Assert.Equal( 2, Enumerable.Range( 0, 70 ).Select( i => { Host.Frame(); return Shown( "tapToBegin" ); } ).Distinct().Count() );
		TapToBegin();
		Vector3 marker = Obj( "targetMarker" ).transform.position;
		Wait( 0.5f );
		Assert.True( Obj( "targetMarker" ).transform.position.y > marker.y );
		Wait( 3 );
		// The target marker rises within half a second and is gone 3 seconds later.
		Assert.Null( Obj( "targetMarker" ) );
		Assert.True( Obj( "sideObjects" ).transform.m_children.Count > 30 );
		Assert.Contains( Obj( "sideObjects" ).transform.m_children, c => c.name == "billboard(Clone)" && 1 != c.rotation.w );
		Assert.Equal( 10, Obj( "exitSign" ).transform.position.x );
		Assert.Equal( "Exit here and stop »", Obj( "exitSign" ).GetComponent<TextMesh>().text );
		Assert.Contains( Obj( "clouds" ).transform.m_children, c => !c.gameObject.m_active );
		Renderer blue = One<LightIndicators>().m_blueLight;
		Assert.NotEqual( blue.enabled, One<LightIndicators>().m_redLight.enabled );
		float birds = Obj( "birds" ).transform.rotation.w;
		// Within 40 frames the blue light takes both states, while the red light is always checked
		// as opposite to it.
		Assert.Equal( 2, Enumerable.Range( 0, 40 ).Select( i => { Host.Frame(); return blue.enabled; } ).Distinct().Count() );
		Assert.NotEqual( birds, Obj( "birds" ).transform.rotation.w );
		Wait( 4 );
		Assert.True( Obj( "ground" ).transform.position.z > 100 );
	}

	[Fact]
	public void EffectsEndThemselves()
	{
		Vehicle player = Drive( 2 );
		Vehicle civil = Obj( "AICars" ).transform.m_children[0].GetComponent<Vehicle>();
		civil.ChangeHealthBy( -1000 );
		GameObject explosion = Obj( "explosion(Clone)" );
		Host.Frame();
		// The explosion emits 40 particles on its first frame.
		Assert.Equal( 40, explosion.particleEmitter.m_emitted );
		One<GameGui>().ChangeScoreBy( 5, Vector3.up );
		Assert.Equal( "+5 $", Obj( "moneyText(Clone)" ).GetComponent<TextMesh>().text );
		Object.Instantiate( civil.m_crashEffectPrefab );
		Object.Instantiate( civil.m_laughAudioPrefab );
		GameObject shot = (GameObject)Object.Instantiate( player.m_tankShootPrefab );
		// After 0.6 s (36 frames), the explosion has stopped emitting. After 2.5 s more, every
		// spawned effect has destroyed itself.
		Wait( 0.6f );
		Assert.Equal( 20, shot.particleEmitter.m_emitted );
		Assert.InRange( explosion.GetComponent<Light>().color.r, 0.6f, 0.8f );
		Assert.False( explosion.particleEmitter.emit );
		Assert.True( Obj( "laugh(Clone)" ).GetComponent<AudioSource>().isPlaying );
		Wait( 2.5f );
		Assert.Null( Obj( "explosion(Clone)" ) );
		Assert.Null( Obj( "crashEffect(Clone)" ) );
		Assert.Null( Obj( "moneyText(Clone)" ) );
		Assert.Null( Obj( "laugh(Clone)" ) );
		Assert.Null( Obj( "tankShot(Clone)" ) );
	}

	[Fact]
	public void MusicPlaysOnATapAndAStreamOnceItArrives()
	{
		string file = Path.GetTempFileName();
		// 176400 zero bytes are served through AUDIO_URL. The variable is cleared right after
		// Launch, so no later test reads it.
		File.WriteAllBytes( file, new byte[176400] );
		Environment.SetEnvironmentVariable( "AUDIO_URL", "file://" + file );
		Launch();
		Environment.SetEnvironmentVariable( "AUDIO_URL", null );
		AudioSource music = One<MusicBox>().m_dynAudio;
		Assert.False( music.isPlaying );
		// Music starts only after a tap, at a pitch between 0.9 and 1.1.
		Program.Hold( 700, 700, Host.c_frameTime );
		Assert.True( music.isPlaying );
		Assert.InRange( music.pitch, 0.9f, 1.1f );
		AudioSource stream = Obj( "audioStream" ).GetComponent<AudioSource>();
		// The stream arrives in real time, so each frame also sleeps 10 ms. The loop gives up
		// after 300 rounds, about 3 s.
		for( int i = 0; i < 300 && !stream.isPlaying; i++ )
		{
			System.Threading.Thread.Sleep( 10 );
			Host.Frame();
		}
		Assert.True( stream.isPlaying );
		// With the muted pref saved, no music box exists in the menu.
		Launch( 0, "int muted 1\n" );
		Assert.Null( One<MusicBox>() );
	}

	[Fact]
	public void HudScalesWithTheScreenAndSmallScreensGetSmallArt()
	{
		Launch();
		// At 2048x1536 the logo inset is 512 wide and the HUD button 96.
		Host.SetScreen( 2048, 1536 );
		Host.Frame();
		Assert.Equal( 512, Obj( "logo" ).guiTexture.pixelInset.width );
		Assert.Equal( 96, Obj( "gt_button1" ).guiTexture.pixelInset.width );
		Host.SetScreen( 480, 320 );
		// After a reload at 480x320, the caption uses the small font and the arrow is 32 wide. The
		// iOS leaderboard button only exists once the platform is iPhone and the level is
		// reloaded.
		Load( 0 );
		Assert.Equal( "smallFont", Obj( "caption" ).guiText.font.name );
		Assert.Equal( 32, Obj( "swipeArrow" ).guiTexture.pixelInset.width );
		Assert.Null( Obj( "btn_gamecenter_ios" ) );
		Host.SetPlatform( RuntimePlatform.IPhonePlayer );
		Load( 0 );
		Assert.NotNull( Obj( "btn_gamecenter_ios" ) );
	}

	[Fact]
	public void TouchedHudButtonReachesTheExample()
	{
		Launch();
		// A one-second hold on the HUD button still logs its press once.
		Tap( "gt_button1", 1 );
		Assert.Single( Host.Log, line => line.Contains( "Hooray! The example button was pressed" ) );
	}

	[Fact]
	public void CameraImageGoesThroughEachEffectsMaterial()
	{
		Launch();
		// Graphics.s_blits records blits in order. The first has no material, so its source name
		// stands in the list, and Sepia's output feeds Twirl's input.
		Assert.Equal( new[] { "background", "Sepia", "Twirl", "Vortex" }, Graphics.s_blits.Select( b => b.mat?.name ?? b.source.name ) );
		Assert.Equal( 50, Graphics.s_blits[2].mat.m_floats["_Angle"] );
		Assert.Same( Graphics.s_blits[1].dest, Graphics.s_blits[2].source );
	}

	[Fact]
	public void DeveloperAids()
	{
		Launch();
		// The l key logs a screenshot path with a 4096x3072 size and today's date. The camera
		// position line and the fps text come from the debug helpers.
		Host.Key( "l" );
		Host.Frame();
		Assert.True( Logged( "/../screenshots/screen_4096x3072_" + DateTime.Now.ToString( "yyyy-MM-dd" ) ) );
		Assert.StartsWith( "fps: ", Text( "debugInfo" ) );
		Assert.True( Logged( "(0.0, 0.0, -5.0)" ) );
		Assert.Equal( Camera.main.transform.position + Vector3.up, Obj( "parentSync" ).transform.position );
		// A large FPSDROP amount must make one frame take over 20 ms of wall time.
		One<FPSDROP>().amount = 20000000;
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		Host.Frame();
		Assert.True( watch.ElapsedMilliseconds > 20 );
		Load( 2 );
		// Level 2 offers "Start Again", which returns to level 0 on the next frame.
		Assert.True( Host.Press( "Start Again" ) );
		Host.Frame();
		Assert.Equal( 0, Application.loadedLevel );
	}
}
