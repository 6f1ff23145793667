// Stand-in for the ads, leaderboard/achievement sign-in and in-app purchase service: it records
// what it was asked, reports a reward video as watched and answers every purchase as unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public static AdManager instance;
	public enum PageType { Menu, LvlSelection, InGame, PreLF, LC }
	// What the service was asked, oldest first; the host prints and clears it.
	public static readonly List<string> Requests = new List<string>();

	void Awake()
	{
		instance = this;
	}

	static void Asked(string what)
	{
		Requests.Add(what);
	}

	public void RunActions(PageType page, int value, int distance) => Asked($"RunActions {page} {value} {distance}");
	public void ShowMoreGames() => Asked("ShowMoreGames");
	public void ShowAchievements() => Asked("ShowAchievements");
	public void ShowLeaderBoards() => Asked("ShowLeaderBoards");

	public void ShowRewardVideoWithCallback(Action<bool> callback)
	{
		Asked("ShowRewardVideo: watched");
		callback(true);
	}

	public void BuyItem(int item, bool consumable, Action<bool> callback)
	{
		Asked($"BuyItem {item}: unpaid");
		callback?.Invoke(false);
	}
}
