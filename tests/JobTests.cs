/*
 * xUnit tests that build small scenes from the UnityEngine classes, drive them frame by frame
 * through PlayerLoop, and check what the game scripts did. The tests share the static scene list,
 * the PlayerPrefs file and other static fields, so parallel runs are turned off and the
 * constructor resets that shared state before each test. Touch and Click stand in for player
 * input. Helpers named after a script (Scope, Revive, Unlock, Webcam) wire that script's fields as
 * a scene would. Captured collects console output so that tests can assert on logged text.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using ShopID = ShopManager.ShopID;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene as the engine would, from clean saved data, and runs it through PlayerLoop.
public class JobTests
{
	readonly AudioClip menuButton = new AudioClip();
	readonly AudioSource audio;

	public JobTests()
	{
		// FindObjectsOfType returns only objects active in the hierarchy, so an inactive object
		// left by an earlier test stays in the scene list, though its scripts do not run while it
		// is inactive.
		Array.ForEach(Object.FindObjectsOfType(typeof(GameObject)), Object.Destroy);
		PlayerPrefs.DeleteAll();
		// Saving right after DeleteAll also empties the file on disk, which the ForceLanguage test
		// reads back.
		PlayerPrefs.Save();
		ShopManager.Instance().LoadItems();
		// These static fields keep their values from test to test, so each one is put back to its
		// starting value here.
		WebCamTexture.devices = new WebCamDevice[0];
		Application.platform = RuntimePlatform.LinuxPlayer;
		UnlockPlanes.unlockWindow = false;
		// The audio object is made after the cleanup above, so the cleanup does not destroy it;
		// its GlobalAudio holds menuButton at index 0, the MENU_BUTTON sound.
		audio = Add<AudioSource>("Audio");
		audio.gameObject.AddComponent<GlobalAudio>().sounds = new[] { menuButton };
	}

	static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	static void Frame(float seconds = 0.02f) => PlayerLoop.Frame(seconds);

	/// <summary>
	/// Exceptions in OnMouseDown are logged through PlayerLoop.Run rather than thrown, so a failing
	/// handler shows up only as a failed assertion.
	/// </summary>
	static void Click(Component c) => c.gameObject.SendMessage("OnMouseDown");

	/// <summary>
	/// The touch exists only during the one frame run here, because Frame empties Input.touches at
	/// its end.
	/// </summary>
	static void Touch(float x, float y)
	{
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) } };
		Frame();
	}

	/// <summary>
	/// isPlaying is never reset, so this passes if the clip was played at any point in the test,
	/// not only just now.
	/// </summary>
	void AssertSound() => Assert.True(audio.isPlaying && audio.clip == menuButton);

	/// <summary>
	/// Debug.Log writes to standard output and Debug.LogException to standard error, so both
	/// streams go to one writer; the finally block restores them even if run throws.
	/// </summary>
	static string Captured(Action run)
	{
		TextWriter output = Console.Out, error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Console.SetError(log);
		try { run(); }
		finally { Console.SetOut(output); Console.SetError(error); }
		return log.ToString();
	}

	[Fact]
	public void AddToPlaneManagerRegistersTheTargetable()
	{
		PlanesManager manager = Add<PlanesManager>("Planes");
		Targetable plane = Add<Targetable>("Plane");
		plane.gameObject.AddComponent<AddToPlaneManager>();
		Frame();
		Assert.Equal(new[] { plane }, manager.planes);
	}

	[Fact]
	public void BuyItemAsksTheStoreWhichLeavesItUnpaid()
	{
		BuyItem button = Add<BuyItem>("Buy");
		button.item = "RespawnLives";
		Frame();
		string log = Captured(() => Click(button));
		AssertSound();
		Assert.Contains("RespawnLives not paid", log);
		Assert.Equal(0, StoreInventory.GetItemBalance("RespawnLives"));
	}

	[Fact]
	public void ClosePopupHidesThePopup()
	{
		ClosePopup button = Add<ClosePopup>("Close");
		button.popup = new GameObject("Popup");
		Frame();
		Click(button);
		AssertSound();
		Assert.False(button.popup.activeSelf);
		// The implicit bool conversion stays true while the object is not destroyed, so the popup
		// is only hidden.
		Assert.True(button.popup);
	}

	[Fact]
	public void DestroyPopupRemovesThePopup()
	{
		DestroyPopup button = Add<DestroyPopup>("Destroy");
		button.popup = new GameObject("Popup");
		Frame();
		Click(button);
		AssertSound();
		// Destroy marks the object and removes it from the scene at once, so the conversion gives
		// false and Find gives null.
		Assert.False(button.popup);
		Assert.Null(GameObject.Find("Popup"));
	}

	[Fact]
	public void GoShopButtonClosesThePopupAndOpensTheView()
	{
		GoShopButton button = Add<GoShopButton>("GoShop");
		button.shopPlanePopup = new GameObject("ShopPlanePopup");
		button.playerPositionArrow = Add<PlayerPositionArrow>("Arrow");
		button.playerPositionArrow.targetView = new GameObject("Shop");
		button.playerPositionArrow.targetView.SetActive(false);
		Frame();
		Click(button);
		Assert.False(button.shopPlanePopup.activeSelf);
		Assert.True(button.playerPositionArrow.targetView.activeSelf);
	}

	[Fact]
	public void ForceLanguageWritesThePreferenceToDisk()
	{
		LanguageSettings settings = Add<LanguageSettings>("Language");
		settings.language = "FR";
		settings.ForceLanguage();
		Assert.Contains("Language\tFR", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
	}

	[Fact]
	public void HideGuiHidesThePanelThenShowsIt()
	{
		PhotoMode photo = Add<PhotoMode>("Photo");
		photo.GuiPanel = new GameObject("Gui");
		photo.HideGui();
		Assert.False(photo.GuiPanel.activeSelf);
		photo.HideGui();
		Assert.True(photo.GuiPanel.activeSelf);
	}

	[Fact]
	public void PlayerElevationCntrolSetsTheBandAndRemovesItself()
	{
		Airplane plane = Add<Airplane>("Player");
		plane.transform.position = new Vector3(0, 500, 0);
		PlayerElevationCntrol control = Add<PlayerElevationCntrol>("Elevation");
		Frame();
		// The band is expected after a single frame.
		Assert.Equal((-100f, 120f), (plane.minHeight, plane.maxHeight));
		// Destroy removes a component from its object at once, so GetComponent already gives null.
		Assert.Null(control.gameObject.GetComponent(typeof(PlayerElevationCntrol)));
		// 120 is the starting 500 clamped by Airplane's Update to the top of the new band within
		// that same frame.
		Assert.Equal(120f, plane.transform.position.y);
	}

	[Fact]
	public void RotateSlowlyTurnsAtFiveThenFortyDegreesASecond()
	{
		RotateSlowly rotor = Add<RotateSlowly>("Rotor");
		rotor.rotate = new Vector3(0, 1, 0);
		Frame(1);
		// 0.0872 is sin 5°, which is one second of turning at five degrees a second about y.
		Assert.Equal(0.0872, rotor.transform.forward.x, 3);
		rotor.FastRotate();
		Frame(1);
		Frame(1);
		// 0.766 is sin 50°, so the two seconds after FastRotate add 45 degrees in all, not 80.
		Assert.Equal(0.766, rotor.transform.forward.x, 3);
	}

	[Theory, InlineData(false, 0.0872), InlineData(true, 0)]
	public void RotateSlowlyTurnsInSelfOrWorldSpace(bool spaceWorld, double forwardX)
	{
		RotateSlowly rotor = Add<RotateSlowly>("Rotor");
		rotor.rotate = new Vector3(0, 1, 0);
		rotor.spaceWorld = spaceWorld;
		// After a 90 degree turn about x, forward lies along the world y axis, so a world-space
		// turn about y leaves its x at 0, while a self-space turn about the local y axis swings it
		// by sin 5° ≈ 0.0872.
		rotor.transform.Rotate(new Vector3(1, 0, 0), 90, Space.Self);
		Frame(1);
		Assert.Equal(forwardX, rotor.transform.forward.x, 3);
	}

	ScopeCamera Scope(out Animator animator, out FlightCamera2D flight)
	{
		// The GUI camera keeps its defaults of the origin, orthographic size 5 and 800 by 600
		// pixels, so one pixel is 2 × 5 / 600 = 1/60 of a unit.
		Add<PlanesManager>("Planes").guiCamera = Add<Camera>("GuiCamera");
		Camera camera = Add<Camera>("Camera");
		animator = camera.gameObject.AddComponent<Animator>();
		flight = Add<FlightCamera2D>("Flight");
		flight.target = camera.transform;
		ScopeCamera scope = Add<ScopeCamera>("Scope");
		// The default collider is a unit box, so a point counts as inside when it is within 0.5 of
		// (0, 0, 3) on each axis.
		scope.gameObject.AddComponent<BoxCollider>();
		scope.transform.position = new Vector3(0, 0, 3);
		scope._camera = camera;
		Frame();
		return scope;
	}

	[Fact]
	public void ScopeCameraTouchTogglesZoom()
	{
		ScopeCamera scope = Scope(out Animator animator, out FlightCamera2D flight);
		// (400, 300) is the screen centre, which maps to x and y of 0, inside the box.
		Touch(400, 300);
		Assert.True(scope.zoom && animator.GetBool("Start") && !flight.enabled);
		Touch(400, 300);
		Assert.True(!scope.zoom && animator.GetBool("Back") && flight.enabled);
	}

	[Fact]
	public void ScopeCameraIgnoresTouchesOutsideAndClicksOffTheWindowsEditor()
	{
		ScopeCamera scope = Scope(out Animator animator, out FlightCamera2D flight);
		// (0, 0) maps to x = -400/60 ≈ -6.7 and y = -300/60 = -5, far outside the box.
		Touch(0, 0);
		Click(scope);
		Assert.False(scope.zoom || animator.GetBool("Start") || !flight.enabled);
		Application.platform = RuntimePlatform.WindowsEditor;
		Click(scope);
		Assert.True(scope.zoom);
	}

	[Fact]
	public void SelectPlaneButtonHidesLockedPlanesAndSelectsThePlane()
	{
		// missionsUnlocked is static and not reset by the constructor, so it is either 0 or the 2
		// that Unlock leaves; both values keep the plane that needs 5 hidden and the plane that
		// needs 0 shown.
		MissionManager missions = Add<MissionManager>("Missions");
		UnlockPlanes unlock = Add<UnlockPlanes>("Unlock");
		unlock.missionsToUnlock = new[] { 0, 0, 5 };
		SelectPlaneButton open = Add<SelectPlaneButton>("Open"), locked = Add<SelectPlaneButton>("Locked");
		open.planeId = 1;
		locked.planeId = 2;
		Frame();
		Assert.True(open.gameObject.activeSelf);
		Assert.False(locked.gameObject.activeSelf);
		Click(open);
		Assert.Equal(1, missions.planeIndex);
	}

	[Fact]
	public void SetActiveOnStartActivatesTheObject()
	{
		SetActiveOnStart start = Add<SetActiveOnStart>("Start");
		start.darkness = new GameObject("Darkness");
		start.darkness.SetActive(false);
		Frame();
		Assert.True(start.darkness.activeSelf);
	}

	[Fact]
	public void ShopManagerReadsGivesAndTakesBalances()
	{
		ShopManager shop = ShopManager.Instance();
		Assert.True(shop.Give(ShopID.SkinsAgo, 2));
		Assert.Equal(2, shop.GetQuantityFromShop(ShopID.SkinsAgo));
		Assert.True(shop.Take(ShopID.SkinsAgo));
		// The balance after Give 2 and Take is expected to come back as 1 after LoadItems.
		shop.LoadItems();
		Assert.Equal(1, shop.GetQuantity(ShopID.SkinsAgo));
		Assert.True(shop.IsUnlocked(ShopID.SkinsAgo));
	}

	[Fact]
	public void ShopManagerFixedQuantitiesAndUnlock()
	{
		ShopManager shop = ShopManager.Instance();
		Assert.All(new[] { ShopID.BasicMissions, ShopID.BonusMissions, ShopID.BasicPlanes }, id => Assert.Equal(1, shop.GetQuantityFromShop(id)));
		Assert.False(shop.Unlock(ShopID.BasicPlanes));
		Assert.False(shop.IsUnlocked(ShopID.SkinsFokker));
		Assert.True(shop.Unlock(ShopID.SkinsFokker));
		Assert.Equal(0, shop.GetQuantityFromShop(ShopID.SkinsFokker));
	}

	[Fact]
	public void ShopManagerLogsStoreErrorsAndReportsFalse()
	{
		// StoreInventory rejects an empty item id with ArgumentException; the test expects that
		// exception in the log and false from Buy.
		string log = Captured(() => Assert.False(ShopManager.Instance().Buy("")));
		Assert.Contains("ArgumentException", log);
	}

	ShowBuyRevivePopup Revive(int update)
	{
		ShowBuyRevivePopup revive = Add<ShowBuyRevivePopup>("Revive");
		revive.reviveCountText = revive.gameObject.AddComponent<TextMesh>();
		revive.popupRoot = new GameObject("PopupRoot").transform;
		revive.update = update;
		Frame();
		return revive;
	}

	[Fact]
	public void ShowBuyRevivePopupCountsRevivesAndOpensThePopup()
	{
		ShowBuyRevivePopup revive = Revive(1);
		// 3 is the free revive count given for update 1 on clean saved data.
		Assert.Equal("3", revive.reviveCountText.text);
		StoreInventory.GiveItem("RespawnLives", 2);
		Frame();
		// The 2 added to the store balance show up as 5 after one more frame.
		Assert.Equal("5", revive.reviveCountText.text);
		revive.popupRoot.position = new Vector3(1, 2, 3);
		Click(revive);
		AssertSound();
		// Instantiate names a copy after its original with (Clone) appended, which lets Find
		// locate the popup.
		Transform popup = GameObject.Find("RevivePopup(Clone)").transform;
		Assert.Equal(revive.popupRoot, popup.parent);
		Assert.Equal((1f, 2f, 3f, 1f), (popup.position.x, popup.position.y, popup.position.z, popup.localScale.x));
	}

	[Fact]
	public void ShowBuyRevivePopupGivesFreeRevivesOncePerUpdate()
	{
		// Two objects with the same update value give 3 free revives between them, not 6, and a
		// new update value adds 3 more.
		Object.Destroy(Revive(1).gameObject);
		Object.Destroy(Revive(1).gameObject);
		Assert.Equal(3, StoreInventory.GetItemBalance("RespawnLives"));
		Assert.Equal(6, Revive(2).reviveCount);
	}

	[Fact]
	public void ShowIfActiveFollowsTheMainObject()
	{
		ShowIfActive show = Add<ShowIfActive>("Show");
		show.mainObject = new GameObject("Main");
		show.objectToshow = new GameObject("Shown");
		show.mainObject.SetActive(false);
		Frame();
		Assert.False(show.objectToshow.activeSelf);
		show.mainObject.SetActive(true);
		Frame();
		Assert.True(show.objectToshow.activeSelf);
	}

	[Fact]
	public void ShowPlaneShowsOnlyTheCurrentPlaneAndWrapsBothWays()
	{
		ShowPlane hangar = Add<ShowPlane>("Hangar");
		hangar.planes = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
		hangar.planesName = new[] { "A", "B", "C" };
		hangar.planesText = hangar.gameObject.AddComponent<Text>();
		Frame();
		// PrevPlane from plane 0 wraps to the last of the three planes, and NextPlane from there
		// wraps back to 0.
		hangar.PrevPlane();
		Assert.Equal(new[] { false, false, true }, hangar.planes.Select(p => p.activeSelf));
		Assert.Equal("C", hangar.planesText.text);
		hangar.NextPlane();
		Assert.Equal((0, "A"), (hangar.planeID, hangar.planesText.text));
	}

	[Fact]
	public void SpawnLightingSpawnsAPrefabAfterTheWait()
	{
		SpawnLighting spawn = Add<SpawnLighting>("Spawn");
		(spawn.minTime, spawn.maxTime) = (1, 2);
		spawn.prefabs = new[] { new GameObject("Bolt") };
		spawn.places = new[] { new GameObject("Place").transform };
		spawn.places[0].position = new Vector3(4, 5, 6);
		// Counted from before the first frame, 0.5 and then 0.9 seconds pass, both under the 1
		// second minimum wait; after the 2 second frame, 2.9 seconds have passed, more than the 2
		// second maximum.
		Frame(0.5f);
		Frame(0.4f);
		Assert.Null(GameObject.Find("Bolt(Clone)"));
		Frame(2);
		Assert.Equal(4f, GameObject.Find("Bolt(Clone)").transform.position.x);
	}

	UnlockPlanes Unlock(bool achievementWindowOpen)
	{
		// A count of 2 meets the 0 and 2 missions needed for the first two planes but not the 9
		// needed for the third.
		MissionManager.missionsUnlocked = 2;
		UnlockPlanes unlock = Add<UnlockPlanes>("Unlock");
		unlock.missionsToUnlock = new[] { 0, 2, 9 };
		unlock.popupWindow = new GameObject("Popup");
		unlock.popupWindow.SetActive(false);
		unlock.achievementWindow = new GameObject("Achievements");
		unlock.achievementWindow.SetActive(achievementWindowOpen);
		return unlock;
	}

	[Fact]
	public void UnlockPlanesShowsThePopupAndReportsProgress()
	{
		UnlockPlanes unlock = Unlock(false);
		string log = Captured(() => Frame());
		Assert.Contains("ach_id00_unlockplane progress 1", log);
		// The popup is expected to stay hidden 0.52 seconds in and to show by 0.62 seconds.
		Frame(0.5f);
		Assert.False(unlock.popupWindow.activeSelf);
		Frame(0.1f);
		Assert.True(unlock.popupWindow.activeSelf);
	}

	[Fact]
	public void UnlockPlanesShowsThePopupOnceEverOrFlagsItUnderTheAchievementWindow()
	{
		UnlockPlanes unlock = Unlock(true);
		Frame();
		Frame(1);
		Assert.True(UnlockPlanes.unlockWindow);
		Assert.False(unlock.popupWindow.activeSelf);
		unlock = Unlock(false);
		Frame();
		Frame(1);
		Assert.False(unlock.popupWindow.activeSelf);
	}

	cameraview Webcam(out WebCamDevice device)
	{
		cameraview view = Add<cameraview>("Pointer");
		view.head = new GameObject("Head").transform;
		view.screen = new GameObject("Screen");
		view.screen.AddComponent<Renderer>();
		view.text = view.gameObject.AddComponent<TextMesh>();
		device = new WebCamDevice { name = "Camera" };
		WebCamTexture.devices = new[] { device };
		return view;
	}

	[Fact]
	public void CameraviewFollowsTheReddestPixel()
	{
		cameraview view = Webcam(out WebCamDevice device);
		// The picture is 160 wide by 90 high, indexed [x, y], with two reddish pixels in row 60;
		// every other pixel is zero in all four channels.
		Color[,] picture = new Color[160, 90];
		picture[30, 60] = new Color(0.8f, 0.1f, 0.1f);
		picture[90, 60] = new Color(0.7f, 0.2f, 0.1f);
		// This frame starts the script while the device exists, before any picture is fed.
		Frame();
		// Feed marks the picture as new for the next frame only.
		device.Feed(picture);
		Frame();
		Assert.IsType<WebCamTexture>(view.screen.renderer.material.mainTexture);
		Assert.Equal((30f, 60f), (view.handPos.x, view.handPos.y));
		Assert.Equal(-0.1875f, view.transform.position.x, 4);
		Assert.Equal(0.5f, view.transform.position.z, 4);
		Assert.Contains("hx: 30", view.text.text);
		// The array is shared with the device, so this changes its picture, but without a new Feed
		// the texture reports no update and handPos stays at 30.
		picture[30, 60] = Color.black;
		Frame();
		Assert.Equal(30f, view.handPos.x);
		device.Feed(new Color[160, 90]);
		Frame();
		// A new picture with no red at all is fed, and the test expects -1 when no pixel is found.
		Assert.Equal(-1f, view.handPos.x);
	}

	[Fact]
	public void CameraviewWithoutCameraRemovesItself()
	{
		cameraview view = Webcam(out WebCamDevice device);
		// The devices are cleared before the first frame, so the script finds no camera when it
		// starts.
		WebCamTexture.devices = new WebCamDevice[0];
		Frame();
		Assert.Null(view.gameObject.GetComponent(typeof(cameraview)));
	}
}
