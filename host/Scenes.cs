/*
 * Builds every scene of the game in code and registers each with Engine under its index. Scene 0
 * makes the persistent managers and shared prefabs, 1 the splash and StartLevel the 3D main menu.
 * Each index up to Credits is a level, followed by credits and a camera-only store. Chained
 * extension helpers each add one component and hand back the GameObject, so a whole object is one
 * expression. Prefabs keeps templates in static fields that MainMenu and Level read, so those stay
 * null until scene 0's builder has run. Level builds a common base, then Props adds extras chosen
 * by the name LevelName gives the scene.
 */
using System;
using UnityEngine;

// The game's scenes and prefabs, built in code as the editor would have saved them
public static class Scenes {
	/// <summary>
	/// Levels fill the indices between StartLevel and Credits, 3 to 58, which LevelName numbers 001
	/// to 056.
	/// </summary>
	public const int StartLevel = 2, Credits = 59, Store = 60;
	// the levels that Strings' tip table names, and a fire level; the others get a plain name
	static readonly string[] Named = { "001_goal", "006_shelfes_with_bottles", "007_shopping_cart", "010_tire_pile", "014_speed_trap", "017_car_back",
		"019_tire_chain", "020_fire", "023_ball_through_window", "024_balloons", "028_basket_on_dogs_house", "029_moving_cart", "030_paint_barrel", "033_carousel",
		"036_header_on_goal", "039_hidden_models_simple", "042_hit_the_bar", "044_tvs_on_walls", "051_flying_car", "052_domino" };
	/// <summary>
	/// These are compared by scene index, not by name: scene 5 is named level_003 and scene 4
	/// level_002, and neither name has a case in Props.
	/// </summary>
	public const int TesterLevel = 5, FacebookLevel = 4;
	// the menu camera; menu items stand 10 units in front of it
	const float MX = 9.5f, MY = 8f, MZ = -9.5f;
	/// <summary>
	/// Templates filled by Prefabs and handed to menu and level objects; they are null until Init
	/// has run.
	/// </summary>
	static GameObject levelItem, goldenTrail, goldenExplosion, blownBalloon, balloonParticles;

	public static string LevelName(int scene) {
		// Three-digit level number counted from StartLevel, e.g. scene 22 gives 020.
		string n = (scene - StartLevel).ToString("000");
		// The first Named entry with that prefix wins, so 020 gives 020_fire. With no match
		// Array.Find yields null, so scene 10 becomes level_008.
		return Array.Find(Named, s => s.StartsWith(n)) ?? "level_" + n;
	}

	public static void Register() {
		Engine.RegisterScene(0, "init", Init);
		Engine.RegisterScene(1, "splash", Splash);
		Engine.RegisterScene(StartLevel, "main_menu", MainMenu);
		for (int i = StartLevel + 1; i < Credits; i++) {
			// Copy into a per-iteration local: a lambda capturing the shared loop variable i would
			// see its final value, 59, for every level.
			int scene = i;
			Engine.RegisterScene(scene, LevelName(scene), () => Level(scene));
		}
		Engine.RegisterScene(Credits, "credits", CreditsScene);
		Engine.RegisterScene(Store, "store", () => Cam("Main Camera", V(0, 0, -10)));
	}

