/*
 * Builds the game's scenes and prefabs in code. Register files every prefab builder twice, once
 * under plain names and once under names prefixed "small/", and registers three scenes: "First"
 * holds only a StartScene object, while "BaseScene" and "BaseSceneSmall" share one builder and so
 * have the same layout. Within one RegisterPrefabs call, the object Host.RegisterPrefab returns
 * for each name is kept in a local and wired into later builders, so a Ninja under one prefix
 * points at the corpse, weapon and armor prefabs of that same prefix. BuildBaseScene lays out the
 * camera, GameManager with its five panels, buttons that name their handler methods, a 60-slot
 * level grid, the HUD, the store, the managers and four boundary triggers.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes and prefabs, wired as the Unity scene and prefab files would wire them. Art is blank;
/// sounds are clips of a set length.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The "" and "small/" passes build the same objects; only the registered names differ,
		// e.g. "Ninja" and "small/Ninja".
		RegisterPrefabs("");
		RegisterPrefabs("small/");
		Host.RegisterScene("First", () => new GameObject("StartScene").AddComponent<StartScene>());
		Host.RegisterScene("BaseScene", BuildBaseScene);
		Host.RegisterScene("BaseSceneSmall", BuildBaseScene);
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are offsets in the parent's frame; for
	/// example Node("TopCenter", g, 0, 2) sits 2 units above the ninja. Leaving parent null places
	/// the object at x, y in the world with z 0.
	/// </summary>
	public static GameObject Node(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		return g;
	}

	/// <summary>
	/// The clip is named after the object and lasts the given seconds; its sound plays from
	/// whatever the object's later scripts do with it.
	/// </summary>
	public static AudioSource Sound(GameObject g, float length, bool loop = false)
	{
		AudioSource source = g.AddComponent<AudioSource>();
		source.clip = new AudioClip(g.name, length);
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// The box is always 1 deep, so only width and height vary; trigger boxes detect overlap rather
	/// than block.
	/// </summary>
	public static Collider Box(GameObject g, float width, float height, bool trigger = false)
	{
		Collider box = g.AddComponent<Collider>();
		box.size = new Vector3(width, height, 1f);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The control is named by name and parented like any node; script and method say which method,
	/// by name, the control calls on which script when tapped.
	/// </summary>
	static T Control<T>(string name, GameObject parent, float x, float y, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T control = Node(name, parent, x, y).AddComponent<T>();
		control.scriptWithMethodToInvoke = script;
		control.methodToInvoke = method;
		return control;
	}

	static UIButton Button(string name, GameObject parent, float x, float y, MonoBehaviour script, string method, string text = null)
	{
		UIButton button = Control<UIButton>(name, parent, x, y, script, method);
		// Without text the label is the object's name, so "Play" reads "Play" while "StoreButton"
		// is given "Store".
		button.Text = text ?? name;
		return button;
	}

	static SpriteText Text(string name, GameObject parent, float x, float y, string text = "")
	{
		SpriteText label = Node(name, parent, x, y).AddComponent<SpriteText>();
		label.Text = text;
		return label;
	}

	static MenuPanel Panel(string name)
	{
		return Node(name).AddComponent<MenuPanel>();
	}

	/// <summary>
	/// Every effect gets the same 0.3 second sound plus the sound and animation scripts, so
	/// HitSpark, BloodSplatter and CoinEffect differ only in name.
	/// </summary>
	static GameObject Effect(string name)
	{
		GameObject effect = Node(name);
		Sound(effect, 0.3f);
		effect.AddComponent<SoundPrefab>();
		effect.AddComponent<Animation>();
		effect.AddComponent<RagePrefabAnimateAtStart>();
		return effect;
	}

	static Rigidbody Body(GameObject g, bool gravity = true)
	{
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.useGravity = gravity;
		return body;
	}

	/// <summary>
	/// Weapons float with gravity off inside a 0.6 by 0.6 box; the ConstantForce is created
	/// disabled and handed to the script as cf, and each hit spawns the given particle prefab.
	/// </summary>
	static GameObject Weapon<T>(string name, GameObject hitParticles) where T : ThrowingStar
	{
		GameObject weapon = Node(name);
		Body(weapon, false);
		Box(weapon, 0.6f, 0.6f);
		T star = weapon.AddComponent<T>();
		star.cf = weapon.AddComponent<ConstantForce>();
		star.cf.enabled = false;
		star.hitParticles = hitParticles;
		return weapon;
	}

	static GameObject Corpse(string name)
	{
		GameObject corpse = Node(name);
		DeadNinja dead = corpse.AddComponent<DeadNinja>();
		// The corpse's own sound is zero length; the scream is a separate one-second clip kept on
		// the script.
		Sound(corpse, 0f);
		dead.ninjaScreen = new AudioClip("Scream", 1f);
		dead.animatedBody = Node("Body", corpse).AddComponent<PackedSprite>();
		// Box returns the collider, so .gameObject hands the node on to Body, which gives the
		// Rigidbody; the halves sit 0.6 above and below centre and both fall under gravity.
		dead.topBody = Body(Box(Node("Top", corpse, 0f, 0.6f), 1f, 1f).gameObject);
		dead.bottomBody = Body(Box(Node("Bottom", corpse, 0f, -0.6f), 1f, 1f).gameObject);
		// bodyParts lists the same two bodies, top first.
		dead.bodyParts = new Rigidbody[] { dead.topBody, dead.bottomBody };
		return corpse;
	}

	static GameObject Armor(string name)
	{
		GameObject piece = Node(name);
		piece.AddComponent<ArmorPiece>();
		Body(piece);
		return piece;
	}

	static void RegisterPrefabs(string prefix)
	{
		// Every prefab name passes through this prefix, including the names the builders below
		// capture.
		Func<string, Func<GameObject>, GameObject> prefab = (name, build) => Host.RegisterPrefab(prefix + name, build);
		GameObject spark = prefab("HitSpark", () => Effect("HitSpark"));
		GameObject star = prefab("ThrowingStar", () => Weapon<ThrowingStar>("ThrowingStar", spark));
		GameObject pick = prefab("Pick", () => Weapon<Pick>("Pick", spark));
		GameObject horizontal = prefab("DeadNinjaHoriz", () => Corpse("DeadNinjaHoriz"));
		GameObject vertical = prefab("DeadNinjaVert", () => Corpse("DeadNinjaVert"));
		GameObject leftDown = prefab("DeadNinjaLeftDown", () => Corpse("DeadNinjaLeftDown"));
		GameObject rightDown = prefab("DeadNinjaRightDown", () => Corpse("DeadNinjaRightDown"));
		GameObject byStar = prefab("DeadNinjaByStar", () => Corpse("DeadNinjaByStar"));
		GameObject blood = prefab("BloodSplatter", () => Effect("BloodSplatter"));
		GameObject helmet = prefab("ArmorHelmet", () => Armor("ArmorHelmet"));
		GameObject armorBody = prefab("ArmorBody", () => Armor("ArmorBody"));
		GameObject armLeft = prefab("ArmorArmL", () => Armor("ArmorArmL"));
		GameObject armRight = prefab("ArmorArmR", () => Armor("ArmorArmR"));
		GameObject starDisplay = prefab("StarDisplay", () => Node("StarDisplay").AddComponent<PackedSprite>().gameObject);
		GameObject pickDisplay = prefab("PickDisplay", () => Node("PickDisplay").AddComponent<PackedSprite>().gameObject);
		GameObject coinEffect = prefab("CoinEffect", () => Effect("CoinEffect"));

		prefab("Ninja", () =>
		{
			GameObject g = Node("Ninja");
			g.layer = 9;
			Box(g, 1.5f, 2.5f);
			Ninja ninja = g.AddComponent<Ninja>();
			ninja.body = Node("Body", g).AddComponent<PackedSprite>();
			ninja.animationNames = new[] { "idle" };
			ninja.armorAnimationNames = new[] { "armor1", "armor2", "armor3" };
			ninja.deadNinjaHorizPrefab = horizontal;
			ninja.deadNinjaVertPrefab = vertical;
			ninja.deadNinjaLeftDownPrefab = leftDown;
			ninja.deadNinjaRightDownPrefab = rightDown;
			ninja.deadNinjaByStarPrefab = byStar;
			ninja.bloodSplatterPrefab = blood;
			// weapons and displayWeaponPrefab are read as parallel arrays: index 0 is the throwing
			// star, index 1 the pick.
			ninja.weapons = new[] { star, pick };
			ninja.displayWeaponPrefab = new[] { starDisplay, pickDisplay };
			ninja.armorHelmetPrefab = helmet;
			ninja.armorBodyPrefab = armorBody;
			ninja.armorArmLPrefab = armLeft;
			ninja.armorArmRPrefab = armRight;
			ninja.armorHelmetPos = Node("HelmetPos", g, 0f, 1f).transform;
			ninja.armorBodyPos = Node("BodyPos", g).transform;
			ninja.armorArmLPos = Node("ArmLPos", g, -0.6f, 0f).transform;
			ninja.armorArmRPos = Node("ArmRPos", g, 0.6f, 0f).transform;
			ninja.weaponAttachPosition = Node("WeaponAttach", g, 0.5f, 0f).transform;
			// The slot weapons wait outside the ninja's box so that they leave it when fired.
			ninja.weaponTopCenterLocation = Node("TopCenter", g, 0f, 2f).transform;
			ninja.weaponBottomCenterLocation = Node("BottomCenter", g, 0f, -2f).transform;
			ninja.weaponLeftMidLocation = Node("LeftMid", g, -1.5f, 0f).transform;
			ninja.weaponRightMidLocation = Node("RightMid", g, 1.5f, 0f).transform;
			return g;
		});
		prefab("Coin", () =>
		{
			GameObject g = Node("Coin");
			// The coin box is a trigger, so it senses contact without stopping weapons.
			Box(g, 1f, 1f, true);
			g.AddComponent<Coin>().effectPrefab = coinEffect;
			return g;
		});
		prefab("HintArrow", () =>
		{
			GameObject g = Node("HintArrow");
			HintArrow arrow = g.AddComponent<HintArrow>();
			arrow.sprite = Node("Arrow", g).AddComponent<PackedSprite>();
			// Only the arrow sprite gets a Renderer; the number text does not.
			arrow.sprite.gameObject.AddComponent<Renderer>();
			arrow.spriteText = Node("Number", g).AddComponent<SpriteText>();
			return g;
		});
		prefab("HelpSwipe", () =>
		{
			GameObject g = Node("HelpSwipe");
			HelpSwipe help = g.AddComponent<HelpSwipe>();
			help.psHand = Node("Hand", g).AddComponent<PackedSprite>();
			help.psArrow = Node("Arrow", g).AddComponent<PackedSprite>();
			help.handAnim = help.psHand.gameObject.AddComponent<Animation>();
			help.arrowAnim = help.psArrow.gameObject.AddComponent<Animation>();
			return g;
		});
		prefab("BambooPiece", () =>
		{
			GameObject g = Node("BambooPiece");
			Box(g, 6f, 1f);
			g.AddComponent<BambooPiece>();
			return g;
		});
		prefab("DirectionalForce", () =>
		{
			GameObject g = Node("DirectionalForce");
			// The force area is an 8 by 4 trigger, so objects pass through it.
			Box(g, 8f, 4f, true);
			g.AddComponent<DirectionalForce>();
			return g;
		});
	}

	static void BuildBaseScene()
	{
		GameObject cameraObject = Node("Camera");
		// The camera sits 10 units back along z, facing the z = 0 plane where every Node is
		// placed.
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<SetScreenOrtho>();

		GameObject managerObject = Node("GameManager");
		// This 60-second clip loops on the GameManager object itself, apart from the separate 0.2
		// second button sound.
		Sound(managerObject, 60f, true);
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.buttonSound = Node("ButtonSound");
		Sound(manager.buttonSound, 0.2f);
		manager.mainMenuPanel = Panel("MainMenu");
		manager.chapterSelectPanel = Panel("ChapterSelect");
		manager.levelSelectPanel = Panel("LevelSelect");
		manager.ingameHUDPanel = Panel("InGameHUD");
		manager.storePanel = Panel("Store");

		GameObject main = manager.mainMenuPanel.gameObject;
		Button("Play", main, 0f, 4f, manager, "PlayPressed");
		Button("StoreButton", main, 0f, 1f, manager, "StorePressed", "Store");
		Button("MoreGames", main, 0f, -2f, manager, "MoreGamesPressed", "More Games");
		Button("Quit", main, 0f, -5f, manager, "QuitPressed");
		// The sound toggle is a two-state control, also bound by method name to the manager.
		manager.soundToggle = Control<UIStateToggleBtn>("Sound", main, 6f, -12f, manager, "ToggleSound");

		GameObject chapters = manager.chapterSelectPanel.gameObject;
		for (int i = 1; i <= 3; i++)
		{
			// Slots go down by 5 from 8: i = 1, 2, 3 gives y = 3, -2, -7, and the handlers are
			// named "Chapter1Pressed" to "Chapter3Pressed".
			ChapterButton chapter = Node("ChapterSlot" + i, chapters, 0f, 8f - 5f * i).AddComponent<ChapterButton>();
			// Chapter n opens once the chapters before it count 60 unlocked levels.
			chapter.chapterNumber = i - 1;
			chapter.chapterButton = Button("Chapter" + i, chapter.gameObject, 0f, 0f, manager, "Chapter" + i + "Pressed", "Chapter " + i);
		}
		Button("ChapterBack", chapters, -6f, -12f, manager, "ChapterSelectBack", "Back");

		GameObject levels = manager.levelSelectPanel.gameObject;
		ScrollDots dots = Node("ScrollDots", levels, 0f, -10f).AddComponent<ScrollDots>();
		dots.scrollList = Node("LevelList", levels).AddComponent<UIScrollList>();
		// Three pages, each snapped to as one item of the scroll list, with one dot per page.
		dots.snapItems = new GameObject[3];
		dots.dots = new PackedSprite[3];
		for (int page = 0; page < 3; page++)
		{
			// Pages sit 25 units apart along x inside the list: 0, 25 and 50.
			dots.snapItems[page] = Node("Page" + (page + 1), dots.scrollList.gameObject, 25f * page, 0f);
			// The dots sit at x = -1, 0 and 1 under the ScrollDots object.
			dots.dots[page] = Node("Dot" + (page + 1), dots.gameObject, page - 1f, 0f).AddComponent<PackedSprite>();
			for (int i = 0; i < 20; i++)
			{
				int index = page * 20 + i;
				// Four columns by five rows, 4 units apart; for example page 1, i = 5 gives index
				// 25, named "LevelSlot26", at column 1, row 1, i.e. x = -2, y = 4.
				GameObject slot = Node("LevelSlot" + (index + 1), dots.snapItems[page], -6f + 4f * (i % 4), 8f - 4f * (i / 4));
				// The button is made with no script because its LevelButton does not exist yet;
				// the next lines add it and then point the button's handler at it.
				UIButton button = Button("Level" + (index + 1), slot, 0f, 0f, null, "LevelPressed");
				LevelButton level = button.gameObject.AddComponent<LevelButton>();
				level.levelIndex = index;
				level.levelButton = button;
				button.scriptWithMethodToInvoke = level;
				button.gameObject.AddComponent<AndroidButtonActiveFix>();
			}
		}
		Button("LevelBack", levels, -6f, -12f, manager, "LevelSelectBack", "Back");

		GameObject hudObject = manager.ingameHUDPanel.gameObject;
		InGameHUD hud = hudObject.AddComponent<InGameHUD>();
		// The score text carries its own GameUIScore script, while swipe and star texts are handed
		// to the HUD.
		hudObject.AddComponent<GameUIScore>().spriteText = Text("Score", hudObject, -6f, 13f, "0");
		hud.swipeText = Text("Swipes", hudObject, 0f, 13f);
		hud.coinText = Text("Stars", hudObject, 6f, 13f);
		hud.starSound = Node("StarSound", hudObject);
		Sound(hud.starSound, 0.5f);
		Button("Pause", hudObject, -7f, -13f, hud, "PausePressed");
		Button("Hint", hudObject, -2.5f, -13f, hud, "HintPressed");
		Button("Restart", hudObject, 2.5f, -13f, hud, "RestartPressed");
		Button("Menu", hudObject, 7f, -13f, hud, "MenuPressed");
		// The pause and complete panels are children of the HUD object, so activating or hiding
		// the HUD's hierarchy covers them too.
		hud.pausePanel = Node("PausePanel", hudObject);
		Text("PausedText", hud.pausePanel, 0f, 0f, "Paused");
		hud.completePanel = Node("CompletePanel", hudObject);
		hud.completeText = Text("CompleteText", hud.completePanel, 0f, 2f);
		Button("Next", hud.completePanel, 0f, -2f, hud, "NextPressed");

		GameObject storeObject = manager.storePanel.gameObject;
		StoreManager store = storeObject.AddComponent<StoreManager>();
		store.text = Text("HintCount", storeObject, 0f, 8f);
		// This button calls its handler on the StoreManager, unlike the Back button, which goes to
		// the GameManager.
		store.iPhoneUnlockButton = Button("UnlockAll", storeObject, 0f, 3f, store, "BuyUnlockLevelsWithHintsPressed", "Unlock all levels: 20 hints");
		store.androidHintButton = Button("Buy10Hints", storeObject, 0f, -1f, null, "Buy10HintsPressed", "Buy 10 hints");
		Button("StoreBack", storeObject, -6f, -12f, manager, "ChapterSelectBack", "Back");

		Node("SoundManager").AddComponent<SoundManager>();
		Node("ScoreManager").AddComponent<ScoreManager>();
		GameObject trail = Node("TouchTrail");
		trail.AddComponent<TrailRenderer>();
		TouchTrail touchTrail = trail.AddComponent<TouchTrail>();
		// The trail component is fetched back from the object it was just added to and given to
		// TouchTrail, which in turn goes to the NinjaManager.
		touchTrail.trail = trail.GetComponent<TrailRenderer>();
		Node("NinjaManager").AddComponent<NinjaManager>().touchTrail = touchTrail;
		Node("AdController").AddComponent<AdController>();
		Node("IAPController").AddComponent<IAPController>();
		Node("Flurry").AddComponent<Flurry>();
		Node("GameController").AddComponent<GameController>();
		GameObject fps = Node("FPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<FrameRateCounter>();
		// Weapons that leave the play area are removed.
		Box(Node("StrayLeft", null, -14f, 0f), 2f, 60f, true).gameObject.AddComponent<DestroyStrayWeapons>();
		// Side strips are 2 wide and 60 tall at x = ±14; top and bottom strips are 40 wide and 2
		// tall at y = ±19, so the four triggers frame the play area.
		Box(Node("StrayRight", null, 14f, 0f), 2f, 60f, true).gameObject.AddComponent<DestroyStrayWeapons>();
		Box(Node("StrayTop", null, 0f, 19f), 40f, 2f, true).gameObject.AddComponent<DestroyStrayWeapons>();
		Box(Node("StrayBottom", null, 0f, -19f), 40f, 2f, true).gameObject.AddComponent<DestroyStrayWeapons>();
		// This marker object has iOS turned off on its SkuSpecific script.
		Node("AndroidOnly").AddComponent<SkuSpecific>().iOS = false;
		Node("GameCenter").AddComponent<GameCenterOnly>();
	}
}
