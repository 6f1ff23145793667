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
		p.Do(Play.FreeRide + "\nwait 5.5\nUIcontrol Accelnow\nwait 2");
		Assert.Contains("Bikespeedtext: \"51\"", p.Screen);
		Assert.Contains("Ingamedistancetravelled", p.Screen);
		p.Do("UIcontrol ShowTitlcontrol\nUIcontrol Rightmove\nwait 2");
		Assert.Equal(5, Car.transform.position.x, 2);
		Assert.True(Car.Reachedboundarieds);
		p.Do("UIcontrol Idlenow\nUIcontrol Leftmove\nwait 0.5\nUIcontrol Idlenow");
		float x = Car.transform.position.x;
		Assert.True(x < 4.5f);
		p.Do("UIcontrol Showarrowcontrol\ntilt -0.2\nwait 0.5");
		Assert.True(Car.transform.position.x < x - 2);
		p.Do("UIcontrol Disablebooster\nUIcontrol Deaccel\nwait 1");
		Assert.InRange(int.Parse(Ui.Bikespeedtext.text), 30, 33);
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
	public void Two_way_roads_send_cars_on_the_left_the_other_way()
	{
		using var p = new Play();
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
		Assert.True(p.DriveUntil(() => Gamecontrol.Collectedcoins > 0, 30));
		Assert.Contains("Ingamecollectedcoins: \"", p.Screen);
		Assert.Contains(Car.Coineffect, e => e.activeSelf);
		int coins = Gamecontrol.Collectedcoins;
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
		p.Do(Play.FreeRide + "\nwait 5.5\nkey LeftControl");
		Assert.Contains("Boosterfillimg: fill 1.00", p.Screen);
		p.Do("UIcontrol BoosterClicked\nwait 2");
		Assert.Contains("Boosterfillimg: fill 0.80", p.Screen);
		Assert.Contains("Bikespeedtext: \"60\"", p.Screen);
		Assert.True(Camfollow.Obj.Boostereffect.activeSelf);
		p.Do("UIcontrol Disablebooster\nwait 0.1");
		Assert.False(Car.Nitroeffect.activeSelf);
		Assert.True(p.DriveUntil(() => AIvehilcecontrol.Obj.Boosters.Count > 0, 10));
		var item = AIvehilcecontrol.Obj.Boosters[0];
		Assert.Equal(item.tag == "Booster", item.GetComponent<Checkbooster>().Boosterobj.activeSelf);
		float before = Car.Boostercount;
		Assert.True(p.DriveUntil(() => !item.activeSelf, 90, () => item.transform.position.x));
		if (item.tag == "Booster") Assert.Equal(System.Math.Min(100, before + 30), Car.Boostercount, 0);
		else Assert.True(Gamecontrol.Magnetpower);
	}
}