	#region Building blocks
	static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
	/// <summary>
	/// Parent is set before localPosition, so pos is relative to the parent; without a parent it is
	/// a world position. The tag is only touched when one is given.
	/// </summary>
	static GameObject Obj(string name, Vector3 pos, GameObject parent = null, string tag = null) {
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		if (tag != null) go.tag = tag;
		return go;
	}
	/// <summary>
	/// Runs the optional setter on the new component, then returns the GameObject rather than the
	/// component so calls chain; later code reaches the component with GetComponent.
	/// </summary>
	static GameObject With<T>(this GameObject go, Action<T> set = null) where T : Component {
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return go;
	}
	static GameObject Box(this GameObject go, float x = 1, float y = 1, float z = 1, bool trigger = false) =>
		go.With<Collider>(c => { c.size = V(x, y, z); c.isTrigger = trigger; });
	/// <summary>
	/// playOnAwake is off, so the clip sounds only when a script plays it; a null name leaves the
	/// source without a clip.
	/// </summary>
	static GameObject Audio(this GameObject go, string clip, bool loop = false) =>
		go.With<AudioSource>(a => { a.clip = Clip(clip); a.loop = loop; a.playOnAwake = false; });
	/// <summary>
	/// Each call makes its own Material, so no two objects share one; without a path the texture is
	/// null.
	/// </summary>
	static GameObject Rend(this GameObject go, string tex = null) =>
		go.With<Renderer>(r => r.sharedMaterial = new Material { mainTexture = tex != null ? Tex(tex) : null });
	static GameObject Body(this GameObject go, bool gravity = true, float drag = 0, float mass = 1) =>
		go.With<Rigidbody>(b => { b.useGravity = gravity; b.drag = drag; b.mass = mass; });
	/// <summary>
	/// Adds a TextMesh with its renderer; Localized3DText is added only when a string id is given.
	/// </summary>
	static GameObject Text(this GameObject go, Strings.Id? id = null) {
		go.With<TextMesh>().Rend();
		return id == null ? go : go.With<Localized3DText>(t => t.stringId = id.Value);
	}
	// a clip with events given as time, function, time, function...
	static GameObject Anim(this GameObject go, string clip, float length, params object[] events) {
		var c = new AnimationClip { name = clip, length = length };
		// Events come in pairs, a time then a function name: Anim("Pop", 1f, 1f, "KillText")
		// yields one event at 1 s calling KillText. An odd count makes events[i + 1] run past the
		// end and throw. An existing Animation component is reused, so repeated calls add clips to
		// one component.
		for (int i = 0; i < events.Length; i += 2) c.AddEvent(new AnimationEvent { time = Convert.ToSingle(events[i]), functionName = (string)events[i + 1] });
		(go.GetComponent<Animation>() ?? go.AddComponent<Animation>()).AddClip(c, clip);
		return go;
	}
	/// <summary>
	/// A static prop with a unit box collider, a renderer and, unless clip is null, an AudioSource
	/// with that clip ("hit" by default).
	/// </summary>
	static GameObject Prop(string name, float x, float y, float z, GameObject parent = null, string clip = "hit") {
		GameObject go = Obj(name, V(x, y, z), parent).Box().Rend();
		return clip != null ? go.Audio(clip) : go;
	}
	/// <summary>
	/// Clips live under Sounds/ in Resources; a null name returns null without a load.
	/// </summary>
	static AudioClip Clip(string name) => name != null ? Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip : null;
	static Texture2D Tex(string path) => Resources.Load(path, typeof(Texture2D)) as Texture2D;
	/// <summary>
	/// A bare skin carrying only a name and the TrickyShot font; callers fetch named styles from it
	/// with GetStyle.
	/// </summary>
	static GUISkin Skin(string name) => new GUISkin { name = name, font = new Font("TrickyShot") };
	/// <summary>
	/// Extra collision cameras pass "Untagged" so the level's own camera stays the one tagged
	/// MainCamera.
	/// </summary>
	static GameObject Cam(string name, Vector3 pos, string tag = "MainCamera") => Obj(name, pos, null, tag).With<Camera>();
	#endregion

	// scene 0: the persistent managers, one object each
	static void Init() {
		// Audio(null) gives the LevelManager an AudioSource with no clip.
		Obj("LevelManager", Vector3.zero).Audio(null).With<LevelManager>(m => {
			m.StartLevel = StartLevel;
			m.ScreenSkin = Skin("ScreenSkin"); m.SuccessSkin = Skin("SuccessSkin"); m.FailedSkin = Skin("FailedSkin");
			m.HudSkin = Skin("HudSkin"); m.PauseSkin = Skin("PauseSkin"); m.LevelTipSkin = Skin("LevelTipSkin");
			// The HUD skin's ScorePanel style gets a blank 240x100 texture as background.
			m.HudSkin.GetStyle("ScorePanel").normal.background = new Texture2D(240, 100) { name = "score_panel" };
		});
		Obj("ApplicationManager", Vector3.zero).With<ApplicationManager>();
		Obj("AudioManager", Vector3.zero).With<AudioManager>();
		Obj("SocialManager", Vector3.zero).With<SocialManager>();
		Obj("AdManager", Vector3.zero).With<AdManager>();
		Obj("PromoManager", Vector3.zero).With<PromoManager>();
		Obj("FlurryManager", Vector3.zero).With<FlurryManager>();
		Obj("IAPManager", Vector3.zero).With<IAPManager>();
		Obj("FacebookManager", Vector3.zero).With<FacebookManager>(f => f.FacebookSkin = Skin("FacebookSkin"));
		// Runs last, filling the static prefab fields that the menu and levels read.
		Prefabs();
	}

