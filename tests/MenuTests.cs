/*
 * Drives the menu scene through the Play helper, which starts a fresh program with its own
 * preference file, feeds it text commands and keeps what they print. The tests then check the
 * printed screen, the saved PlayerPrefs and static state. They cover first-launch defaults,
 * profile entry, each mode's setup path into the race, settings, store and upgrade pages, the
 * service calls, and which page the menu reopens after a race. Timings follow the menu's own
 * delays: the mode page appears between 2.3 and 2.6 seconds after launch, so most paths begin with
 * Play.ToModes.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void Launch_initialises_save_data_plays_music_and_opens_the_modes_after_two_seconds()
	{
		using var p = new Play();
		Assert.Contains("scene Menu", p.Screen);
		Assert.Contains("AudiosourceMenu: playing Menumusic", p.Screen);
		// A fresh preference file yields one unlocked challenge, a bike string whose first digit
		// alone is 1, and no cash.
		Assert.Equal(1, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked));
		Assert.Equal("100000000", PlayerPrefs.GetString(Upgradepage.Bikesunlocked));
		Assert.Equal(0, Upgradepage.CheckCash());
		// At 2.3 seconds the mode page is not yet mentioned. It is shown 0.3 seconds later (2.6 in
		// total), and by 3.6 seconds the menu page has been hidden.
		Assert.DoesNotContain("Modeselectionpage", p.Do("wait 2.3"));
		Assert.Contains("shown Modeselectionpage", p.Do("wait 0.3"));
		Assert.Contains("hidden Menupage", p.Do("wait 1"));
	}

	[Fact]
	public void Saved_progress_is_kept_on_launch()
	{
		using var p = new Play();
		// Progress is written into the same preference file, and Engine.Reset plus a second
		// Program.Start act as a relaunch. The asserts therefore check that start-up fills in
		// defaults only where nothing is saved.
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, 7);
		Upgradepage.Addcash(40);
		Engine.Reset();
		new Program().Start();
		Assert.Equal(7, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked));
		Assert.Equal(40, Upgradepage.CheckCash());
		Assert.Equal("100000000", PlayerPrefs.GetString(Upgradepage.Bikesunlocked));
	}

	[Fact]
	public void Profile_saves_a_name_of_four_letters_and_an_avatar_and_then_closes_itself()
	{
		using var p = new Play();
		// Three letters fail: the validation text is shown and no username key is written.
		p.Do("Profilepage SetActive true\ntype _Inputfieldref Bob\nProfilepage Continuebuttonclicked");
		Assert.Contains("shown Profilepage/Validationtext", p.Screen);
		Assert.False(PlayerPrefs.HasKey(Upgradepage.Username));
		// Four letters plus avatar 3 pass: the name and index are saved and the page hides.
		p.Do("Profilepage Selecteduserpic 3\ntype _Inputfieldref Bobo\nProfilepage Continuebuttonclicked");
		Assert.Contains("hidden Profilepage", p.Screen);
		Assert.Equal("Bobo", PlayerPrefs.GetString(Upgradepage.Username));
		Assert.Equal(3, PlayerPrefs.GetInt(Upgradepage.Selecteduserpicindex));
		// Once a profile is saved, activating the page again leaves it inactive.
		p.Do("Profilepage SetActive true");
		Assert.False(Play.Find("Profilepage").activeSelf);
	}

	[Fact]
	public void Free_ride_setup_sets_night_and_road_type_and_play_loads_the_race()
	{
		using var p = new Play();
		// Twowayclicked with true sets both night mode and the two-way flag, and the upgrade page
		// follows after 1.5 seconds. Onewayclicked with false clears both, so each button sets the
		// night flag from its argument.
		p.Do(Play.ToModes + "\nModeselectionpage ShowDayNightmodeselection\nwait 1");
		Assert.Contains("shown Daynightmodeselection", p.Screen);
		p.Do("Daynightmodeselection Twowayclicked true\nwait 1.5");
		Assert.True(Menupage.Nightmode && Menupage.Checkistwoway);
		Assert.Contains("shown Upgradepage", p.Screen);
		p.Do("Daynightmodeselection Onewayclicked false");
		Assert.False(Menupage.Nightmode || Menupage.Checkistwoway);
		Assert.Contains("scene Game", p.Do("Upgradepage Playbuttonclicked"));
	}

	[Fact]
	public void Challenges_show_unlocked_ones_open_them_and_leave_locked_ones_to_the_unpaid_store()
	{
		using var p = new Play();
		// With three challenges unlocked, indices 0 to 2 are open: Lock1 to Lock3 are hidden and
		// Lock4 to Lock15 are shown. Lock objects are numbered from 1, while Challengeclicked
		// takes a zero-based index.
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, 3);
		p.Do(Play.ToModes + "\nModeselectionpage ShowChallengeselection\nwait 1.5");
		Assert.Contains("_scrollrectref: scroll 0.20", p.Screen);
		for (int i = 1; i <= 15; i++) Assert.Equal(i > 3, Play.Find("Lock" + i).activeSelf);
		// Clicking locked index 3 goes to the store purchase, which reports unpaid. Mission mode
		// stays off, the page stays open and the unlock count is unchanged. Clicking open index 2
		// then sets Missionnumber 2 and leads to the upgrade page.
		p.Do("Missionselectionpage Challengeclicked 3\nwait 1.5");
		Assert.Contains("service: BuyItem 2: unpaid", p.Screen);
		Assert.False(Menupage.Missionmode);
		Assert.True(Play.Find("Missionselectionpage").activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt(Upgradepage.Totalchallengesunlocked));
		p.Do("Missionselectionpage Challengeclicked 2\nwait 1.5");
		Assert.True(Menupage.Missionmode);
		Assert.Equal(2, UIcontrol.Missionnumber);
		Assert.Contains("shown Upgradepage", p.Screen);
	}

	[Fact]
	public void Multiplayer_opens_the_upgrade_page_for_a_race_against_a_computer_rider()
	{
		using var p = new Play();
		// The race scene holds two riders: AIPlayer, driven by AIcontrol without Gamecontrol, and
		// Player, without AIcontrol.
		p.Do(Play.Multiplayer);
		Assert.True(Menupage.IsMultiplayer);
		var rider = Play.Find("AIPlayer");
		Assert.NotNull(rider.GetComponent<AIcontrol>());
		Assert.Null(rider.GetComponent<Gamecontrol>());
		Assert.Null(Play.Find("Player").GetComponent<AIcontrol>());
	}

	[Fact]
	public void Settings_switch_the_sound_and_go_back()
	{
		using var p = new Play();
		p.Do(Play.ToModes + "\nMenupage ShowSettingsnow\nwait 1");
		Assert.Contains("shown Settingspage", p.Screen);
		Assert.Contains("hidden Modeselectionpage", p.Screen);
		// Each sound button sets the volume and then shows the opposite button, so off reveals
		// Soundon and on reveals Soundoff.
		Assert.Contains("volume 0", p.Do("Settingspage Soundofffunc"));
		Assert.Contains("shown Settingspage/Soundon", p.Screen);
		Assert.Contains("volume 1", p.Do("Settingspage Soundonfunc"));
		Assert.Contains("shown Settingspage/Soundoff", p.Screen);
		p.Do("Settingspage ShowMenunow\nwait 1.5");
		Assert.Contains("shown Modeselectionpage", p.Screen);
		Assert.Contains("hidden Settingspage", p.Screen);
	}

	[Fact]
	public void Store_offers_the_unlock_buttons_until_all_is_owned()
	{
		using var p = new Play();
		p.Do(Play.ToModes + "\nStorepage Storeup\nwait 1");
		// On fresh data both unlock buttons are visible.
		Assert.True(Play.Find("Unlockbikesbutton").activeInHierarchy && Play.Find("Unlockchallengesbutton").activeInHierarchy);
		p.Do("Storepage StoreDown\nwait 1.5");
		Assert.Contains("hidden Storepage", p.Screen);
		// With eight of nine bikes owned and all fifteen challenges unlocked, only the challenges
		// button goes away.
		PlayerPrefs.SetString(Upgradepage.Bikesunlocked, "111111110");
		PlayerPrefs.SetInt(Upgradepage.Totalchallengesunlocked, 15);
		p.Do("Storepage Storeup\nwait 1");
		Assert.True(Play.Find("Unlockbikesbutton").activeSelf);
		Assert.False(Play.Find("Unlockchallengesbutton").activeSelf);
		// With every bike digit 1 the bikes button is hidden too. Showupgradenow opens the upgrade
		// page after its 1.5-second delay.
		PlayerPrefs.SetString(Upgradepage.Bikesunlocked, "111111111");
		p.Do("Storepage Showupgradenow\nwait 1.5\nStorepage Storeup");
		Assert.False(Play.Find("Unlockbikesbutton").activeSelf);
		Assert.True(Play.Find("Upgradepage").activeSelf);
	}

	[Fact]
	public void Upgrade_page_shows_the_cash_and_takes_only_unlocked_bikes()
	{
		using var p = new Play();
		// The bike string 101000000 marks indices 0 and 2 as unlocked. Clicking bike 1 leaves the
		// selection at 0, clicking bike 2 selects it, and playing carries that bike into the race
		// car's Maxspeed.
		Upgradepage.Addcash(250);
		PlayerPrefs.SetString(Upgradepage.Bikesunlocked, "101000000");
		p.Do(Play.ToModes + "\nModeselectionpage Multiplayerbuttonclick\nwait 1.5");
		Assert.Contains("Totalcashtext: \"250\"", p.Screen);
		p.Do("Upgradepage Bikeclicked 1");
		Assert.Equal(0, Upgradepage.Bikeindexvalue);
		p.Do("Upgradepage Bikeclicked 2\nUpgradepage Playbuttonclicked");
		Assert.Equal(2, Upgradepage.Bikeindexvalue);
		Assert.Equal(53, Gamecontrol.Obj.Maxspeed);
		// Back at the menu, a further bike click must run without throwing; nothing else is
		// asserted.
		p.Do("UIcontrol Nextbuttonclicked\nUpgradepage Bikeclicked 0");
	}

	[Fact]
	public void Achievements_leaderboards_and_more_games_reach_the_service()
	{
		using var p = new Play();
		// Achievements and leaderboards are called from the menu, and more games from inside a
		// race.
		p.Do("Menupage Showachievements");
		Assert.Contains("service: ShowAchievements", p.Screen);
		p.Do("Menupage Showleaderboard");
		Assert.Contains("service: ShowLeaderBoards", p.Screen);
		p.Do(Play.FreeRide + "\nUIcontrol Showmoregamesfunc");
		Assert.Contains("service: ShowMoreGames", p.Screen);
	}

	[Fact]
	public void Back_from_a_race_the_menu_opens_the_page_last_used()
	{
		using var p = new Play();
		// The menu reopens the page used to start the last race, with the previous page kept
		// hidden. After free ride that is the day/night page, after a challenge the challenge
		// list, and after multiplayer the upgrade page.
		p.Do(Play.FreeRide + "\nUIcontrol Nextbuttonclicked\nwait 1");
		Assert.Contains("shown Daynightmodeselection", p.Screen);
		// Challenge 0 is open on fresh data, where one challenge is unlocked.
		p.Do("Daynightmodeselection Showmodespage\nwait 1.5\nModeselectionpage ShowChallengeselection\nwait 1.5\nMissionselectionpage Challengeclicked 0\nwait 1.5\nUpgradepage Playbuttonclicked\nUIcontrol Nextbuttonclicked\nwait 1");
		Assert.True(Play.Find("Missionselectionpage").activeSelf);
		Assert.False(Play.Find("Daynightmodeselection").activeSelf);
		p.Do("Missionselectionpage Showmodenow\nwait 1.5\nModeselectionpage Multiplayerbuttonclick\nwait 1.5\nUpgradepage Playbuttonclicked\nUIcontrol Nextbuttonclicked\nwait 1");
		Assert.True(Play.Find("Upgradepage").activeSelf);
		Assert.False(Play.Find("Missionselectionpage").activeSelf);
	}
}
