/*
 * The rules and branches the game rests on, grouped by the script that holds them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : Play
{
	/// <summary>
	/// Each tuple gives a lane, a track z, the status code GetDriveStatus must return there and the
	/// lane offset it must write. The offset is only non-zero, 3.75, in lane 4, both at z 1190 and
	/// at z 610.
	/// </summary>
	[Fact]
	public void TrackManager_DriveStatusTellsOutsideInsideNearCentreAndLaneFour()
	{
		Vehicle player = Drive( 2 );
		TrackManager track = One<TrackManager>();
		float offset = 0;
		foreach( (float z, int lane, int status, float laneOffset) c in new[] { ( 1000f, 4, 0, 0f ), ( 1120f, 2, 1, 0f ), ( 1190f, 2, 0, 0f ), ( 1190f, 4, 3, 3.75f ), ( 610f, 4, 2, 3.75f ) } )
		{
			Place( player, c.lane, c.z );
			Assert.Equal( c.status, track.GetDriveStatus( player, ref offset ) );
			Assert.Equal( c.laneOffset, offset, 3 );
		}
		Assert.NotNull( Obj( "gasStation(Clone)" ) );
		// The exit piece is expected to be spawned at z 1100.
		Assert.Equal( 1100, Obj( "exit(Clone)" ).transform.position.z );
	}

	[Fact]
	public void TrackManager_LastDriveIsWonByStoppingInTheLastDriveAndLostPastTheEnd()
	{
		Vehicle player = Drive( 2 );
		// Stopping in lane 4 at z 1200, beyond the exit at 1100, wins. The second run starts fresh
		// and passes z 1301 in lane 3, which fails with the missed-exit text.
		Place( player, 4, 1200 );
		player.SetSpeed( 0 );
		Host.Frames( 2 );
		Assert.Equal( "WIN!", Text( "endText" ) );
		player = Drive( 2 );
		Place( player, 3, 1301 );
		Host.Frame();
		Assert.Equal( "You missed the exit.", Text( "endTextFail" ) );
	}

	[Fact]
	public void TrackManager_RaceIsWonOnlyAheadOfTheTarget()
	{
		// In Drive( 6 ) passing z 1301 loses the race if the target car is further on, here at z
		// 1400.
		Vehicle player = Drive( 6 );
		Place( player, 3, 1301 );
		Place( One<TrafficManager>().GetTargetCar(), 0, 1400 );
		Host.Frame();
		Assert.Equal( "You lost the race.", Text( "endTextFail" ) );
	}

	/// <summary>
	/// The obstacle lies in lane 0 at z 2000 on layer 12. A query finds it only when the lane
	/// matches and the z window, here 1995 to 2005, covers it. Lanes 1 and 4 and the window 1950 to
	/// 1960 all miss it.
	/// </summary>
	[Fact]
	public void TrackManager_ObstacleBlocksByLayerAndChecksHorsesInsideItsWindow()
	{
		Drive( 2, "", 2 );
		TrackManager track = One<TrackManager>();
		Vehicle obstacle = Cars( "obstacle" )[0];
		obstacle.transform.position = new Vector3( 0, 0, 2000 );
		Assert.Equal( 12, obstacle.gameObject.layer );
		Assert.Same( obstacle, track.GetObstacleCollision( 0, 1995, 2005, false ) );
		Assert.Null( track.GetObstacleCollision( 1, 1995, 2005, false ) );
		Assert.Null( track.GetObstacleCollision( 4, 1995, 2005, false ) );
		Assert.Null( track.GetObstacleCollision( 0, 1950, 1960, false ) );
		GameObject[] horses = One<HorseCollision>().m_objects;
		// Horse 0 is moved to local z −60 in lane 0. A 1938 to 1940 query with the flag set leaves
		// it visible.
		horses[0].transform.localPosition = new Vector3( Util.GetLaneX( 0 ), 0, -60 );
		track.GetObstacleCollision( 0, 1938, 1940, true );
		track.GetObstacleCollision( 3, 1954, 1956, false );
		// A lane 3 query with the flag clear leaves horse 3 visible. The same query with the flag
		// set hides it.
		Assert.True( horses[0].renderer.enabled && horses[3].renderer.enabled );
		track.GetObstacleCollision( 3, 1954, 1956, true );
		Assert.False( horses[3].renderer.enabled );
		// After the move off layer 12 and SetLane( 2 ), the obstacle is found through its new lane
		// 2 and no longer through lane 0.
		obstacle.gameObject.layer = 0;
		obstacle.SetLane( 2, true );
		Assert.Null( track.GetObstacleCollision( 0, 1995, 2005, false ) );
		Assert.Same( obstacle, track.GetObstacleCollision( 2, 1995, 2005, false ) );
	}

	[Fact]
	public void TrafficManager_SpawnsEachRoleInItsPlace()
	{
		// After LeaveShop( 18 ), the player starts in the right lane at z 10 and the target in the
		// left lane at z 22.5. Two police cars start behind, at z −80 and −90, and both chase the
		// target.
		LeaveShop( 18 );
		Vehicle[] police = Cars( "Police_Car" );
		Vehicle target = One<TrafficManager>().GetTargetCar();
		Assert.Equal( new Vector3( 4.5f, 0.1f, 10 ), One<TrafficManager>().GetPlayerCar().transform.position );
		Assert.Equal( "Target_Car", target.name );
		Assert.Equal( new Vector3( -4.5f, 0.1f, 22.5f ), target.transform.position );
		Assert.Equal( 2, police.Length );
		Assert.Equal( new[] { -80f, -90f }, police.Select( p => p.transform.position.z ).OrderByDescending( z => z ) );
		Assert.All( police, p => Assert.Same( target, p.m_aiCarToChase ) );
		// Twenty civil cars hang under AICars, and the first one stands at z 35.
		Assert.Equal( 20, Obj( "AICars" ).transform.m_children.Count );
		Assert.Equal( 35, Obj( "AICars" ).transform.m_children[0].position.z );
	}

	[Fact]
	public void TrafficManager_RecyclesCarsAheadAndParksWrecks()
	{
		Vehicle player = Drive( 2 );
		Vehicle[] civil = Obj( "AICars" ).GetComponentsInChildren<Vehicle>();
		// A civil car 310 ahead of the player is moved on the next frame to about 30 behind.
		civil[0].transform.position = new Vector3( 0, 0, player.transform.position.z + 310 );
		Host.Frame();
		Assert.InRange( civil[0].transform.position.z - player.transform.position.z, -32, -28 );
		// With m_noAIcorpses set, a wrecked car is parked about 305 ahead with full health of 100
		// instead of staying a wreck.
		One<TrafficManager>().m_noAIcorpses = true;
		civil[1].ChangeHealthBy( -1000 );
		Host.Frame();
		Assert.InRange( civil[1].transform.position.z - player.transform.position.z, 304, 307 );
		Assert.Equal( 100, civil[1].GetHealth() );
	}

	[Fact]
	public void TrafficManager_CollisionFindsTheNearestCarAndIgnoresWhatIsOutOfSight()
	{
		Vehicle player = Drive( 2 );
		Vehicle[] civil = Obj( "AICars" ).GetComponentsInChildren<Vehicle>();
		float z = player.transform.position.z;
		Place( civil[0], 1, z + 60 );
		Place( civil[1], 1, z + 50 );
		TrafficManager traffic = One<TrafficManager>();
		// GetCollision returns the nearest car in the lane and window, so civil[1] at +50 beats
		// civil[0] at +60. Passing civil[1].m_id as the first argument skips that car and yields
		// civil[0]. The −5 id matches neither car.
		Assert.Same( civil[1], traffic.GetCollision( -5, 1, z + 45, z + 70 ) );
		Assert.Same( civil[0], traffic.GetCollision( civil[1].m_id, 1, z + 45, z + 70 ) );
		Place( civil[0], 1, z - 30 );
		// A car 30 behind is not reported for a window ending at z−21 but is reported for one
		// ending at z−19.
		Assert.Null( traffic.GetCollision( -5, 1, z - 35, z - 21 ) );
		Assert.Same( civil[0], traffic.GetCollision( -5, 1, z - 35, z - 19 ) );
	}

	[Fact]
	public void Vehicle_RammingScoresHardHitsAndKills()
	{
		Vehicle player = Drive( 2 );
		Vehicle civil = Obj( "AICars" ).GetComponentsInChildren<Vehicle>()[0];
		float z = player.transform.position.z;
		// The first hit comes 3 ahead at a speed gap of 25, 30 against 5. It adds 10 to the score
		// and leaves both cars between 70 and 80 health.
		Place( civil, player.GetLane(), z + 3 );
		civil.SetSpeed( 5 );
		player.SetSpeed( 30 );
		int score = One<GameGui>().GetScore();
		Host.Frame();
		Assert.Equal( score + 10, One<GameGui>().GetScore() );
		Assert.InRange( civil.GetHealth(), 70, 80 );
		Assert.InRange( player.GetHealth(), 70, 80 );
		Wait( 0.6f );
		Place( civil, player.GetLane(), player.transform.position.z + 3 );
		civil.SetSpeed( 0 );
		player.SetSpeed( 40 );
		// Before the second hit the civil car is already down 60. The hit at 40 into a stopped car
		// wrecks it. The total gain reaches 60, the saved "explo" count becomes 1 and a laugh
		// effect spawns.
		civil.ChangeHealthBy( -60 );
		Host.Frame();
		Assert.Equal( 0, civil.GetHealth() );
		Assert.Equal( score + 60, One<GameGui>().GetScore() );
		Assert.Equal( 1, PlayerPrefs.GetInt( "explo" ) );
		Assert.NotNull( Obj( "laugh(Clone)" ) );
	}

	[Fact]
	public void Vehicle_WreckedPlayerFailsAndRepairRestoresItsLook()
	{
		Vehicle player = Drive( 2 );
		// The first drop to zero health returns true, swaps in the "broken" material and halves
		// Time.timeScale. A further hit returns false. The fail text is up by 2.2 seconds, and
		// healing by 50 brings back the car's own material.
		Renderer model = player.transform.Find( "cabrio(Clone)" ).renderer;
		Material own = model.material;
		Assert.True( player.ChangeHealthBy( -1000 ) );
		Assert.Equal( "broken", model.material.name );
		Assert.Equal( 0.5f, Time.timeScale );
		Assert.False( player.ChangeHealthBy( -5 ) );
		Wait( 2.2f );
		Assert.Equal( "You blew up.", Text( "endTextFail" ) );
		player.ChangeHealthBy( 50 );
		Assert.Same( own, model.material );
		Assert.Equal( 50, player.GetHealth() );
	}

	[Fact]
	public void Vehicle_RunningOutOfGasRollsOutAndFails()
	{
		Vehicle player = Drive( 5 );
		// m_fuel is not public, so reflection is used to set it to 0.01. This lets the tank run
		// dry within a second at speed 1.
		typeof( Vehicle ).GetField( "m_fuel", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( player, 0.01f );
		player.SetSpeed( 1 );
		Wait( 1 );
		Assert.True( player.GetSpeed() < 0.1f );
		Assert.Equal( "You ran out of gas.", Text( "endTextFail" ) );
	}

	[Fact]
	public void Vehicle_LaneFourOnlyInsideASpecialPiece()
	{
		Vehicle player = Drive( 2 );
		// Swiping right in lane 3 at z 540 moves the car into lane 4 and onto that lane's x.
		Place( player, 3, 540 );
		Program.Swipe( 400, 400, 600, 400 );
		Wait( 0.5f );
		Assert.Equal( 4, player.GetLane() );
		Assert.Equal( Util.GetLaneX( 4 ), player.transform.position.x, 1 );
		// At z 1000 lane 4 is not allowed. One frame there slows the car below 1 and costs health.
		Place( player, 4, 1000 );
		float health = player.GetHealth();
		Host.Frame();
		Assert.True( player.GetSpeed() < 1 );
		Assert.True( player.GetHealth() < health );
	}

	[Fact]
	public void MissionControl_TimeOutWinsOnlyTheSpeedMission()
	{
		// When the limit of 1 second runs out, Drive( 13 ) at speed 40 wins, but Drive( 5 ) fails
		// on time. Drive( 13 ) at speed 5 fails at once as too slow.
		Drive( 13 ).SetSpeed( 40 );
		One<MissionControl>().m_timeLimitSec = 1;
		Wait( 2.1f );
		Assert.Equal( "WIN!", Text( "endText" ) );
		Drive( 5 );
		One<MissionControl>().m_timeLimitSec = 1;
		Wait( 2.1f );
		Assert.Equal( "You ran out of time.", Text( "endTextFail" ) );
		Drive( 13 ).SetSpeed( 5 );
		Host.Frame();
		Assert.Equal( "You got too slow.", Text( "endTextFail" ) );
	}

	[Fact]
	public void GameGui_FrenzyIsWonOnceTheCarsDestroyedInThisMissionReachTheGoal()
	{
		// The saved "explo" count of 7 does not count toward the goal. The counter reads 1/2, then
		// 2/2, and the second wreck wins.
		Vehicle player = Drive( 4, "int explo 7\n" );
		One<GameGui>().m_carsToKill = 2;
		Vehicle[] civil = Obj( "AICars" ).GetComponentsInChildren<Vehicle>();
		for( int i = 0; i < 2; i++ )
		{
			Assert.False( One<MissionControl>().IsMissionOver() );
			Place( civil[i], player.GetLane(), player.transform.position.z + 3 );
			civil[i].SetSpeed( 0 );
			player.SetSpeed( 40 );
			Wait( 0.6f );
			Assert.Equal( i + 1 + "/2", Text( "exploCount" ) );
		}
		Assert.Equal( "WIN!", Text( "endText" ) );
	}

	[Fact]
	public void MissionControl_HighscoreIsSavedOnlyForABetterWinAndTheTotalIsReported()
	{
		// The saved h4 of 100000 is not replaced by this smaller win, so no highscore line shows.
		// The saved "score" becomes 100007, the sum of h4 and h0, and that total is reported to
		// GameCenter.
		Vehicle player = Drive( 5, "int h4 100000\nint h0 7\n" );
		One<MissionControl>().EndMission( true );
		Assert.Equal( 100000, PlayerPrefs.GetInt( "h4" ) );
		Assert.False( Shown( "endTextHigh" ) );
		Assert.Equal( 100007, PlayerPrefs.GetInt( "score" ) );
		Assert.True( Logged( "GameCenter: score earnedmoney 100007" ) );
		Drive( 5, "int score 1000000\n" );
		// A failed mission reports no score, leaves h4 at 0 and hides the next button.
		One<MissionControl>().EndMission( false, "MISSION_FAIL_TIME" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "h4" ) );
		Assert.False( Logged( "GameCenter: score" ) );
		Assert.False( Shown( "endNext" ) );
		// Winning Drive( 7 ) over a saved h6 of 5 shows the highscore line and stores a value
		// above 200.
		Drive( 7, "int h6 5\n" );
		One<MissionControl>().EndMission( true );
		Assert.True( Shown( "endTextHigh" ) );
		Assert.StartsWith( "NEW HIGHSCORE: ", Text( "endTextHigh" ) );
		Assert.True( PlayerPrefs.GetInt( "h6" ) > 200 );
	}

	[Fact]
	public void GameGui_NextAsksForTheMissionPackWhereItIsNotOwned()
	{
		Drive( 10 );
		// Without missionPack1 the next button shows the buyMissions texture. Tapping it starts a
		// purchase that is refused here, and the level stays at 10.
		One<InAppPurchases>().RemoveProduct( InAppPurchases.eProduct.missionPack1 );
		One<MissionControl>().EndMission( true );
		Host.Frame();
		Assert.Equal( "buyMissions", Obj( "endNext" ).guiTexture.texture.name );
		Tap( "endNext" );
		Assert.True( Logged( "purchase of pepe2011m1 refused" ) );
		Assert.Equal( 10, Application.loadedLevel );
	}

	[Fact]
	public void InAppPurchases_UnlockOnThePurchaseEventAndRestoreOnceEachTime()
	{
		Launch();
		InAppPurchases store = One<InAppPurchases>();
		// A product id placed in m_purchasedProduct is unlocked on the next frame, saved as a
		// PlayerPrefs flag and then cleared to empty.
		GoogleIABEventListener.m_purchasedProduct = "pepe2011c2";
		Host.Frame();
		Assert.True( store.HasProduct( InAppPurchases.eProduct.car2 ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "pepe2011c2" ) );
		Assert.Equal( string.Empty, GoogleIABEventListener.m_purchasedProduct );
		// Entries added to m_purchases unlock as well. Car 1's entry is ignored until
		// RestoreProducts is called, and then the next entry is taken.
		GoogleIABEventListener.m_purchases.Add( new GoogleIABPurchase { productId = "pepe2011c3" } );
		Host.Frame();
		Assert.True( store.HasProduct( InAppPurchases.eProduct.car3 ) );
		GoogleIABEventListener.m_purchases.Add( new GoogleIABPurchase { productId = "pepe2011c1" } );
		Host.Frame();
		Assert.False( store.HasProduct( InAppPurchases.eProduct.car1 ) );
		store.RestoreProducts();
		GoogleIABEventListener.m_purchases.Add( new GoogleIABPurchase { productId = "pepe2011c1" } );
		Host.Frame();
		Assert.True( store.HasProduct( InAppPurchases.eProduct.car1 ) );
	}

	[Fact]
	public void CarSelectGUI_LockedCarIsSelectedOnlyOnceItIsBought()
	{
		Launch( 2 );
		Wait( 1.1f );
		// Tapping a locked car keeps car 0 active. Only the purchase event selects car 3, swaps
		// the car icons and whitens the name text.
		Tap( "car3_locked" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "activeCar" ) );
		Assert.True( Shown( "car0" ) );
		GoogleIABEventListener.m_purchasedProduct = "pepe2011c3";
		Host.Frames( 2 );
		Assert.Equal( 3, PlayerPrefs.GetInt( "activeCar" ) );
		Assert.True( Shown( "car3" ) && Shown( "car0_unselected" ) );
		Assert.False( Shown( "car3_locked" ) );
		Assert.Equal( Color.white, Obj( "alienName" ).guiText.material.color );
	}

	[Fact]
	public void GameGui_BarsColourByLevelAndSoundUnmutesFromSavedMute()
	{
		// A saved "muted" of 1 starts with volume 0 and the soundOff icon. Tapping the sound
		// button sets volume to 1 and clears the flag.
		Drive( 2, "int muted 1\n" );
		GameGui gui = One<GameGui>();
		Assert.Equal( 0, AudioListener.volume );
		Assert.Equal( "soundOff", gui.m_sound.texture.name );
		// The colours pinned here are red 0.5 and green 1 for health at 0.75, and red 1 and green
		// 0.5 for fuel at 0.25.
		gui.SetHealth( 0.75f );
		gui.SetFuel( 0.25f );
		Assert.Equal( ( 0.5f, 1f ), ( gui.m_heatlh.color.r, gui.m_heatlh.color.g ) );
		Assert.Equal( ( 1f, 0.5f ), ( gui.m_fuel.color.r, gui.m_fuel.color.g ) );
		Tap( "sound" );
		Assert.Equal( 1, AudioListener.volume );
		Assert.Equal( 0, PlayerPrefs.GetInt( "muted" ) );
		Assert.Equal( "sound", gui.m_sound.texture.name );
	}

	[Fact]
	public void LNG_AnyOtherLanguageIsEnglish()
	{
		// With "fr" the game text comes out in English.
		LNG.Init( "fr" );
		Assert.Equal( "Tap to Begin", LNG.Get( "GAME_TAPTOBEGIN" ) );
	}

	[Fact]
	public void WipeInput_DirectionFollowsTheThresholds()
	{
		Drive( 2 );
		WipeInput wipe = One<WipeInput>();
		List<string> seen = new List<string>();
		// Each drag starts at (500, 400). 20 right gives nothing, and 30 right with 30 up gives
		// right plus shoot. 20 right with 40 up gives only shoot, 30 left with 10 down gives left,
		// and 40 down gives brake. Every flag clears again on release.
		foreach( (float x, float y) to in new[] { ( 520f, 400f ), ( 530f, 430f ), ( 520f, 440f ), ( 470f, 390f ), ( 500f, 360f ) } )
		{
			Host.Mouse( 500, 400, true, true, false );
			Host.Frame();
			Host.Mouse( to.x, to.y, false, true, false );
			Host.Frame();
			seen.Add( ( wipe.GetLeft() ? "L" : "" ) + ( wipe.GetRight() ? "R" : "" ) + ( wipe.GetShoot() ? "U" : "" ) + ( wipe.GetBrake() ? "D" : "" ) );
			Host.Mouse( to.x, to.y, false, false, true );
			Host.Frame();
			Assert.False( wipe.GetLeft() || wipe.GetRight() || wipe.GetShoot() || wipe.GetBrake() );
		}
		Assert.Equal( new[] { "", "RU", "U", "L", "D" }, seen );
	}

	[Fact]
	public void Resizers_StepWithTheScreenWidth()
	{
		Launch();
		// The table pins the size steps. For example, a width of 1300 gives a 256 logo, and a
		// button of 36 at 640 drops to 24 at 600.
		foreach( (int width, float logo, float button) c in new[] { ( 1300, 256f, 72f ), ( 1536, 384f, 72f ), ( 1900, 512f, 96f ), ( 800, 192f, 36f ), ( 640, 128f, 36f ), ( 600, 128f, 24f ), ( 1024, 256f, 48f ) } )
		{
			Host.SetScreen( c.width, 768 );
			Host.Frame();
			Assert.Equal( c.logo, Obj( "logo" ).guiTexture.pixelInset.width );
			Assert.Equal( c.button, Obj( "gt_button1" ).guiTexture.pixelInset.width );
		}
	}
}