	static void Prefabs() {
		// score and message popups: the text's animation removes the popup at its end
		foreach (string name in new[] { "PopTextComponent", "PopupMessageComponent" }) {
			GameObject pop = Engine.Prefab(name);
			// Only the score popup gets a PopTextComponent; the message popup is the bare root
			// plus its text child.
			if (name == "PopTextComponent") pop.With<PopTextComponent>();
			// The text child plays its 1 s Pop clip on its own, and the event at the clip's end
			// calls KillText.
			Obj("Text", Vector3.zero, pop).Text().With<PopText>().Anim("Pop", 1f, 1f, "KillText").GetComponent<Animation>().playAutomatically = true;
			Engine.RegisterPrefab("Prefabs/" + name, pop);
		}
		levelItem = Engine.Prefab("LevelItem").Box().Rend().With<LevelItem>();
		// Flattens the tile to 0.01 depth; the children's local z offsets of -1 and -2 shrink with
		// it to 0.01 and 0.02 units.
		levelItem.transform.localScale = V(1, 1, 0.01f);
		Obj("NumLTexture", V(-0.2f, 0, -1), levelItem).Rend();
		Obj("NumRTexture", V(0.2f, 0, -1), levelItem).Rend();
		// The locked overlay sits one step further out on z than the two digit textures, which
		// split at x -0.2 and 0.2.
		Obj("LockedTexture", V(0, 0, -2), levelItem).Rend("Textures/LevelTiles/cad_fechado");
		goldenTrail = Engine.Prefab("GoldenTrail").With<TrailRenderer>();
		goldenExplosion = Engine.Prefab("GoldenBallExplosion").With<ParticleEmitter>();
		blownBalloon = Engine.Prefab("BlownBalloon").Rend();
		balloonParticles = Engine.Prefab("BalloonParticles").Body(false).With<ParticleEmitter>().With<ParticleExplosion>();
	}

	static void Splash() {
		Cam("Main Camera", V(0, 0, -10));
		Obj("PresentsText", Vector3.zero).Text(Strings.Id.SPLASH_SCREEN);
	}

	// a 3D menu item at (x, y) units from the screen's centre
	static GameObject Item<T>(string name, float x, float y, GameObject parent = null) where T : Component =>
		Obj(name, V(MX + x, MY + y, MZ + 10), parent).Box(1, 1, 0.2f).Rend().Audio("click").With<T>();

