// The Menu and "Game" scenes and the Resources prefabs, built in code as the engine would load
// them from the project's files. Art is absent: materials without textures, sprites without pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Game", Game);
		for (int i = 1; i <= 20; i++) { int n = i; Engine.RegisterPrefab("SportCar" + n, () => SportCar(n)); }
		for (int i = 1; i <= 16; i++) { int n = i; Engine.RegisterPrefab("Prefabs/Vehicle" + n, () => Vehicle(n)); }
		Engine.RegisterPrefab("Coinset", Coinset);
		Engine.RegisterPrefab("Booster", Booster);
		Engine.RegisterPrefab("Coinobj", () => { var g = Obj("Coinobj"); Add<Disableit>(g).Timedelay = 0.5f; return g; });
		Engine.RegisterPrefab("Checkpoint", () => Gate("Checkpoint", "Checkpoint"));
		Engine.RegisterPrefab("MultiplayerCheckpoint", () => Gate("MultiplayerCheckpoint", "Multiplayercheckpoint"));
	}

	// --- Menu ---

	static void Menu()
	{
		var canvas = Obj("Canvas");
		var menu = Add<Menupage>(Obj("Menupage", canvas));
		Fill(menu);
		menu.AudiosourceMenu.AddComponent<AudioSource>().clip = new AudioClip("Menumusic", 90);
		menu.AudiosourceMenu.GetComponent<AudioSource>().loop = true;
		Hide(menu.Fadeobj);
		Add<Disableit>(menu.Fadeobj).Timedelay = 1;
		Add<Buttonanim>(Obj("Playbutton", menu.gameObject)).delayvalue = 0.5f;

		Fill(Add<Modeselectionpage>(Obj("Modeselectionpage", canvas)));
		Fill(Add<Daynightmodeselection>(Obj("Daynightmodeselection", canvas)));
		var missions = Add<Missionselectionpage>(Obj("Missionselectionpage", canvas));
		missions.Totallocks = Enumerable.Range(1, 15).Select(i => Obj("Lock" + i, missions.gameObject)).ToList();
		Fill(missions);
		Fill(Add<Settingspage>(Obj("Settingspage", canvas)));
		var store = Add<Storepage>(Obj("Storepage", canvas));
		Fill(store);
		Add<Checkunlockbutton>(Obj("Unlockbikesbutton", store.gameObject))._Currentbuttonstatus = Checkunlockbutton.Buttonstats.unlockallbikes;
		Add<Checkunlockbutton>(Obj("Unlockchallengesbutton", store.gameObject))._Currentbuttonstatus = Checkunlockbutton.Buttonstats.unlockallchallenges;
		Fill(Add<Upgradepage>(Obj("Upgradepage", canvas)));
		Fill(Add<Profilepage>(Obj("Profilepage", canvas)));
		Add<AdManager>(Obj("AdManager"));
	}

	// --- Game ---

	static void Game()
	{
		// The scene's own lighting, a day sky; UIcontrol turns it to night.
		RenderSettings.ambientLight = new Color(0.8f, 0.8f, 0.8f);
		RenderSettings.fogColor = new Color(0.75f, 0.85f, 0.95f);
		RenderSettings.skybox = new Material("Daysky");
		var loop = Add<Loopcontrol>(Obj("Loopcontrol"));
		loop.Alltracks = Enumerable.Range(1, 3).Select(Track).ToArray();
		Add<Createplayer>(Obj("Createplayer", null, new Vector3(0, 0, 0)));
		Add<CreateAIplayer>(Obj("CreateAIplayer", null, new Vector3(3, 0, 0)));

		var path = Add<iTweenPath>(Obj("Path"));
		path.pathName = "Path";
		path.nodes.AddRange(new[] { new Vector3(-25, 15, -60), new Vector3(20, 10, -35), new Vector3(0, 6, -12) });
		var cam = Add<Camfollow>(Obj("Camfollow", null, new Vector3(-25, 15, -60)));
		cam.Lookobj = Obj("Lookobj", null, new Vector3(0, 1, 0)).transform;
		Fill(cam, "Player");
		Hide(cam.Boostereffect);

		var canvas = Obj("Canvas");
		var ui = Add<UIcontrol>(Obj("UIcontrol", canvas));
		ui.Allmissions = Enumerable.Range(0, 15).Select(Mission).ToArray();
		ui.Allclips = new[] { new AudioClip("Racemusic", 120), new AudioClip("Resultsmusic", 8) };
		ui.Nightcolor = new Color(0.1f, 0.1f, 0.25f);
		ui.Nightfogcolor = new Color(0.05f, 0.05f, 0.15f);
		ui.Directionlightcolor = new Color(0.3f, 0.3f, 0.5f);
		Fill(ui);
		ui.Boosterfillimg.fillAmount = 0;
		foreach (GameObject g in new[] { ui.Pauseset, ui.Resumpageset, ui.Levelcompleteset, ui.Missionobj, ui.Missiontimerobj,
			ui.Glasseffectimage, ui.Camerahelpobj, ui.Tiltcontrolbutton, ui.Arrowcontrolbutton, ui.Tiltcontrols, ui.Arrowkeycontrols,
			ui.Countdownset, ui.Experttextobj, ui.Multiplayertextobj })
			Hide(g);
		// Score popups and the exclamation hide themselves after a moment.
		foreach (GameObject g in ui.Scoretexts.Select(t => t.gameObject).Append(ui.Experttextobj))
		{
			Hide(g);
			Add<Disableit>(g).Timedelay = 1;
		}
		ui.Experttext.transform.parent = ui.Experttextobj.transform;
		ui.Multiplayertext.transform.parent = ui.Multiplayertextobj.transform;
		ui.Countdownimg.transform.parent = ui.Countdownset.transform;
		ui.Missiontimershowtext.transform.parent = ui.Missiontimerobj.transform;
		ui.MissionText.transform.parent = ui.Missionobj.transform;
		ui.Resumeimage.transform.parent = ui.Resumpageset.transform;
		foreach (Text t in new[] { ui.Collectedcoins, ui.Travelleddistance, ui.Overtakecounttext, ui.Totalcoins })
			t.transform.parent = ui.Levelcompleteset.transform;

		Fill(Add<AIvehilcecontrol>(Obj("AIvehilcecontrol")), "Playerobj");
		Add<Coinpool>(Obj("Coinpool"));
		Add<AdManager>(Obj("AdManager"));
	}

	static UIcontrol.Missiondata Mission(int i) => new UIcontrol.Missiondata
	{
		Currentmissintype = (UIcontrol.Missiondata.Missiontype)(i % 5),
		Missiontime = 20 + 5 * i,
		Cointargetvalue = 5 + 5 * i,
		Distancevalue = 100 + 20 * i,
		Overtakevalue = 1 + i / 5,
		Checkpointdistance = 60 + 20 * i,
		Noofstunts = 1 + i / 5,
		Missionrewardvalue = 100 + 50 * i,
	};

	// A road piece 2000 long: the road, its side walls, and the trigger that asks for the next piece.
	static GameObject Track(int n)
	{
		var piece = Obj("Track" + n);
		Hide(piece);
		var road = Obj("Road", piece, new Vector3(0, -0.5f, 1000));
		road.tag = "Base";
		Box(road, Vector3.zero, new Vector3(14, 1, 2200));
		foreach (int side in new[] { -1, 1 })
		{
			var wall = Obj(side < 0 ? "Leftwall" : "Rightwall", piece, new Vector3(side * 7.5f, 1, 1000));
			wall.layer = 13;
			Box(wall, Vector3.zero, new Vector3(2, 2, 2200));
		}
		var trigger = Obj("Trigger", piece, new Vector3(0, 5, 1000));
		trigger.tag = "Attachtrack";
		Box(trigger, Vector3.zero, new Vector3(14, 20, 1), true);
		Add<Trackpiece>(piece).Triggerobj = trigger;
		var arrow = Obj("Arrow", piece, new Vector3(0, 0.01f, 50));
		Add<Renderer>(arrow);
		Add<ArrowPanelAnimation>(arrow).AnimationSpeed = 0.5f;
		return piece;
	}

	// --- prefabs ---

	// The bike: player control and the computer rider on one car; Createplayer and CreateAIplayer
	// remove the one they don't use.
	static GameObject SportCar(int n)
	{
		var car = Obj("SportCar" + n);
		car.tag = "Player";
		Add<Rigidbody>(car).mass = 200;
		Box(car, new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 4));
		var player = Add<Gamecontrol>(car);
		player.Maxspeed = 50 + n;
		Fill(player);
		player.Playervoiceclips = Clips("Voice", 12);
		player.Fpsviewobj.transform.localPosition = new Vector3(0, 1.2f, 0.3f);
		foreach (GameObject g in player.Coineffect)
			Add<Disableit>(g).Timedelay = 0.5f;
		foreach (GameObject g in player.Coineffect.Concat(player.Allwheelparticles.Select(t => t.gameObject)).Append(player.Shieldobj))
			Hide(g);
		var ai = Add<AIcontrol>(car);
		Fill(ai);
		ai.RaycastForward.transform.localPosition = new Vector3(0, 0.75f, 2.2f);
		ai.RaycastLeft.transform.localPosition = new Vector3(-2, 0.75f, 2.2f);
		ai.RaycastRight.transform.localPosition = new Vector3(2, 0.75f, 2.2f);
		var mirror = Add<RearLookAt>(Obj("Mirror", car, new Vector3(0, 1.4f, 1)));
		mirror.target = Obj("Mirrortarget", car, new Vector3(0, 1, -10)).transform;
		var shadow = Add<Followcam>(Obj("Shadow", car));
		shadow.Playeobj = car;
		shadow.Height = 0.05f;
		return car;
	}

	// Traffic: the car is child 0; 5 to 8 are heavy, 13 and 14 carry a ramp, 16 is a police car.
	static GameObject Vehicle(int n)
	{
		bool heavy = n >= 5 && n <= 8, ramp = n == 13 || n == 14;
		var root = Obj("Vehicle" + n);
		var body = Obj("Car", root);
		body.layer = 12;
		var rb = Add<Rigidbody>(body);
		rb.mass = heavy ? 5000 : 1000;
		Box(body, new Vector3(0, heavy ? 1.5f : 0.8f, 0), heavy ? new Vector3(2.4f, 3, 8) : new Vector3(2, 1.6f, 4.5f));
		var car = Add<MovingAICar>(body);
		car.Bodyobj = body;
		var trigger = Obj(heavy ? "ScoretriggerHeavy" : "Scoretrigger", body, new Vector3(0, 1, heavy ? 4 : 2.25f));
		trigger.tag = "Scoretrigger";
		trigger.layer = 2;
		Box(trigger, Vector3.zero, new Vector3(7, 2, 1), true);
		car.Scoretriggerobj = trigger;
		if (ramp)
		{
			// A ramp behind the car, 15 degrees up, as wide as the car.
			var r = Obj("Ramp", body, new Vector3(0, -0.5f, -6.5f));
			r.transform.localEulerAngles = new Vector3(-15, 0, 0);
			r.tag = "Ramp";
			Add<Rigidbody>(r).isKinematic = true;
			Box(r, Vector3.zero, new Vector3(2, 2, 6));
			car.Rampobj = r;
		}
		Fill(car, n == 16 ? new[] { "Rampobj" } : new[] { "Rampobj", "Siresound" });
		car.Raycastobj.transform.localPosition = new Vector3(0, 1, heavy ? 4.2f : 2.4f);
		Add<Renderer>(car.CarBody);
		return root;
	}

	static GameObject Coinset()
	{
		var set = Obj("Coinset");
		Add<Rigidbody>(set).useGravity = false;
		var coins = Add<Coinset>(set);
		coins._Coinsetrigidbody = set.GetComponent<Rigidbody>();
		coins.Allcoins = Enumerable.Range(0, 10).Select(i =>
		{
			var coin = Obj("Coin" + i, set, new Vector3(0, 1, i * 5));
			coin.tag = "Coin";
			coin.layer = 2;
			Box(coin, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), true);
			Add<RotateScript>(coin);
			return coin;
		}).ToArray();
		coins.Allanimators = coins.Allcoins.Select(c => Add<Animator>(c)).ToArray();
		return set;
	}

	static GameObject Booster()
	{
		var item = Obj("Booster");
		item.layer = 2;
		Add<Rigidbody>(item).useGravity = false;
		Box(item, Vector3.zero, new Vector3(2, 2, 2), true);
		var check = Add<Checkbooster>(item);
		check._Currentboosterrigidbody = item.GetComponent<Rigidbody>();
		check.Boosterobj = Obj("Boosterobj", item);
		check.Magnetobj = Obj("Magnetobj", item);
		return item;
	}

	static GameObject Gate(string name, string tag)
	{
		var gate = Obj(name);
		gate.tag = tag;
		gate.layer = 2;
		Box(gate, new Vector3(0, 5, 0), new Vector3(30, 20, 2), true);
		return gate;
	}

	// --- building helpers ---

	static GameObject Obj(string name, GameObject parent = null, Vector3 at = default)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = at;
		return g;
	}

	static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

	static void Hide(GameObject g) => g.SetActive(false);

	static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
	{
		var box = g.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip(name + i, 2)).ToArray();

	// Fills the script's unset public fields as its scene file would hold them: each object or
	// engine component gets a child of the field's name (one that is already there is reused),
	// arrays get three, lists start empty, clips, sprites and materials are blank assets.
	static void Fill(MonoBehaviour script, params string[] except)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (except.Contains(f.Name) || f.IsDefined(typeof(HideInInspector))) continue;
			object value = f.GetValue(script);
			Type t = f.FieldType;
			if (t.IsArray && (value == null || ((Array)value).Length == 0) && Part(t.GetElementType(), script, f.Name + "0") != null)
			{
				Array array = Array.CreateInstance(t.GetElementType(), t.GetElementType() == typeof(AudioClip) ? 4 : 3);
				for (int i = 0; i < array.Length; i++) array.SetValue(Part(t.GetElementType(), script, f.Name + i), i);
				f.SetValue(script, array);
			}
			else if (value == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(script, Activator.CreateInstance(t));
			else if (value == null || (value is UnityEngine.Object o && !o))
				f.SetValue(script, Part(t, script, f.Name));
		}
	}

	static object Part(Type t, MonoBehaviour owner, string name)
	{
		if (t == typeof(AudioClip)) return new AudioClip(name, 2);
		if (t == typeof(Sprite)) return new Sprite(name);
		if (t == typeof(Material)) return new Material(name);
		bool engineComponent = typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly
			&& !typeof(Rigidbody).IsAssignableFrom(t) && !typeof(BoxCollider).IsAssignableFrom(t);
		if (t != typeof(GameObject) && !engineComponent) return null;
		Transform existing = null;
		for (int i = 0; i < owner.transform.childCount; i++)
			if (owner.transform.GetChild(i).name == name) existing = owner.transform.GetChild(i);
		GameObject g = existing != null ? existing.gameObject : Obj(name, owner.gameObject);
		if (t == typeof(GameObject)) return g;
		if (t == typeof(Transform)) return g.transform;
		return typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(t).Invoke(g, null)
			?? typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(g, null);
	}
}
