/*
 * Checks the race scene: the countdown intro, driving controls and camera views, the endless road
 * and traffic, coins, booster and magnet pickups, and ramps. It also covers crashes and the resume
 * offer, pause and results, night lighting, keyboard shortcuts and small scene helpers. Each test
 * starts a run with Play.FreeRide or a variant, then usually waits 5.5 to 6 seconds so the
 * countdown is over before it drives. The seeds passed to Play fix where traffic and pickups
 * appear, so the events each test waits for repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static UIcontrol Ui => UIcontrol.Obj;
	static Gamecontrol Car => Gamecontrol.Obj;

	[Fact]
	public void Start_flies_the_intro_counts_down_and_starts_the_car_after_five_seconds()
	{
		using var p = new Play();
		// The countdown sprite changes each second from 1.1 seconds on (3, then 2, then 1),
		// reaching go at 4.1 seconds with the car still at z 0, and the camera moves during the
		// intro. At 5.1 seconds the camera sits 12 units behind the car, the controls show, the
		// speed reads 40 and the car has moved.
		p.Do(Play.FreeRide);
		var cam = Camfollow.Obj.transform;
		Vector3 from = cam.position;
		p.Do("wait 1.1");
		Assert.Contains("Countdownimg: sprite Count3", p.Screen);
		Assert.NotEqual(from, cam.position);
		Assert.Contains("sprite Count2", p.Do("wait 1"));
		Assert.Contains("sprite Count1", p.Do("wait 1"));
		Assert.Contains("sprite Countgo", p.Do("wait 1"));
		Assert.Equal(0, Car.transform.position.z, 2);
		p.Do("wait 1");
		Assert.Equal(Car.transform.position.z - 12, cam.position.z, 1);
		Assert.Contains("shown UIcontrol/Ingamecontrols", p.Screen);
		Assert.Contains("Bikespeedtext: \"40\"", p.Screen);
		Assert.True(Car.transform.position.z > 1);
	}

	[Fact]
	public void Driving_by_buttons_and_tilt_within_the_road_edges_with_three_camera_views()
	{
		using var p = new Play();
		// The booster button held with an empty bar gives no boost.
		p.Do(Play.FreeRide + "\nwait 5.5\nUIcontrol Accelnow\nUIcontrol BoosterClicked\nwait 2");
		// Two seconds of throttle from the start speed bring the text to 51, with no boost added.
		Assert.Contains("Bikespeedtext: \"51\"", p.Screen);
		Assert.Contains("Ingamedistancetravelled", p.Screen);
		// In tilt mode, a held right move stops at the road edge x 5 and sets Reachedboundarieds.
		// Half a second of left brings x back under 4.5.
		p.Do("UIcontrol ShowTitlcontrol\nUIcontrol Rightmove\nwait 2");
		Assert.Equal(5, Car.transform.position.x, 2);
		Assert.True(Car.Reachedboundarieds);
		p.Do("UIcontrol Idlenow\nUIcontrol Leftmove\nwait 0.5\nUIcontrol Idlenow");
		float x = Car.transform.position.x;
		Assert.True(x < 4.5f);
		// Arrow mode reads the tilt: −0.2 held for half a second moves the car more than 2 units
		// left.
		p.Do("UIcontrol Showarrowcontrol\ntilt -0.2\nwait 0.5");
		Assert.True(Car.transform.position.x < x - 2);
		// Braking for a second with the booster released leaves the speed between 30 and 33.
		p.Do("UIcontrol Disablebooster\nUIcontrol Deaccel\nwait 1");
		Assert.InRange(int.Parse(Ui.Bikespeedtext.text), 30, 33);
		// Checkcamveiew cycles through three views. The first sets field of view 40, the second
		// parents the camera to Fpsviewobj with the hands shown, and the third returns it
		// unparented with Camviewvalue 1.
		p.Do("Camfollow Checkcamveiew");
		Assert.Equal(40, Camfollow.Obj._Camobj.fieldOfView);
		p.Do("Camfollow Checkcamveiew");
		Assert.Equal(Car.Fpsviewobj.transform, Camfollow.Obj.transform.parent);
		Assert.True(Car.Handsobj.activeSelf);
		p.Do("Camfollow Checkcamveiew");
		Assert.Null(Camfollow.Obj.transform.parent);
		Assert.Equal(1, Camfollow.Obj.Camviewvalue);
	}

	[Fact]
	public void Endless_road_moves_track_pieces_ahead_and_spawns_and_pools_traffic()
	{
		using var p = new Play();
		// At race start there are at least ten vehicles, all beyond z 200, and one Space press
		// sets the spawn gap to 0.7. Once the current track piece changes, the new one stands at z
		// 2000. Vehicles returned to the pool are inactive, and the total grows past 12.
		p.Do(Play.FreeRide + "\nwait 5.5");
		var traffic = AIvehilcecontrol.Obj;
		int first = Loopcontrol.Obj.Currenttracknumber;
		Assert.True(traffic.Allvehilces.Count >= 10);
		Assert.True(traffic.Allvehilces.All(v => v.transform.position.z > 200));
		p.Do("key Space");
		Assert.Equal(0.7f, traffic.AIgeneratetime, 3);
		Assert.True(p.DriveUntil(() => Loopcontrol.Obj.Currenttracknumber != first, 60));
		Assert.Equal(2000, Loopcontrol.Obj.Alltracks[Loopcontrol.Obj.Currenttracknumber].transform.position.z);
		Assert.True(p.DriveUntil(() => traffic.Poolvehicles.Count > 0, 30));
		Assert.All(traffic.Poolvehicles, v => Assert.False(v.activeSelf));
		Assert.True(traffic.Allvehilces.Count > 12);
	}

	[Fact]
	public void Traffic_brakes_behind_another_car_and_drives_on_when_clear()
	{
		using var p = new Play();
		p.Do(Play.FreeRide + "\nwait 6");
		// Takes two cars without a ramp. The gap is half the front collider's length plus 2 plus
		// the ray object's local z, so the rear car's ray object ends up 2 units behind that
		// half-length mark. Within 0.1 seconds the rear car slows with both brake lights on, and
		// after 0.5 seconds the gap has grown by more than 2. Moved 100 units ahead, it resumes at
		// 20 along z.
		var cars = AIvehilcecontrol.Obj.Allvehilces.Select(v => v.transform.GetChild(0).GetComponent<MovingAICar>()).Where(c => c.Rampobj == null).Take(2).ToList();
		Vector3 ahead = cars[0].transform.position;
		float gap = cars[0].GetComponent<BoxCollider>().size.z / 2 + 2 + cars[1].Raycastobj.transform.localPosition.z;
		cars[1].transform.position = ahead - new Vector3(0, 0, gap);
		p.Do("wait 0.1");
		Assert.True(cars[1].Isslowdown);
		Assert.True(cars[1].Brakelights[0].enabled && cars[1].Brakelights[1].enabled);
		p.Do("wait 0.5");
		Assert.True(cars[0].transform.position.z - cars[1].transform.position.z > gap + 2);
		cars[1].transform.position = ahead + new Vector3(0, 0, 100);
		p.Do("wait 0.5");
		Assert.False(cars[1].Isslowdown);
		Assert.Equal(20, cars[1].GetComponent<Rigidbody>().velocity.z, 1);
	}

	[Fact]
	public void Two_way_roads_send_cars_on_the_left_the_other_way()
	{
		using var p = new Play();
		// On two-way roads a car drives toward negative z exactly when Istwoway is set. Istwoway
		// holds exactly for cars left of centre that have no ramp.
		p.Do(Play.ToModes + "\nModeselectionpage ShowDayNightmodeselection\nDaynightmodeselection Twowayclicked false\nwait 1.5\nUpgradepage Playbuttonclicked\nwait 6");
		var cars = AIvehilcecontrol.Obj.Allvehilces.Select(v => v.transform.GetChild(0).GetComponent<MovingAICar>()).ToList();
		Assert.Contains(cars, c => c.Istwoway);
		foreach (var car in cars)
		{
			Assert.Equal(car.Istwoway, car.GetComponent<Rigidbody>().velocity.z < 0);
			Assert.Equal(car.Istwoway, car.transform.position.x < 0 && car.Rampobj == null);
		}
	}

	[Fact]
	public void Coins_are_counted_when_driven_through_or_pulled_in_by_the_magnet()
	{
		using var p = new Play(1);
		p.Do(Play.FreeRide + "\nwait 5.5");
		Assert.True(p.DriveUntil(() => Gamecontrol.Collectedcoins >= 5, 30));
		// Each coin driven through is shrunk to nothing and counted once.
		Assert.Equal(Engine.Objects.Count(g => g.CompareTag("Coin") && g.activeInHierarchy && g.transform.localScale.magnitude == 0), Gamecontrol.Collectedcoins);
		Assert.Contains("Ingamecollectedcoins: \"", p.Screen);
		Assert.Contains(Car.Coineffect, e => e.activeSelf);
		int coins = Gamecontrol.Collectedcoins;
		// Key F turns on the magnet, and once a pool coin is active the count must have grown.
		// Home followed by 0.6 seconds clears the coin effects and deactivates every pool coin.
		p.Do("key F");
		Assert.True(Car.Magneteffect.activeSelf);
		Assert.True(p.DriveUntil(() => Coinpool.Obj.Allcoins.Any(c => c.activeSelf), 20));
		Assert.True(Gamecontrol.Collectedcoins > coins);
		p.Do("UIcontrol Homeclicked\nwait 0.6");
		Assert.DoesNotContain(Car.Coineffect, e => e.activeSelf);
		Assert.DoesNotContain(Coinpool.Obj.Allcoins, c => c.activeSelf);
	}

	[Fact]
	public void Booster_button_raises_the_speed_while_the_bar_drains_and_pickups_fill_it()
	{
		using var p = new Play(2);
		// LeftControl fills the bar to fill 1.00 (Boostercount 100). Boosting for 2 seconds drops
		// it to 0.80, a drain of 20 of 100, and shows speed 60 with the camera effect. Releasing
		// turns the nitro effect off within 0.1 seconds.
		p.Do(Play.FreeRide + "\nwait 5.5\nkey LeftControl");
		Assert.Contains("Boosterfillimg: fill 1.00", p.Screen);
		p.Do("UIcontrol BoosterClicked\nwait 2");
		Assert.Contains("Boosterfillimg: fill 0.80", p.Screen);
		Assert.Contains("Bikespeedtext: \"60\"", p.Screen);
		Assert.True(Camfollow.Obj.Boostereffect.activeSelf);
		p.Do("UIcontrol Disablebooster\nwait 0.1");
		Assert.False(Car.Nitroeffect.activeSelf);
		// A spawned pickup shows Boosterobj only when it is tagged Booster. Driving toward its x
		// until it is gone adds 30, capped at 100, for a booster (85 becomes 100); any other
		// pickup turns the magnet on.
		Assert.True(p.DriveUntil(() => AIvehilcecontrol.Obj.Boosters.Count > 0, 10));
		var item = AIvehilcecontrol.Obj.Boosters[0];
		Assert.Equal(item.tag == "Booster", item.GetComponent<Checkbooster>().Boosterobj.activeSelf);
		float before = Car.Boostercount;
		Assert.True(p.DriveUntil(() => !item.activeSelf, 90, () => item.transform.position.x));
		if (item.tag == "Booster") Assert.Equal(System.Math.Min(100, before + 30), Car.Boostercount, 0);
		else Assert.True(Gamecontrol.Magnetpower);
	}
}

public class RaceEventTests
{
	static UIcontrol Ui => UIcontrol.Obj;
	static Gamecontrol Car => Gamecontrol.Obj;

	[Fact]
	public void Passing_a_car_shows_its_score_and_counts_it()
	{
		using var p = new Play(4);
		// An overtake shows a +score between 3 and 9. The expert text is shown only above 6, and
		// its text is one of the exclamations or empty.
		p.Do(Play.FreeRide + "\nwait 5.5");
		Assert.True(p.DriveUntil(() => Ui.Overtakenvehiclecount > 0, 30));
		Assert.Contains(Ui.Scoretexts, t => t.gameObject.activeSelf && t.text.StartsWith("+"));
		int score = int.Parse(Ui.Scoretexts.First(t => t.gameObject.activeSelf).text.Substring(1));
		Assert.InRange(score, 3, 9);
		Assert.Equal(score > 6, Ui.Experttextobj.activeSelf);
		Assert.Contains(Ui.Experttext.text, Ui.Exclamatorytexts.Append(""));
	}

	[Fact]
	public void A_ramp_throws_the_car_into_the_air_and_it_lands()
	{
		using var p = new Play(3);
		p.Do(Play.FreeRide + "\nwait 5.5");
		// After the Jump trigger, 50 samples 0.02 seconds apart keep the highest y. Clamp with top
		// as the lower bound holds the running maximum, capped at 10. The jump must go above 3,
		// add at least 10 to the booster or fill it, and end at y 0 with no vertical speed.
		Assert.True(p.DriveUntil(() => Car.Carjumpanim.Triggers.Contains("Jump"), 40));
		float booster = Car.Boostercount, top = 0;
		for (int i = 0; i < 50; i++, p.Do("wait 0.02")) top = Mathf.Clamp(Car.transform.position.y, top, 10);
		Assert.True(top > 3);
		p.Do("wait 1");
		Assert.True(Car.Boostercount >= booster + 10 || Car.Boostercount == 100);
		Assert.Equal(0, Car.transform.position.y, 1);
		Assert.Equal(0, Car._Bikerigidbody.velocity.y, 1);
	}

	[Fact]
	public void A_crash_stops_the_race_and_offers_a_resume_by_video_with_a_shield_or_the_results()
	{
		using var p = new Play(1);
		p.Do(Play.FreeRide + "\nwait 5.5");
		// After a crash, the glass effect shows and the controls hide by 1.6 seconds, and the
		// resume offer appears by 2.1 seconds with the car held where it stopped. The video
		// resumes the race between 4.9 and 5.1 seconds with a shield and full health, and the
		// shield is off 3 seconds later. Left unanswered, a second offer gives way to the results
		// after 4.9 seconds.
		Assert.True(p.DriveUntil(() => Gamecontrol.Gamestopnow, 40));
		Vector3 at = Car.transform.position;
		p.Do("wait 1.6");
		Assert.True(Ui.Glasseffectimage.activeSelf);
		Assert.False(Ui.Ingamecontrols.activeSelf);
		p.Do("wait 0.5");
		Assert.Contains("shown UIcontrol/Resumpageset", p.Screen);
		Assert.Equal(at, Car.transform.position);
		p.Do("UIcontrol watchvideobuttonclicked\nwait 4.9");
		Assert.True(Gamecontrol.Gamestopnow);
		p.Do("wait 0.2");
		Assert.False(Gamecontrol.Gamestopnow);
		Assert.True(Car.Shieldobj.activeSelf);
		Assert.Equal(100, Car.Health);
		p.Do("wait 3");
		Assert.False(Car.Shieldobj.activeSelf);
		Assert.True(p.DriveUntil(() => Gamecontrol.Gamestopnow, 40, () => 0));
		p.Do("wait 2.1");
		Assert.True(Ui.Resumpageset.activeSelf);
		p.Do("wait 4.9");
		Assert.Contains("shown UIcontrol/Levelcompleteset", p.Screen);
		Assert.False(Ui.Resumpageset.activeSelf);
	}

	[Fact]
	public void Pause_freezes_the_race_resume_goes_on_and_home_ends_it()
	{
		using var p = new Play();
		// Pause holds the car still for 2 seconds, and after resuming it covers more than 30 units
		// in a second. Home from the pause restores time scale 1, stops the race and shows the
		// results.
		p.Do(Play.FreeRide + "\nwait 6\nUIcontrol Showpauseset");
		Assert.Contains("shown UIcontrol/Pauseset", p.Screen);
		float z = Car.transform.position.z;
		p.Do("wait 2");
		Assert.Equal(z, Car.transform.position.z);
		p.Do("UIcontrol Hidepauseset\nwait 1");
		Assert.True(Car.transform.position.z > z + 30);
		p.Do("UIcontrol Showpauseset\nUIcontrol Homeclicked");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Gamecontrol.Gamestopnow);
		Assert.True(Ui.Levelcompleteset.activeSelf);
	}

	[Fact]
	public void Results_show_the_run_and_bank_the_coins_as_cash()
	{
		using var p = new Play(1);
		// Cash starts at 100, so the results total and the saved cash are 100 plus the run's
		// coins. The distance is shown rounded up.
		Upgradepage.Addcash(100);
		p.Do(Play.FreeRide + "\nwait 5.5\nkey F");
		Assert.True(p.DriveUntil(() => Gamecontrol.Collectedcoins > 0 && Ui.Overtakenvehiclecount > 0, 40));
		p.Do("UIcontrol Homeclicked");
		int coins = Gamecontrol.Collectedcoins;
		Assert.Contains($"Levelcompleteset/Collectedcoins: \"{coins}\"", p.Screen);
		Assert.Contains($"Levelcompleteset/Travelleddistance: \"{Mathf.CeilToInt(Gamecontrol.Travelleddistance)}\"", p.Screen);
		Assert.Contains($"Levelcompleteset/Overtakecounttext: \"{Ui.Overtakenvehiclecount}\"", p.Screen);
		Assert.Contains($"Levelcompleteset/Totalcoins: \"{100 + coins}\"", p.Screen);
		Assert.Equal(100 + coins, Upgradepage.CheckCash());
		Assert.Contains("playing Resultsmusic", p.Screen);
		Assert.Contains("scene Menu", p.Do("UIcontrol Nextbuttonclicked"));
	}

	[Fact]
	public void Returning_to_the_menu_clears_the_race_statics()
	{
		using var p = new Play(1);
		p.Do(Play.FreeRide + "\nwait 5.5\nkey F");
		Assert.True(p.DriveUntil(() => Gamecontrol.Collectedcoins > 0, 40));
		// Next from the pause page resets coins, distance, the stop flag and the time scale. The
		// menu then reopens the day/night page, and a new free ride drives normally.
		p.Do("UIcontrol Showpauseset\nUIcontrol Nextbuttonclicked");
		Assert.Equal(0, Gamecontrol.Collectedcoins);
		Assert.Equal(0, Gamecontrol.Travelleddistance);
		Assert.False(Gamecontrol.Gamestopnow);
		Assert.Equal(1, Time.timeScale);
		p.Do("wait 1\nDaynightmodeselection Onewayclicked false\nwait 1.5\nUpgradepage Playbuttonclicked\nwait 5.5\nUIcontrol Accelnow\nwait 1");
		Assert.True(Car.transform.position.z > 30);
	}

	[Fact]
	public void Night_lights_the_car_sets_the_sky_fog_and_light_and_the_cars_night_objects()
	{
		using var p = new Play();
		// Night mode turns on the car's sport light and sets the skybox, fog, ambient and
		// direction-light colours from UIcontrol's night fields. It also turns on each car's night
		// object. A following day run undoes the light, the ambient colour and the night objects.
		p.Do(Play.ToModes + "\nModeselectionpage ShowDayNightmodeselection\nDaynightmodeselection Onewayclicked true\nwait 1.5\nUpgradepage Playbuttonclicked\nwait 1");
		Assert.True(Car.Sportlightobj.gameObject.activeSelf);
		Assert.Same(Ui.Nightskybox, RenderSettings.skybox);
		Assert.Equal(Ui.Nightfogcolor, RenderSettings.fogColor);
		Assert.Equal(Ui.Nightcolor, RenderSettings.ambientLight);
		Assert.Equal(Ui.Directionlightcolor, Ui.Directionlightref.color);
		Assert.All(AIvehilcecontrol.Obj.Allvehilces, v => Assert.True(v.transform.GetChild(0).GetComponent<MovingAICar>().Nightmodeobj.activeSelf));
		p.Do("UIcontrol Nextbuttonclicked\nwait 1\nDaynightmodeselection Onewayclicked false\nwait 1.5\nUpgradepage Playbuttonclicked\nwait 1");
		Assert.False(Car.Sportlightobj.gameObject.activeSelf);
		Assert.NotEqual(Ui.Nightcolor, RenderSettings.ambientLight);
		Assert.All(AIvehilcecontrol.Obj.Allvehilces, v => Assert.False(v.transform.GetChild(0).GetComponent<MovingAICar>().Nightmodeobj.activeSelf));
	}

	[Fact]
	public void Keys_fill_the_booster_drift_turn_on_the_magnet_and_add_traffic()
	{
		using var p = new Play();
		// LeftControl fills the booster to 100. Q and E fire the drift triggers, and Q turns on
		// every wheel particle. The F magnet is off again within 7 seconds, and each Space press
		// cuts the spawn gap by 0.15.
		p.Do(Play.FreeRide + "\nwait 6\nkey LeftControl");
		Assert.Equal(100, Car.Boostercount);
		p.Do("key Q");
		Assert.Contains("Leftdrift", Car.Carjumpanim.Triggers);
		Assert.All(Car.Allwheelparticles, w => Assert.True(w.gameObject.activeSelf));
		p.Do("key E");
		Assert.Contains("Rightdrift", Car.Carjumpanim.Triggers);
		p.Do("key F");
		Assert.True(Gamecontrol.Magnetpower && Car.Magneteffect.activeSelf);
		p.Do("wait 7");
		Assert.False(Gamecontrol.Magnetpower || Car.Magneteffect.activeSelf);
		float gap = AIvehilcecontrol.Obj.AIgeneratetime;
		p.Do("key Space");
		Assert.Equal(gap - 0.15f, AIvehilcecontrol.Obj.AIgeneratetime, 3);
	}

	[Fact]
	public void Scene_helpers_scroll_pop_spin_aim_and_follow()
	{
		using var p = new Play();
		// The play button starts at scale 0 and pops to 1 by 1.1 seconds. In the race the arrow
		// texture scrolls at 0.5 per second of Time.time on one axis, the mirror faces (0, 0.4,
		// 11), and the shadow follows the car's z without rotating. Coins spin 10 degrees in 0.2
		// seconds, compared modulo 360 so that 355 becomes 5.
		var button = Play.Find("Playbutton").transform;
		Assert.Equal(0, button.localScale.x);
		p.Do("wait 1.1");
		Assert.Equal(1, button.localScale.x, 2);
		p.Do(Play.FreeRide + "\nwait 6\nUIcontrol Accelnow\nwait 1");
		var arrow = Play.Find("Arrow").GetComponent<Renderer>().materials[0];
		Assert.Equal(Time.time * 0.5f, arrow.mainTextureOffset.y == 0 ? arrow.mainTextureOffset.x : arrow.mainTextureOffset.y, 1);
		var mirror = Play.Find("Mirror").transform;
		Assert.Equal(0, Vector3.Distance(mirror.forward, new Vector3(0, 0.4f, 11).normalized), 2);
		var shadow = Play.Find("Shadow").transform;
		Assert.Equal(Car.transform.position.z, shadow.position.z, 1);
		Assert.Equal(Quaternion.identity, shadow.rotation);
		p.Do("key F");
		Assert.True(p.DriveUntil(() => AIvehilcecontrol.Obj.Coinsets.Count > 0, 5));
		var coin = AIvehilcecontrol.Obj.Coinsets[0].transform.GetChild(0);
		float turn = coin.eulerAngles.y;
		p.Do("wait 0.2");
		Assert.Equal((turn + 10) % 360, coin.eulerAngles.y, 1);
	}
}