	static void MainMenu() {
		Obj("InputManager", Vector3.zero).With<InputManager>();
		// Four 1 s camera clips each fire AnimationStarted at 0 and AnimationEnded at 1; the two
		// store moves also fire OnCurtainClosed halfway, at 0.5.
		GameObject cam = Cam("MainMenuCamera", V(MX, MY, MZ)).With<MenuCamera>()
			.Anim("MenuCameraGoToLevels", 1f, 0f, "AnimationStarted", 1f, "AnimationEnded")
			.Anim("MenuCameraGoToScenes", 1f, 0f, "AnimationStarted", 1f, "AnimationEnded")
			.Anim("MenuCameraGoToStore", 1f, 0f, "AnimationStarted", 0.5f, "OnCurtainClosed", 1f, "AnimationEnded")
			.Anim("MenuCameraGoToScenesFromStore", 1f, 0f, "AnimationStarted", 0.5f, "OnCurtainClosed", 1f, "AnimationEnded");
		// A child of the camera, given the levelItem template, which Prefabs must already have
		// built.
		Obj("LevelSelector", Vector3.zero, cam).With<LevelSelectorController>(s => {
			s.LevelItemPrefab = levelItem;
			s.PageIndicators = new[] { Tex("Textures/LevelTiles/page_1"), Tex("Textures/LevelTiles/page_2") };
		});
		Obj("PageIndicator", V(0, -2.5f, 10), cam).Rend();

		// top row: play tiles and buttons; bottom row: settings, social, promo, store
		Obj("Label", V(0, -0.6f, 0), Item<SceneTile>("SceneTileOne", -4.5f, 3.3f)).Text(Strings.Id.MENU_PLAY_BTN);
		// The second tile loads LevelSet.Two; the first keeps SceneTile's default.
		Item<SceneTile>("SceneTileTwo", -3f, 3.3f).GetComponent<SceneTile>().SceneSetToLoad = LevelManager.LevelSet.Two;
		// The same spot Item(-1.5, 3.3) would give, world (8, 11.3, 0.5), but without the click
		// AudioSource.
		Obj("SelectLevelBtn", V(MX - 1.5f, MY + 3.3f, MZ + 10)).Box(1, 1, 0.2f).Rend().With<SelectLevelBtn>();
		Item<ResumeBtn>("ResumeBtn", 0f, 3.3f);
		Item<CreditsBtn>("CreditsBtn", 1.5f, 3.3f);
		Item<HighScoreBtn>("HighScoreBtn", 3f, 3.3f);
		Item<AchievementsBtn>("AchievementsBtn", 4.5f, 3.3f);
		Item<SoundBtn>("SoundBtn", -4.5f, -3.3f);
		Item<FaceBookBtn>("FaceBookBtn", -3f, -3.3f);
		GameObject promo = Obj("PromoTexture", V(MX - 1.5f, MY - 3.3f, MZ + 10)).Rend();
		// PromoTexture receives the very material Rend made for this object.
		promo.With<PromoTexture>(p => { p.promoMaterial = promo.GetComponent<Renderer>().sharedMaterial; p.defaultTexture = Tex("Textures/MainMenu/promo_default"); });
		Obj("MenuTitle", V(MX + 3f, MY - 3.3f, MZ + 10)).Rend("Textures/MainMenu/menu_title").With<LocalizedTexture>();
		Obj("PlayLabel", Vector3.zero).With<LocalizedGUIText>(t => { t.stringId = Strings.Id.MENU_PLAY_BTN; t.style = new GUIStyle { fontSize = 24 }; });

		// the store: its buttons show once the curtain has closed
		GameObject store = Obj("StoreContainer", Vector3.zero);
		GUISkin soon = Skin("ComingSoonSkin");
		soon.GetStyle("ComingSoonPanel").normal.background = new Texture2D(600, 400) { name = "coming_soon" };
		Item<StoreBtn>("StoreBtn", 1.5f, -3.3f, store).GetComponent<StoreBtn>().comingSoonSkin = soon;
		// Item offsets of 5.8 put these three at world x 15.3, right of the main grid.
		GameObject restore = Item<StoreBtnRestore>("StoreBtnRestore", 5.8f, 0f, store), back = Item<StoreBtnBack>("StoreBtnBack", 5.8f, -1.5f, store);
		Obj("Label", V(0, 0, -0.2f), restore).Text(Strings.Id.STORE_RESTORE_BTN);
		Obj("Label", V(0, 0, -0.2f), back).Text(Strings.Id.BACK_BTN);
		// Buy, restore and back start hidden and unclickable: each one's collider is switched off,
		// and so is every renderer in it and its children, labels included. The labels are added
		// above so this loop reaches them; StoreBtn is left visible.
		foreach (GameObject b in new[] { Item<StoreBtnBuy>("StoreBtnBuy", 5.8f, 1.5f, store), restore, back }) {
			b.GetComponent<Collider>().enabled = false;
			foreach (Renderer r in b.GetComponentsInChildren<Renderer>()) r.enabled = false;
		}
		// The camera's curtain listener holds the store container, the parent of these buttons.
		cam.With<CurtainEventListener>(c => c.StoreContainer = store);

		// Replaces the click clip that Item loaded with roll.
		Item<LevelBarrel>("LevelBarrel", -5.8f, 1.5f).GetComponent<AudioSource>().clip = Clip("roll");
		Item<LevelBarrell>("LevelBarrell", -5.8f, -1.5f);
		Obj("FacebookLikeButton", V(14, 8, 1)).Box(1, 0.6f, 0.1f).Rend().With<FacebookLikeButton>();

		// the rate panel slides in below the camera
		GameObject rate = Obj("RateUsBtn", V(0.8f, -2.5f, 3.5f), cam).Rend().With<RateUsBtn>(r => r.defaultTexture = Tex("Textures/MainMenu/rate_us"));
		// Yes and no halves: 0.4-wide boxes centred at x -0.25 and 0.25, just in front of the
		// panel.
		Obj("RateYesButton", V(-0.25f, 0, -0.05f), rate).Box(0.4f, 0.3f, 0.1f).With<RateYesButton>();
		Obj("RateNoButton", V(0.25f, 0, -0.05f), rate).Box(0.4f, 0.3f, 0.1f).With<RateNoButton>();

		GameObject music = Obj("SoundMenu", Vector3.zero).Audio("menu_music", true);
		// SoundMenu gets the looping menu_music clip just loaded by Audio.
		music.With<SoundMenu>(s => s.MenuClip = music.GetComponent<AudioSource>().clip);
	}

