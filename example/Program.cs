// The start: does the engine's part and no more. It builds the menu scene and the game scene "hra"
// as Unity would load them, runs the frame loop and hands the scripts what is typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Start must run before the first Command, since Command finds objects in the scene Start builds,
/// and click goes through EventSystem.current, which the menu's EventSystem sets.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each frame advances Time by a sixtieth of a second, and wait turns seconds into frames with
	/// it.
	/// </summary>
	const float Step = 1 / 60f;
	static readonly Type[] UI = { typeof(RectTransform) };

	/// <summary>
	/// Reads one command a line until standard input ends or a script calls Application.Quit, which
	/// sets Engine.quit.
	/// </summary>
	public static void Main() {
		Start();
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	public static void Start() {
		// float.TryParse in Command and Convert.ChangeType in Call read numbers with the current
		// culture, so "0.5" parses the same on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Registered before any script can ask for it, because Engine.LoadScene refuses and logs a
		// name it does not know.
		Engine.RegisterScene("hra", BuildGame);
		// Comes before BuildMenu, whose labels take their text from LocalizationManager.i.GetText.
		LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
		BuildMenu();
		// Gives the menu's active scripts Awake, Start, a first Update and
		// OnApplicationFocus(true) before any command is read.
		Engine.Frame(Step);
	}

	public static void Command(string line) {
		// Empty entries are dropped, so extra spaces are allowed and a blank line does nothing.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return;
		} else if(w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], out var seconds)) {
			// Seconds round to whole frames: 0.5 gives 30, 0.01 gives one, and 0.005 or a negative
			// time gives none. The loop also stops once a script quits.
			for(int n = (int)Math.Round(seconds / Step); n > 0 && !Engine.quit; n--) {
				Engine.Frame(Step);
			}
		} else if(w[0] == "key" && w.Length == 2 && Enum.TryParse(w[1], out KeyCode key)) {
			// Frame clears keys at its end, so Input.GetKeyDown sees the key during this one frame
			// only.
			Engine.keys.Add(key);
			Engine.Frame(Step);
		} else if(w[0] == "screen" && w.Length == 3 && int.TryParse(w[1], out var width) && int.TryParse(w[2], out var height)) {
			// No frame runs here, so scripts see the new size only once a later command runs one.
			Screen.width = width;
			Screen.height = height;
		} else if(w[0] == "show" && w.Length == 1) {
			Show(Engine.objects.Where(o => o.transform.parent == null).ToArray());
		} else if((w.Length == 2 && (w[0] == "show" || w[0] == "click" || w[0] == "tap")) || (w.Length > 2 && w[0] == "call")) {
			// click and tap find only objects active in the hierarchy, while show and call also
			// reach inactive ones. A name shared by several objects, such as Title or Icon,
			// resolves to the first one created.
			var go = Find(w[1], w[0] == "click" || w[0] == "tap");
			if(go == null) {
				Console.WriteLine("no such object: " + w[1]);
			} else if(w[0] == "show") {
				Show(go);
			} else if(w[0] == "call") {
				Call(go, w[2], w.Skip(3).ToArray());
			} else {
				if(w[0] == "click") {
					// Selected first, so a listener can tell which object called it, as with the
					// answer buttons b1 to b3, which share one listener.
					EventSystem.current.currentSelectedGameObject = go;
					// An object without a Button, or a Button with no listener, is passed over
					// silently, and the frame below still runs.
					go.GetComponent<Button>()?.onClick?.Invoke();
				} else if(!Engine.Tap(go)) {
					Console.WriteLine("nothing to tap on " + w[1]);
				}
				// The frame lets what the listener or OnMouseDown started take effect: tweens
				// advance, and a requested scene loads at the frame's end.
				Engine.Frame(Step);
			}
		} else {
			Console.WriteLine("unknown command: " + line);
		}
	}

	/// <summary>
	/// A public method of the object or of one of its components, its arguments converted to the
	/// parameters' types.
	/// </summary>
	static void Call(GameObject go, string method, string[] args) {
		// The object itself is tried before its components (Transform included), in the order they
		// were added. The first target with a public method of that name and argument count wins,
		// and no later target is tried even if the call fails.
		foreach(var target in new object[] { go }.Concat(go.GetComponents<Component>())) {
			var m = target.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
			if(m != null) {
				var p = m.GetParameters();
				try {
					// A GameObject parameter is looked up by name among all objects, inactive ones
					// too, and is null when none matches. A failed Convert.ChangeType throws
					// inside the try and is reported like a failure of the method. Unlike click,
					// no frame follows.
					m.Invoke(target, args.Select((a, i) => p[i].ParameterType == typeof(GameObject) ? Find(a, false) : Convert.ChangeType(a, p[i].ParameterType)).ToArray());
				} catch(Exception e) {
					// Invoke wraps the method's own exception, so the inner message is printed
					// when there is one.
					Console.WriteLine("call failed: " + (e.InnerException ?? e).Message);
				}
				return;
			}
		}
		Console.WriteLine("no such method: " + method);
	}

	/// <summary>
	/// Objects are searched in creation order. With activeOnly, an object whose own flag is on but
	/// whose parent is off is also rejected.
	/// </summary>
	public static GameObject Find(string name, bool activeOnly) => Engine.objects.FirstOrDefault(o => o.name == name && (!activeOnly || o.activeInHierarchy));

	static void Show(params GameObject[] roots) {
		Console.WriteLine($"Screen {Screen.width}x{Screen.height} sleepTimeout {Screen.sleepTimeout} autorotate {Screen.autorotateToLandscapeLeft}/{Screen.autorotateToLandscapeRight} multiTouch {Input.multiTouchEnabled}");
		foreach(var go in roots) {
			Show(go, 0);
		}
	}

	static void Show(GameObject go, int depth) {
		var parts = go.GetComponents<Component>().Select(Describe).Where(d => d != null);
		// Two spaces of indent per level, "off" when the object's own flag is off, and the world
		// position, which is the sum of the local positions up the chain.
		Console.WriteLine($"{new string(' ', depth * 2)}{go.name}{(go.activeSelf ? "" : " off")} {go.transform.position} scale {go.transform.localScale}{string.Concat(parts.Select(d => "; " + d))}");
		for(int i = 0; i < go.transform.childCount; i++) {
			Show(go.transform.GetChild(i).gameObject, depth + 1);
		}
	}

	/// <summary>
	/// Arms are tried in order, so each engine type matches before the MonoBehaviour arm. That arm
	/// lists the public instance int, float, bool and string fields with their values. An Animator
	/// prints its state while its clock is below its length, and "ended" after.
	/// </summary>
	static string Describe(Component c) => c switch {
		Transform => null,
		TextMeshProUGUI t => $"text \"{t.text}\"",
		Image i => $"Image {i.sprite?.name} {i.color}",
		SpriteRenderer r => $"SpriteRenderer {r.sprite?.name} {r.color}{(r.enabled ? "" : " disabled")}",
		SpriteMask m => $"SpriteMask {m.sprite?.name}",
		BoxCollider2D b => $"BoxCollider2D{(b.enabled ? "" : " disabled")}",
		AudioSource a => $"AudioSource {a.clip?.name} volume {a.volume}{(a.isPlaying ? " playing" : "")}",
		Animator a => $"Animator {(a.GetCurrentAnimatorStateInfo(0).IsName(a.state) ? a.state : "ended")} speed {a.speed}",
		ParticleSystem p => $"ParticleSystem {p.main.startColor} size {p.main.startSize}{(p.isPlaying ? " playing" : "")}",
		Camera cam => $"Camera size {cam.orthographicSize}",
		MonoBehaviour s => s.GetType().Name + string.Concat(s.GetType().GetFields().Where(f => !f.IsStatic && new[] { typeof(int), typeof(float), typeof(bool), typeof(string) }.Contains(f.FieldType)).Select(f => $" {f.Name}={f.GetValue(s)}")),
		_ => c.GetType().Name,
	};

	/// <summary>
	/// The position is set after parenting, so x and y are relative to the parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, Type[] types = null) {
		var go = new GameObject(name, types ?? new Type[0]);
		go.transform.SetParent(parent?.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Label(string name, GameObject parent, string id) {
		var go = Obj(name, parent, 0, 0, UI);
		// A null id gives an empty text, as for Question and the answer numbers.
		go.AddComponent<TextMeshProUGUI>().text = id == null ? "" : LocalizationManager.i.GetText(id);
		return go;
	}

	static GameObject Btn(string name, GameObject parent, Action click, string label = null, float x = 0, float y = 0) {
		// A labelled button is built by Label, which places it at 0,0, so its position is set
		// again below.
		var go = label == null ? Obj(name, parent, x, y, UI) : Label(name, parent, label);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Assignment replaces any listener the object already had rather than adding to it.
		go.AddComponent<Button>().onClick = click;
		return go;
	}

	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// An object built inactive gets no Awake until something activates it, since Engine wakes only
	/// objects active in the hierarchy.
	/// </summary>
	static GameObject Off(GameObject go) {
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// None of these roots is kept, so loading "hra" destroys the whole menu except roots a script
	/// marks with DontDestroyOnLoad. MainCamera comes first, so Camera.main finds it.
	/// </summary>
	static void BuildMenu() {
		var cam = Obj("MainCamera", null);
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<ResizeCameraSize>();
		Obj("EventSystem", null).AddComponent<EventSystem>();
		Obj("GameDataManager", null).AddComponent<GameDataManager>();
		var game = Obj("CallGame", null).AddComponent<CallGameScript>();
		var sound = Obj("SoundManager", null).AddComponent<SoundManagerScript>();
		// Each public AudioClip field of SoundManagerScript gets a clip named after the field,
		// which show and the sound log then print.
		foreach(var f in typeof(SoundManagerScript).GetFields().Where(f => f.FieldType == typeof(AudioClip))) {
			f.SetValue(sound, new AudioClip { name = f.Name });
		}
		sound.music = sound.gameObject.AddComponent<AudioSource>();
		sound.sfx = sound.gameObject.AddComponent<AudioSource>();

		var sm = Obj("Canvas", null, 0, 0, UI).AddComponent<ScreenManagerScript>();
		var canvas = sm.gameObject;
		var menu = sm.screenMainMenu = Obj("MainMenu", canvas, 0, 0, UI);
		sm.buttonOptions = Btn("Button_settings", menu, sm.executeButtonLeft, LString.SETTINGS, -320, 320);
		sm.buttonQuit = Btn("Button_quit", menu, sm.callParentalLock, LString.QUIT, 320, 320);
		sm.buttonPuzzle = Btn("Button_play", menu, game.callGame, null, 0, -880);
		var image = Btn("Button_image", menu, null, null, 0, -200);
		// Built without a listener first, because ChooseImgScript must exist before its click
		// method can be bound.
		image.GetComponent<Button>().onClick = image.AddComponent<ChooseImgScript>().click;
		var modes = Obj("Modes", menu, 0, 100, UI).AddComponent<ButtonsScript>();
		modes.buttonSprite1 = Art("buttonSprite1");
		modes.buttonSprite2 = Art("buttonSprite2");
		var names = new[] { "Mode3x2", "Mode4x3", "Mode6x3" };
		var clicks = new Action[] { modes.mode3x2, modes.mode4x3, modes.mode6x3 };
		for(int i = 0; i < 3; i++) {
			// x = 400 * (i - 1) puts the three mode buttons at -400, 0 and 400.
			var mode = Btn(names[i], modes.gameObject, clicks[i], null, 400 * (i - 1));
			Obj("Image", mode, 0, 0, UI).AddComponent<Image>();
			Obj("Selected", mode, 0, 0, UI);
		}

		var options = sm.screenOptions = Obj("Options", canvas, 0, 0, UI);
		var window = sm.windowOption = Obj("WindowOption", options, 0, 1200, UI);
		Label("Title", window, LString.SETTINGS);
		sm.buttonMusic = Btn("Button_music", window, sm.switchMusic, LString.MUSIC, -200);
		sm.buttonSounds = Btn("Button_sounds", window, sm.switchSfx, null, 200);
		Obj("Icon", sm.buttonMusic, 0, 0, UI).AddComponent<Image>();
		Obj("Icon", sm.buttonSounds, 0, 0, UI).AddComponent<Image>();
		Btn("Button_instructions", window, sm.callInstructions, null, -200, -300);
		Btn("Button_about", window, sm.callAbout, null, 200, -300);
		sm.buttonOption = Btn("Button_back", options, sm.callMenu, LString.MAIN_MENU, 0, -1200);

		var quit = sm.screenQuit = Obj("Quit", canvas, 0, 0, UI);
		sm.windowQuit = Obj("WindowQuit", quit, 0, 1200, UI);
		Label("Title", sm.windowQuit, LString.REALLY_QUIT);
		Btn("Button_yes", sm.windowQuit, sm.QuitApp, LString.YES, -200, -300);
		Btn("Button_no", sm.windowQuit, sm.callMenuFromQuit, LString.NO, 200, -300);

		var parent = sm.screenParent = Obj("Parent", canvas, 0, 0, UI);
		sm.buttonQuit2 = Btn("Button_close", parent, sm.clicOnQuitParental, null, 0, -1200);
		sm.windowParent = Obj("WindowParent", parent, 0, 1200, UI);
		Label("Title", sm.windowParent, LString.PARENT);
		var panel = Obj("Panel", sm.windowParent, 0, 0, UI);
		Label("Question", panel, null);
		var answers = Obj("Answers", panel, 0, -300, UI);
		for(int i = 1; i <= 3; i++) {
			// Label's parent is the button that Btn returns, so b1, b2 and b3 sit at x = -300, 0
			// and 300, each with an empty Number child.
			Label("Number", Btn("b" + i, answers, sm.executeParentalLock, null, 300 * (i - 2)), null);
		}
		// Parent, Instructions, About and ShadowHolder start inactive. show marks them off, and
		// click cannot reach their buttons until a script activates them.
		Off(parent);

		var instructions = Off(sm.screenInstructions = Obj("Instructions", canvas, 0, 0, UI));
		sm.windowInstructions = Obj("WindowInstructions", instructions, 0, 1200, UI);
		Label("Title", sm.windowInstructions, LString.INSTRUCTIONS);
		Label("Text", sm.windowInstructions, LString.INS_TXT);
		sm.buttonInstructionsQuit = Btn("Button_insBack", instructions, sm.callOptionFromIns, null, 0, -1200);
		var about = Off(sm.screenAbout = Obj("About", canvas, 0, 0, UI));
		sm.windowAbout = Obj("WindowAbout", about, 0, 1200, UI);
		Label("Title", sm.windowAbout, LString.ABOUT);
		sm.buttonAboutQuit = Btn("Button_aboutBack", about, sm.callOptionFromAbout, null, 0, -1200);

		var holder = Off(Obj("ShadowHolder", canvas, 0, 0, UI));
		sm.globalShadow = Obj("GlobalShadow", holder, 0, 0, UI);
		sm.globalShadow.AddComponent<Image>().color = new Color(0, 0, 0, 0);
		sm.ic_on = Art("ic_on");
		sm.ic_off = Art("ic_off");
		sm.ic_snd_on = Art("ic_snd_on");
		sm.ic_snd_off = Art("ic_snd_off");
	}

	/// <summary>
	/// Runs at the end of the frame that loaded "hra", after the old scene's unkept roots are
	/// destroyed. Its scripts get Awake and Start on the next frame.
	/// </summary>
	static void BuildGame() {
		var cam = Obj("MainCamera", null);
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<ResizeCameraSize>();
		cam.AddComponent<ScreenShake>();

		var ballons = Obj("Ballons", null).AddComponent<BallonScript>();
		// The prefab is built inactive, and Instantiate copies activeSelf, so each copy stays
		// inactive until a script turns it on.
		var ballon = ballons.ballonPrefab = Off(Obj("Ballon", ballons.gameObject));
		ballon.AddComponent<Image>();
		ballon.AddComponent<SpriteRenderer>().sprite = Art("ballon");
		ballon.AddComponent<BoxCollider2D>();
		var self = ballon.AddComponent<BallonSelfScript>();
		// PopAnimation and Explosion are siblings of the prefab, not inside it, so every copy made
		// from the prefab keeps pointing at these same two objects.
		self.popAnimation = Off(Obj("PopAnimation", ballons.gameObject));
		var pop = self.popAnimation.AddComponent<Animator>();
		// Describe shows ballon_pop_2 for half a second of active time after the object is
		// switched on, then "ended".
		pop.state = "ballon_pop_2";
		pop.length = 0.5f;
		self.popAnimation.AddComponent<SpriteRenderer>();
		self.psExplosion = Off(Obj("Explosion", ballons.gameObject)).AddComponent<ParticleSystem>();

		var hamburger = Obj("Hamburger", null).AddComponent<HamburgerScript>();
		hamburger.hbSprites = new SpriteRenderer[3];
		for(int i = 0; i < 3; i++) {
			hamburger.hbSprites[i] = Obj("Hamburger_" + i, hamburger.gameObject).AddComponent<SpriteRenderer>();
			hamburger.hbSprites[i].sprite = Art("hamburger_" + i);
		}

		for(int i = 0; i < 2; i++) {
			// i = 0 gives (-2, 1) and i = 1 gives (2, -1).
			var piece = Obj("Piece_" + i, null, 4 * i - 2, 1 - 2 * i);
			piece.AddComponent<IndexScript>().pieceIdx = i;
			Obj("Mask", piece).AddComponent<SpriteMask>().sprite = Art("piece_" + i);
		}
		Obj("Shadows", null).AddComponent<ShadowsScript>();

		var animation = Obj("Animation", null).AddComponent<ballonsScript>();
		var anim = (animation.goAnimation = Obj("Anim", animation.gameObject)).AddComponent<Animator>();
		// Its length of 2 seconds at speed 1 is 120 frames of active time.
		anim.state = "test4";
		anim.length = 2;
	}
}
