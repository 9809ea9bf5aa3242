// A track scene: the race prefab with its camera, HUD and NGUI objects, the
// player's car, and the track itself with its road, terrain, checkpoints, pick-ups and speed camera.
// The road runs north along z from the start line; checkpoints stand across it every 200 m.
using System;
using System.Reflection;
using UnityEngine;

public static class Track
{
	public const float Length = 1000;

	static GameObject Box(Transform parent, string name, Vector3 pos, Vector3 size, bool trigger, params Type[] components)
	{
		GameObject go = Scenes.Make(parent, name, components);
		go.transform.position = pos;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	public static void Build()
	{
		new GameObject("SpawnPersistents", typeof(SpawnPersistents));
		new GameObject("Achievements", typeof(Achievements));

		// The race prefab: music, the camera with the race's GUI, and the NGUI heads-up display.
		GameObject prefab = new GameObject("GamePrefab", typeof(AudioSource));
		GameObject cam = Scenes.Make(prefab.transform, "Camera", typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		GameGUI gui = cam.AddComponent<GameGUI>();
		gui.introSource = cam.AddComponent<AudioSource>();
		Scenes.Fill(gui);
		cam.AddComponent<CarCamera>().enabled = false;
		Scenes.Fill(cam.AddComponent<TutorialGUI>());
		cam.AddComponent<CountdownHUD>();

		GameObject ui = Scenes.Make(prefab.transform, "UI_WELBELIX", typeof(AudioSource));
		Transform u = ui.transform;
		foreach (string b in new[] { "Anchor - Bottom Left/ButtonLeft", "Anchor - Bottom Left/ButtonRight", "Anchor - Bottom Right/ButtonGas", "Anchor - Bottom Right/ButtonBack", "Anchor - Bottom Right/ButtonBoost" })
			Scenes.Make(u, "MobileButtons/" + b, typeof(BoxCollider));
		Scenes.Make(u, "MobileButtons/Anchor - Bottom Left", typeof(UIAnchor));
		Scenes.Make(u, "MobileButtons/Anchor - Bottom Right", typeof(UIAnchor));
		Scenes.Make(u, "MobileButtons/Camera", typeof(Camera));
		Scenes.Make(u, "NewHUD/Anchor_TopLeft", typeof(UIAnchor));
		foreach (string b in new[] { "Button_menu", "ChangeCamera", "ResetCar", "Sprite (BG_hud_top_bar_left)" }) Scenes.Make(u, "NewHUD/Anchor_TopLeft/" + b, typeof(UISprite));
		Scenes.Make(u, "NewHUD/Anchor_BottomRight", typeof(UIAnchor));
		Scenes.Make(u, "NewHUD/Button_A10", typeof(UISprite));
		foreach (string b in new[] { "Button_A10", "Facebook", "Twitter" }) Scenes.Make(u, "FinishScreen/" + b, typeof(UISprite));
		NGUIhooks hooks = ui.AddComponent<NGUIhooks>();
		hooks.finishScreen = Scenes.Make(u, "FinishScreen", typeof(UIPanel)).GetComponent<UIPanel>();
		hooks.OptionsTiltOFF = Scenes.Make(u, "PauseScreen/Tilt/OptionsTiltOFF", typeof(UISprite)).GetComponent<UISprite>();
		hooks.OptionsMusicOFF = Scenes.Make(u, "PauseScreen/Music/OptionsMusicOFF", typeof(UISprite)).GetComponent<UISprite>();
		Scenes.Make(u, "PauseScreen/Tilt", typeof(UICheckbox));
		Scenes.Make(u, "PauseScreen/Music", typeof(UICheckbox));
		hooks.pauseScreen = Scenes.Make(u, "PauseScreen", typeof(UIPanel)).GetComponent<UIPanel>();
		GameObject pickupText = Scenes.Make(u, "pickupMessageText", typeof(UILabel), typeof(PickupMessageTween));
		foreach (Type t in new[] { typeof(TweenScale), typeof(TweenColor), typeof(TweenScale), typeof(TweenColor), typeof(TweenColor) }) ((Behaviour)pickupText.AddComponent(t)).enabled = false;
		hooks.pickupMessageText = pickupText.GetComponent<UILabel>();
		hooks.pickupMessageTween = pickupText.GetComponent<PickupMessageTween>();
		hooks.driftMessageText = Scenes.Make(u, "driftMessageText", typeof(UILabel), typeof(DriftMessageTween)).GetComponent<UILabel>();
		hooks.driftMessageTween = hooks.driftMessageText.GetComponent<DriftMessageTween>();
		hooks.textMessage = Scenes.Make(u, "textMessage", typeof(UILabel)).transform;
		hooks.fireWorksAnchors = new[] { hooks.finishScreen.transform };
		// The finish, just-finished and pause widgets sit in their panels, which start hidden.
		Place(hooks, "FinishScreen/", "FinishScreen_Time", "FinishScreen_CreditsEarned", "Label_CreditsNewEarned", "BronzeTime", "SilverTime", "GoldTime", "bronzeMedal", "silverMedal", "goldMedal",
			"FinishScreen_TotalCredits", "FinishScreen_BestTime", "FinishScreen_BestTimeIcon", "FinishScreen_MedalSprite", "finishScreen1Next", "finishScreen1Retry", "finishScreen2Garage", "finishScreen2Retry");
		Place(hooks, "JustFinished/", "Finished", "FinishedBG", "FinishedFlags");
		Place(hooks, "PauseScreen/", "OptionsSoundOFF", "OptionsSoundON");
		Place(hooks, "PauseScreen/Tilt/", "OptionsTiltON");
		Place(hooks, "PauseScreen/Music/", "OptionsMusicON");
		Scenes.Fill(hooks, 1, "*");
		// The minimap's corners: the locators of the track's two corners.
		hooks.Locator1.transform.localPosition = new Vector3(-100, -100, 0);
		hooks.Locator2.transform.localPosition = new Vector3(100, 100, 0);
		// Shown only when the race turns them on.
		hooks.wrongWay.enabled = hooks.flamesLeft.enabled = hooks.flamesRight.enabled = hooks.photoFlash.enabled = hooks.FinishScreen_BestTime.enabled = hooks.FinishScreen_BestTimeIcon.enabled = false;
		hooks.FinishScreen_BestTime.text = "NEW BEST TIME!";
		// Each toggle's pair shows one sprite: sound and music on, tilt off.
		foreach (UISprite off in new[] { hooks.OptionsSoundOFF, hooks.OptionsMusicOFF, hooks.OptionsTiltON }) off.gameObject.SetActive(false);

		// The player's car on the start line.
		GameObject car = new GameObject("PlayerCar");
		car.tag = "Player";
		car.transform.position = new Vector3(0, 0.7f, 0);
		car.AddComponent<Rigidbody>().mass = 1200;
		car.AddComponent<AudioSource>();
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.4f, 4);
		foreach (Type t in new[] { typeof(SoundController), typeof(PlayerCar), typeof(Car), typeof(CarInput), typeof(CrashController), typeof(RecordCar) })
			Scenes.Fill(car.AddComponent(t), 1, "particles");
		Scenes.Make(car.transform, "Body", typeof(MeshRenderer));

		// The track: road, terrain beside it, checkpoints, the finish, pick-ups, speed camera.
		GameObject track = new GameObject("Track");
		Box(track.transform, "Road", new Vector3(0, -0.5f, Length / 2), new Vector3(20, 1, Length + 100), false);
		Box(track.transform, "Terrain", new Vector3(-40, -0.5f, Length / 2), new Vector3(60, 1, Length + 100), false);
		Box(track.transform, "Edge", new Vector3(10.5f, 0.5f, Length / 2), new Vector3(1, 1, Length), false).layer = LayerMask.NameToLayer("Edge");
		for (int i = 1; i < 5; i++) Box(track.transform, "Checkpoints/Checkpoint" + i, new Vector3(0, 1, i * Length / 5), new Vector3(20, 4, 1), true);
		Box(track.transform, "Finish", new Vector3(0, 1, Length), new Vector3(20, 4, 1), true);
		// One of each type, and a second cash pick-up 20 m after the first, so two in a row count up.
		PickupType[] types = { PickupType.Credits, PickupType.Nitro, PickupType.Special, PickupType.Credits };
		Vector3[] places = { new Vector3(0, 1, 250), new Vector3(3, 1, 400), new Vector3(-3, 1, 550), new Vector3(0, 1, 270) };
		for (int n = 0; n < types.Length; n++)
		{
			GameObject pickup = Box(track.transform, "Pickups/" + types[n] + n, places[n], new Vector3(1.5f, 2, 1.5f), true, typeof(Pickup));
			pickup.GetComponent<Pickup>().pickupType = types[n];
			Scenes.Fill(pickup.GetComponent<Pickup>());
			Scenes.Make(pickup.transform, "Graphic", typeof(MeshRenderer));
		}
		Box(track.transform, "ToiletMesh", new Vector3(6, 1, 300), new Vector3(1, 2, 1), false);
		Box(track.transform, "SpeedCamera", new Vector3(0, 1, 450), new Vector3(20, 4, 1), true, typeof(Speedlight));
		new GameObject("WorldPosForLocator1").transform.position = new Vector3(-50, 0, 0);
		new GameObject("WorldPosForLocator2").transform.position = new Vector3(50, 0, Length);
	}

	// Fields of the hooks named `names`, made under `panel`.
	static void Place(NGUIhooks hooks, string panel, params string[] names)
	{
		foreach (string name in names)
		{
			FieldInfo f = typeof(NGUIhooks).GetField(name);
			GameObject go = Scenes.Make(hooks.transform, panel + name, f.FieldType == typeof(GameObject) ? new Type[0] : new[] { f.FieldType });
			f.SetValue(hooks, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType));
		}
	}

	// The car collides with an object at a speed, as the physics would report it.
	public static void Hit(GameObject other, float speed)
	{
		GameObject car = GameObject.FindGameObjectWithTag("Player");
		Physics.Collide(car.GetComponent<Collider>(), other.GetComponent<Collider>(), car.transform.forward * speed, -car.transform.forward);
	}

	// The track throws the car up, as a ramp does.
	public static void Jump(float speed)
	{
		Rigidbody body = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
		body.transform.position += Vector3.up * 0.1f;
		body.velocity += Vector3.up * speed;
	}
}