	static void CreditsScene() {
		// The credits camera carries looping music; its AudioListener is added disabled.
		Cam("CreditsCamera", V(0, 0, -10)).Audio("credits_music", true).With<AudioListener>(l => l.enabled = false);
		Obj("CreditsController", Vector3.zero).With<CreditsController>(c => c.creditsTexture = Tex("Images/Credits/credits"));
	}

	// a level: its camera, bounds (LevelObject), dynamic objects, goal, ball and props
	static void Level(int scene) {
		string name = LevelName(scene);
		Cam("Main Camera", V(0, 2, -9.25f)).With<CameraController>().With<AudioListener>();
		// Level bounds: a 40x30x80 trigger centred at (0, 5, 20), spanning x -20..20, y -10..20
		// and z -20..60, with looping level music.
		Obj("LevelObject", V(0, 5, 20), null, "LevelObject").Audio("level_music", true).With<Level>().Box(40, 30, 80, true);
		GameObject dyn = Obj("DynamicObjs", Vector3.zero, null, "DynamicObjs");
		GameObject goal = Obj("Goal", V(0, 1, 20), null, "Goal").Box(7, 3, 1, true);
		// Only the speed-trap level, scene 16, gets SpeedTrapGoal; the rest get a plain Goal on
		// the same 7x3x1 trigger.
		if (name == "014_speed_trap") goal.With<SpeedTrapGoal>();
		else goal.With<Goal>();

		// a football: 0.45 kg, no gravity (nothing to land on), drag brings it to rest within seconds
		GameObject ball = Obj("Ball", Vector3.zero, null, "Ball").With<Rigidbody>(b => { b.mass = 0.45f; b.drag = 2; b.useGravity = false; })
			.Box(0.65f, 0.65f, 0.65f).Audio("hit").Rend();
		Obj("Trail", Vector3.zero, ball).With<TrailRenderer>();
		// The tester scene's ball gets BallTester and so none of Ball's kick clip or golden
		// effects.
		if (scene == TesterLevel) ball.With<BallTester>();
		else ball.With<Ball>(b => { b.BallKickClip = Clip("kick"); b.GoldenTrailRenderer = goldenTrail; b.GoldenBallExplosion = goldenExplosion; });
		Props(scene, name, dyn);
	}

