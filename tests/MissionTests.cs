/*
 * Runs whole races in challenge and multiplayer mode through Play, using fixed random seeds so
 * that traffic and outcomes repeat. DriveUntil advances in half-second steps with the throttle
 * held, watches the video whenever the resume offer shows, and steers toward a lane when one is
 * given. The asserts read the UI fields, the static race counters, and the saved unlock count and
 * cash. Each Play starts a new preference file with no cash, so banked cash equals the coins of
 * the one race unless a test adds cash first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static UIcontrol Ui => UIcontrol.Obj;

	/// <summary>
	/// Each row pairs a zero-based mission index with a seed and its goal text. The unlocked count
	/// is set to mission + 1, so the mission is the newest one. Completing it raises the count to
	/// mission + 2 and pays at least 100 + 50 × mission coins, for example 300 for mission 4.
	/// </summary>
	[Theory]
	[InlineData(0, 1, "COLLECT 5 COINS")]
	[InlineData(1, 2, "TRAVEL 120 DISTANCE")]
	[InlineData(2, 3, "OVERTAKE 1 HEAVY VEHICLES")]
	[InlineData(3, 1, "REACH CHECK POINT ")]
	[InlineData(4, 1, "PERFORM 1 STUNTS ")]
	public void Each_mission_shows_its_goal_and_timer_and_completing_it_pays_and_unlocks_the_next(int mission, int seed, string goal)
	{
		using var p = new Play(seed);
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, mission + 1);
		p.Do(Play.Challenge(mission) + "\nwait 1.1");
		Assert.Contains($"MissionText: \"{goal}\"", p.Screen);
		// About 7.1 seconds into the race the timer reads 0:(19 + 5 × mission), so 0:19 for
		// mission 0 and 0:39 for mission 4.
		p.Do("wait 6");
		Assert.Contains($"Missiontimershowtext: \"0:{19 + 5 * mission}\"", p.Screen);
		// Holding lane x 0, completion hides the timer and turns on the shield. Three seconds
		// later the results show YOU WON!.
		Assert.True(p.DriveUntil(() => Ui.MissionText.text == "MISSION COMPLETED!", 30, () => 0));
		Assert.False(Ui.Missiontimerobj.activeSelf);
		Assert.True(Gamecontrol.Obj.Shieldobj.activeSelf);
		p.Do("wait 3");
		Assert.True(Ui.Levelcompleteset.activeSelf);
		Assert.Equal("YOU WON!", Ui.Multiplayertext.text);
		Assert.Equal(mission + 2, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked));
		Assert.Equal(Gamecontrol.Collectedcoins, Upgradepage.CheckCash());
		Assert.True(Gamecontrol.Collectedcoins >= 100 + 50 * mission);
	}

	[Fact]
	public void Replaying_an_earlier_challenge_completes_it_without_reward_or_unlock()
	{
		// With four unlocked and challenge 1 replayed, finishing leaves the count at 4. The coins
		// stay below 100, under the 150 that completing mission 1 as the newest pays at least.
		using var p = new Play(2);
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, 4);
		p.Do(Play.Challenge(1));
		Assert.True(p.DriveUntil(() => Ui.MissionText.text == "MISSION COMPLETED!", 40));
		Assert.Equal(4, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked));
		Assert.True(Gamecontrol.Collectedcoins < 100);
	}

	[Fact]
	public void The_mission_timer_running_out_stops_the_race_with_the_resume_offer()
	{
		// Steering toward x −5 for up to 60 seconds, the run ends with the timer stopped at 0:01,
		// the race halted and the resume offer up. Watching the video restarts the timer, which
		// reads 0:59 6.5 seconds later.
		using var p = new Play(4);
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, 3);
		p.Do(Play.Challenge(2));
		Assert.True(p.DriveUntil(() => Ui.Timerstopped, 60, () => -5));
		Assert.True(Gamecontrol.Gamestopnow);
		Assert.True(Ui.Resumpageset.activeSelf);
		Assert.Equal("0:01", Ui.Missiontimershowtext.text);
		p.Do("UIcontrol watchvideobuttonclicked\nwait 6.5");
		Assert.False(Ui.Timerstopped);
		Assert.Equal("0:59", Ui.Missiontimershowtext.text);
	}

	/// <summary>
	/// The seed decides the outcome. The winner is whoever has travelled further, and only the
	/// winner's coins reach Multiplayerrewardvalue.
	/// </summary>
	[Theory]
	[InlineData(13, "YOU WON!")]
	[InlineData(12, "YOU LOSE!")]
	// The rider crosses first and the player right after: the race still ends and banks once.
	[InlineData(70, "YOU LOSE!")]
	public void Multiplayer_race_the_rider_drives_and_the_checkpoint_decides(int seed, string result)
	{
		using var p = new Play(seed);
		p.Do(Play.Multiplayer + "\nwait 1");
		Assert.True(Ui.Multiplayerset.activeSelf);
		Assert.Equal("REACH CHECK POINT!", Ui.MissionText.text);
		// The checkpoint sits along z at four times the target distance.
		Assert.Equal(Ui.Multiplayertargetdistance * 4, Ui.Checkpointobj.transform.position.z);
		var rider = AIcontrol.Obj;
		p.Do("wait 10");
		Assert.True(AIcontrol.Travelleddistance > 10);
		Assert.True(Ui.AIplayericon.transform.localPosition.x > 0 && Ui.Playericon.transform.localPosition.x > 0);
		bool crashed = false, steered = false, boosted = false;
		string screen = "";
		// Each half-second step, at most 400 of them (200 seconds), refills the booster with
		// LeftControl, accelerates and boosts. It also records whether the player crashed, whether
		// the rider left x 3, and whether the rider boosted.
		for (int i = 0; i < 400 && !Ui.Levelcompleteset.activeSelf; i++)
		{
			screen += p.Do("key LeftControl\nUIcontrol Accelnow\nUIcontrol BoosterClicked\nwait 0.5");
			crashed |= Gamecontrol.Gamestopnow;
			steered |= rider.transform.position.x != 3;
			boosted |= rider.Boosterclicked;
		}
		Assert.True(crashed);
		Assert.True(steered);
		Assert.True(boosted);
		Assert.True(Ui.Levelcompleteset.activeSelf);
		Assert.Equal(result, Ui.Multiplayertext.text);
		bool won = Gamecontrol.Travelleddistance > AIcontrol.Travelleddistance;
		Assert.Equal(result == "YOU WON!", won);
		Assert.Equal(won, Gamecontrol.Collectedcoins >= Ui.Multiplayerrewardvalue);
		Assert.Equal(Gamecontrol.Collectedcoins, Upgradepage.CheckCash());
		int cash = Upgradepage.CheckCash();
		// After eight more seconds past the results, the RunActions LC line has appeared exactly
		// once across all gathered output and the cash has not changed, so the race banks only
		// once.
		screen += p.Do("wait 8");
		Assert.Single(screen.Split("RunActions LC").Skip(1));
		Assert.Equal(cash, Upgradepage.CheckCash());
	}

	[Fact]
	public void A_challenge_left_by_home_stops_its_timer_and_banks_its_coins_once()
	{
		// After pause and home, 40 more seconds leave the timer text unchanged and print neither
		// RunActions PreLF nor RunActions LC. The coins held at the moment of home are banked
		// once.
		using var p = new Play(2);
		p.Do(Play.Challenge(0));
		// Home just after a crash, before its resume offer comes up.
		Assert.True(p.DriveUntil(() => Gamecontrol.Collectedcoins > 0 && Gamecontrol.Gamestopnow, 20));
		p.Do("UIcontrol Showpauseset\nUIcontrol Homeclicked");
		int coins = Gamecontrol.Collectedcoins;
		string timer = Ui.Missiontimershowtext.text;
		string screen = p.Do("wait 40");
		Assert.Equal(timer, Ui.Missiontimershowtext.text);
		Assert.DoesNotContain("RunActions PreLF", screen);
		Assert.DoesNotContain("RunActions LC", screen);
		Assert.Equal(coins, Upgradepage.CheckCash());
	}

	[Fact]
	public void A_rider_slows_after_hitting_traffic_and_two_riders_keep_their_own_state()
	{
		// A copy of the rider at x −3 shows per-instance state. A traffic car placed 3.5 units
		// ahead of the first rider makes it lose more than 5 of speed within a second, while the
		// copy's speed drops by at most 1. Boosting the first rider then leaves the copy within 1
		// of its own Maxspeed.
		using var p = new Play(12);
		p.Do(Play.Multiplayer);
		var rider = AIcontrol.Obj;
		var other = Object.Instantiate(rider.gameObject, new Vector3(-3, 0, 0), Quaternion.identity).GetComponent<AIcontrol>();
		p.Do("wait 8");
		var car = AIvehilcecontrol.Obj.Allvehilces.Select(v => v.transform.GetChild(0)).First();
		car.position = rider.transform.position + new Vector3(0, 0, 3.5f);
		float speed = rider.speed, otherspeed = other.speed;
		p.Do("wait 1");
		Assert.True(rider.Deaccel);
		Assert.True(rider.speed < speed - 5);
		Assert.True(other.speed >= otherspeed - 1);
		p.Do("wait 1.5");
		rider.Enablebooster();
		p.Do("wait 2");
		Assert.True(other.speed <= other.Maxspeed + 1);
	}
}
