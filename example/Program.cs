// Plays the engine's part: builds the objects a scene would hold, wired as the Inspector would wire
// them, runs frames, delivers one touch and one click, and prints what the scripts did.
using UnityEngine;
using UnityEngine.UI;

// Each call makes a new GameObject, which joins the scene list at once, and returns the one
// component added to it.
static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

// GlobalAudio.Play reads the AudioSource on its own object and takes the clip at the SOUND_ID's
// index, so this single clip serves MENU_BUTTON at index 0.
Add<AudioSource>("Audio").gameObject.AddComponent<GlobalAudio>().sounds = new[] { new AudioClip() };
PlanesManager planes = Add<PlanesManager>("PlanesManager");
// GetGUICam returns this camera through the instance that PlanesManager's Awake sets, so screen
// points map through a default 800 by 600 camera at the origin.
planes.guiCamera = Add<Camera>("GuiCamera");

Airplane player = Add<Airplane>("Player");
player.transform.position = new Vector3(0, 300, 0);
Add<PlayerElevationCntrol>("Elevation");
Add<Targetable>("Enemy").gameObject.AddComponent<AddToPlaneManager>();

Camera camera = Add<Camera>("MainCamera");
camera.gameObject.AddComponent<Animator>();
FlightCamera2D flight = Add<FlightCamera2D>("FlightCamera");
flight.target = player.transform;
ScopeCamera scope = Add<ScopeCamera>("ScopeButton");
scope.gameObject.AddComponent<BoxCollider>();
// A touch at the screen centre maps to x and y of 0 through the GUI camera, which falls inside the
// default unit box around this position.
scope.transform.position = new Vector3(0, 0, 3);
scope._camera = camera;

ShowPlane hangar = Add<ShowPlane>("Hangar");
hangar.planes = new[] { new GameObject("Plane1"), new GameObject("Plane2") };
hangar.planesName = new[] { "Plane 1", "Plane 2" };
hangar.planesText = hangar.gameObject.AddComponent<Text>();
MissionManager missions = Add<MissionManager>("MissionManager");
UnlockPlanes unlock = Add<UnlockPlanes>("UnlockPlanes");
// missionsUnlocked is never set here and stays 0, so plane 1 needs 3 missions and plane 2 none.
unlock.missionsToUnlock = new[] { 3, 0 };
unlock.popupWindow = new GameObject("UnlockPopup");
unlock.popupWindow.SetActive(false);
unlock.achievementWindow = new GameObject("AchievementWindow");
unlock.achievementWindow.SetActive(false);
SelectPlaneButton select1 = Add<SelectPlaneButton>("SelectPlane1"), select2 = Add<SelectPlaneButton>("SelectPlane2");
select2.planeId = 1;

ShowBuyRevivePopup revive = Add<ShowBuyRevivePopup>("ReviveButton");
revive.reviveCountText = revive.gameObject.AddComponent<TextMesh>();
revive.popupRoot = new GameObject("PopupRoot").transform;
Add<BuyItem>("BuyRevives").item = "RespawnLives";

// Fifty frames of 0.02 seconds make one second of game time; the first frame calls every Awake,
// then every Start, then the Updates.
for (int i = 0; i < 50; i++)
	PlayerLoop.Frame(0.02f);
// (400, 300) is the centre of an 800 by 600 screen, and Frame empties Input.touches when it ends,
// so this touch lasts one frame.
Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(400, 300) } };
PlayerLoop.Frame(0.02f);
// Only select2's object gets OnMouseDown, and the last line prints the planeIndex that
// MissionManager holds afterwards.
select2.gameObject.SendMessage("OnMouseDown");

System.Console.WriteLine("Player height band: " + player.minHeight + " to " + player.maxHeight + ", height now " + player.transform.position.y);
System.Console.WriteLine("Registered planes: " + planes.planes.Count);
System.Console.WriteLine("Scope zoomed: " + scope.zoom + ", flight camera on: " + flight.enabled);
System.Console.WriteLine("Hangar shows: " + hangar.planesText.text + ", plane 1 button shown: " + select1.gameObject.activeSelf);
System.Console.WriteLine("Unlock popup shown: " + unlock.popupWindow.activeSelf);
System.Console.WriteLine("Revive count: " + revive.reviveCountText.text);
System.Console.WriteLine("Selected plane: " + missions.planeIndex);