	static void Props(int scene, string name, GameObject dyn) {
		// Facebook props are added by scene index, apart from the name switch below.
		if (scene == FacebookLevel) {
			Obj("Photo", V(0, 0, -0.1f), Prop("WantedPoster", -4, 2, 12, null, null).With<FacebookWanted>()).Rend();
			Prop("FriendFrame", 4, 2, 12, null, null).With<FacebookFriendFrame>().GetComponent<Renderer>().materials = new[] { new Material(), new Material() };
		}
		// Cases are level names; any other name, such as 001_goal, gets only the base objects.
		switch (name) {
		// level_004 is scene 6 and level_005 is scene 7, both named by LevelName's fallback.
		case "level_004": // sounds of collisions and triggers
			Prop("Floor", 0, -1, 10, null, null).tag = "Ground";
			// One hit clip serves all four of the crate's collision cases.
			GameObject crate = Prop("Crate", -2, 0, 8, null, null).With<CollisionAudio>(c => c.HitByBallClip = c.FallOnFloorClip = c.HitBySameClip = c.HitByOtherClip = Clip("hit"));
			Prop("CrateLid", 0, 0.6f, 0, crate, null).With<CollisionAudioChild>();
			GameObject shelf = Prop("Shelf", 2, 0, 8).With<AudioPlayer>();
			Obj("ShelfBoard", V(0, 0.3f, 0), shelf).With<MeshCollider>();
			Prop("Bottle1", -0.3f, 0.6f, 0, shelf, null).Body();
			Prop("Bottle2", 0.3f, 0.6f, 0, shelf, null).Body();
			Prop("Bin", -3, 0, 12).With<StandardHitByBallSound>();
			Prop("Hoop", 3, 1, 12).With<StandardInColliderSound>().GetComponent<Collider>().isTrigger = true;
			// The wheel and its cap have no gravity, drag 2 and a roll clip each; the cap is a
			// child 0.4 toward negative z.
			GameObject wheel = Prop("Wheel", 0, 0, 6, null, "roll").Body(false, 2).With<StandardMovingSound>();
			Prop("WheelCap", 0, 0, -0.4f, wheel, "roll").Body(false, 2).With<StandardMovingChild>();
			Prop("Bell", 0, 3, 18, null, null).With<AchieveBell>();
			Prop("Radio", 5, 0, 10, null, "roll").With<AudioLoopController>().GetComponent<AudioSource>().loop = true;
			break;
		case "level_005": // breakables and watchers
			GameObject lamp = Obj("Lamp", V(-3, 4, 12));
			// i runs 5 to 8, giving LuminariaVidros05 to 08 at x -1.5, -0.5, 0.5 and 1.5 under the
			// lamp.
			for (int i = 5; i <= 8; i++) Prop("LuminariaVidros0" + i, i - 6.5f, 0, 0, lamp, null).Body();
			Prop("Luminaria", 0, 0.5f, 0, lamp, null).Body(false).With<Luminaria>();
			GameObject barrier = Obj("Barrier", V(3, 0, 12));
			// Two posts at x -0.5 and 0.5, each with a FixedJoint that breaks under a force of 50.
			for (int i = 1; i <= 2; i++) Prop("BarrierPost" + i, i - 1.5f, 0, 0, barrier, null).Body().With<FixedJoint>(j => j.breakForce = 50).With<BarrierJointController>();
			Prop("Sheet", 0, 3, 15, null, null).With<Cloth>().With<Sheet>();
			Prop("HammerHead", 2, 0, 10, null, null).With<HammerHeadController>();
			Obj("Lens", V(0, 0, -0.2f), Prop("SurveillanceCamera", 3, 3, 10).With<SurveillanceCamera>()).Rend();
			Obj("MovingCamera", V(3, 3, 10));
			break;
		case "006_shelfes_with_bottles":
			// Ten bottles at x -4.5 to 4.5 in steps of 1, under DynamicObjs.
			for (int i = 1; i <= 10; i++) Prop("Bottle" + i, i - 5.5f, 0, 15, dyn, null).Body();
			break;
		case "007_shopping_cart":
		case "029_moving_cart":
			Prop("ShoppingCart", 0, 0, 15, null, "roll").With<ShoppingCart>();
			break;
		case "010_tire_pile":
			GameObject pile = Obj("TirePile", V(2, 0, 12));
			Prop("Tire", 0, 0, 0, pile, null).Body();
			Obj("TireShadow", Vector3.zero, pile).Rend().With<TireFollower>();
			break;
		case "014_speed_trap":
			Obj("SpeedText", Vector3.zero, Obj("YourSpeedSign", V(4, 3, 18)).With<YourSpeedSign>()).Text();
			Obj("TopScorers", V(-4, 3, 18)).Text().With<TopScorers>();
			break;
		case "017_car_back":
			Prop("Car", 0, 0, 16).With<Car>();
			// The hood gets a 1 s OpenHood clip with no events, and HoodStrut hangs under it.
			Prop("HoodStrut", 0, -0.3f, 0, Prop("Hood", 0, 1, 14, null, null).Anim("OpenHood", 1f), null).With<HoodStrut>();
			Prop("HoodLatch", 0, 0.8f, 14).With<HoodClosed>().GetComponent<Collider>().isTrigger = true;
			// Extra non-primary goals tagged Goal: the trunk is worth 0 points and the crate 50.
			Prop("CarTrunk", 0, 0.5f, 18, null, null).With<CarEnterFailed>(g => { g.Primary = false; g.Points = 0; }).tag = "Goal";
			Prop("Crate", 2, 0, 10, null, null).With<Goal>(g => { g.Primary = false; g.Points = 50; }).tag = "Goal";
			break;
		case "020_fire":
			Obj("Water", Vector3.zero, Prop("WaterTank", -2, 0, 10).With<TanqueTorneira>()).With<ParticleEmitter>(p => p.enabled = false);
			GameObject fire = Prop("Fire1", 2, 0, 14, null, "roll").With<AudioLoopController>();
			fire.GetComponent<AudioSource>().loop = true;
			// Two flame emitters at local x -0.5 and 0.5, each particle living 4 to 8.
			for (int i = 1; i <= 2; i++) Obj("Flame" + i, V(i - 1.5f, 0, 0), fire).With<ParticleEmitter>(p => { p.minEnergy = 4; p.maxEnergy = 8; });
			break;
		case "023_ball_through_window":
			Obj("BulletTime", V(0, 1, 12)).Box(6, 4, 2, true).With<BulletTimeControlSample>(b => b.TimeOnCollisionCamera = 2);
			Cam("CollisionCamera", V(6, 2, 12), "Untagged").GetComponent<Camera>().enabled = false;
			break;
		case "024_balloons":
		case "051_flying_car":
			// Five balloons for 024_balloons and two for 051_flying_car, at x = 2i - 6: -4, -2, 0,
			// 2, 4.
			for (int i = 1; i <= (name == "024_balloons" ? 5 : 2); i++)
				Prop("Balloon" + i, 2 * i - 6, 3, 15).Body(false, 1, 0.02f).With<BalloonController>(b => { b.BlownBalloonPrefab = blownBalloon; b.BalloonParticles = balloonParticles; });
			break;
		case "030_paint_barrel":
			Prop("PaintBarrel", 0, 0, 14, null, "roll").With<PaintBarrelRolling>();
			break;
		case "039_hidden_models_simple":
			Prop("SoccerPlayer", -3, 0, 14, null, null).Anim("Hide", 1f, 1f, "OnAnimationFinished").With<HiddenModelController>();
			GameObject players = Obj("Players", V(3, 0, 14));
			Obj("PlayerSelector", Vector3.zero, players).With<MultipleHiddenModelController>();
			// Argentina at x -1 and Brazil at 1 under Players, each flagged hasMultipleModels.
			foreach (string p in new[] { "SoccerPlayerArgentina", "SoccerPlayerBrazil" })
				Prop(p, p.EndsWith("Brazil") ? 1 : -1, 0, 0, players, null).Anim("Hide", 1f, 1f, "OnAnimationFinished").With<HiddenModelController>(h => h.hasMultipleModels = true);
			break;
		case "044_tvs_on_walls":
			for (int i = 1; i <= 2; i++) {
				// TVs at x = 6i - 9, that is -3 and 3, with gravity.
				GameObject tv = Prop("TV" + i, 6 * i - 9, 2, 16, null, null).Body();
				GameObject[] parts = { Obj("Screen", V(0, 0, -0.1f), tv).Rend(), Obj("Back", V(0, 0, 0.1f), tv).Rend(), Obj("Sparks", Vector3.zero, tv).Rend() };
				// The closure reads the parts array built just above.
				tv.With<TVSet>(t => { t.tela = parts[0]; t.fundo = parts[1]; t.particleControl = parts[2]; t.brokenTVMaterial = new Material { name = "broken_tv" }; });
			}
			break;
		case "052_domino":
			// Five dominoes in a row at z 11 to 15, under DynamicObjs.
			for (int i = 1; i <= 5; i++) Prop("Domino" + i, 0, 0, 10 + i, dyn, null).Body();
			Obj("DominoTrigger", V(0, 0, 10)).Box(4, 3, 2, true).With<DominoTimerController>(d => d.TimeOnCollisionCamera = 3);
			Cam("CollisionCamera", V(5, 2, 13), "Untagged").GetComponent<Camera>().enabled = false;
			break;
		}
	}
}
