/*
 * Runs the main-menu UI: the menu, options, quit, parental arithmetic check, instructions and
 * about panels. A screen is shown by activating its GameObject and tweening its window and buttons
 * to Vector3.zero with LeanTween. It is hidden by tweening them back to stored positions, and a
 * completion callback then deactivates it. The shared _AnimationLock is set when a transition
 * starts and cleared when a show tween completes, and Escape and callParentalLock ignore input
 * while it is set. A correct parental answer leads to options or quit, depending on _nextMode,
 * while a shadow image fades in behind the parental screen and fades out on every return to the
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ScreenManagerScript : MonoBehaviour
{
	public GameObject screenOptions;
	public GameObject screenMainMenu;
	public GameObject screenQuit;
	public GameObject screenParent;
	public GameObject screenInstructions;
	public GameObject screenAbout;

	[Header("Option screen")]
	public GameObject windowOption;
	public GameObject buttonOption;
	public GameObject buttonMusic;
	public GameObject buttonSounds;

	/// <summary>
	/// Both are captured in Start from the options window and button, and they also serve as the
	/// hide targets for the parental, instructions and about panels.
	/// </summary>
	private Vector3 vecBasePosWindow;
	private Vector3 vecBasePosButton;

	[Header("Menu screen")]
	public GameObject buttonQuit;
	public GameObject buttonOptions;
	public GameObject buttonPuzzle;

	[Header("Quit screen")]
	public GameObject windowQuit;
	private Vector3 vecQuitBase;

	/// <summary>
	/// This is where the puzzle button goes when the menu shows: its starting anchored position,
	/// with y forced to -440 in Start.
	/// </summary>
	private Vector3 vecReturnPuzzle;
	/// <summary>
	/// These are the positions the quit, options and puzzle buttons slide to when the menu hides.
	/// </summary>
	private Vector3 bQBVec = new Vector3(320, 320, 0);
	private Vector3 bOBVec = new Vector3(-320, 320, 0);
	private Vector3 bPBVec = new Vector3(0, -880, 0);

	[Header("Parent screen")]
	public GameObject buttonQuit2;
	public GameObject windowParent;
	/// <summary>
	/// Holds the index, 0 to 2, of the answer button that shows the true sum, and it is matched
	/// against the button names b1 to b3.
	/// </summary>
	private int correctButtonIdx;

	[Header("Instructions screen")]
	public GameObject windowInstructions;
	public GameObject buttonInstructionsQuit;

	[Header("About screen")]
	public GameObject windowAbout;
	public GameObject buttonAboutQuit;
	/// <summary>
	/// Set while instructions or about is open and cleared only when that panel's hide tween
	/// finishes, so a second open is refused until then.
	/// </summary>
	private bool _bLock;

	[Header("Images")]
	public Sprite ic_on;
	public Sprite ic_off;
	public Sprite ic_snd_on;
	public Sprite ic_snd_off;

	[Header("Shadow")]
	public GameObject globalShadow;

	/// <summary>
	/// 0 sends a correct parental answer to options, and any other value sends it to quit.
	/// </summary>
	private int _nextMode;
	/// <summary>
	/// Set when a transition starts and cleared by a show tween's completion callback.
	/// </summary>
	private bool _AnimationLock;


	private void Start() {
		vecBasePosWindow = windowOption.GetComponent<RectTransform>().anchoredPosition;
		vecBasePosButton = buttonOption.GetComponent<RectTransform>().anchoredPosition;
		vecReturnPuzzle = buttonPuzzle.GetComponent<RectTransform>().anchoredPosition;
		vecQuitBase = windowQuit.GetComponent<RectTransform>().anchoredPosition;

		vecReturnPuzzle.y = -440;

		showMenuScreen();
	}

	private void Update() {
		// The branches are tested in order. During tweens several screens can be active at once,
		// so the first match decides.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(isLock()) {
				return;
			}
			if( !screenMainMenu.activeSelf && screenQuit.activeSelf ) {
				callMenuFromQuit();
			} else if( screenMainMenu.activeSelf && !screenParent.activeSelf ) {
				// Mode 1 makes a correct answer open the quit screen, and mode 0 opens options. It is set
				// after the call, so a button still selected from an earlier click does not override it.
				callParentalLock();
				_nextMode = 1;
			} else if( !screenMainMenu.activeSelf && screenOptions.activeSelf ) {
				callMenu();
			} else if( screenAbout.activeSelf && !screenOptions.activeSelf ) {
				callOptionFromAbout();
			} else if( screenInstructions.activeSelf && !screenOptions.activeSelf ) {
				callOptionFromIns();
			} else if( screenParent.activeSelf ) {
				returnToMenuFromParental();
			}
		}
	}

	/// <summary>
	/// Runs before Start, so the menu is active and quit and options are hidden before Start reads
	/// positions and shows the menu.
	/// </summary>
	private void Awake() {
		screenQuit.SetActive( false );
		screenOptions.SetActive( false );
		screenMainMenu.SetActive( true );
	}

	public void callOptions() {
		screenOptions.SetActive( true );
		showOptionsScreen( 0 ); hideMenu();
	}

	public void callOptionsFromParental() {
		// A missing key reads as -1 and counts as on, a stored 0 means off, and any other value
		// means on.
		int vSfx = PlayerPrefs.GetInt( "sfx", -1 );
		int vMus = PlayerPrefs.GetInt( "music", -1 );

		SoundManagerScript.instance.bMusic = vMus == -1 ? true : vMus == 0 ? false : true;
		SoundManagerScript.instance.bSfx = vSfx == -1 ? true : vSfx == 0 ? false : true;

		screenOptions.SetActive( true );

		buttonMusic.transform.GetChild( 0 ).GetComponent<Image>().sprite = SoundManagerScript.instance.bMusic ? ic_on : ic_off;
		buttonSounds.transform.GetChild( 0 ).GetComponent<Image>().sprite = SoundManagerScript.instance.bSfx ? ic_snd_on : ic_snd_off;

		// The 0.45s delay lets the parental window's 0.4s hide tween finish before options slide
		// in.
		showOptionsScreen( 0.45f );
		hideParentScreen();
	}

	public void callQuitFromParental() {
		screenQuit.SetActive( true );
		SoundManagerScript.instance.playSfxClick();
		showQuitScreen( 0.4f );
		hideParentScreen();
	}

	public void executeButtonLeft() {
		callParentalLock();
	}

	private int getValue(int answer) {
		int value;

		// Random.Range with ints excludes the max, so values run 1 to 18, covering every possible
		// sum. It redraws until the value differs from the answer, but two wrong answers may still
		// match each other.
		value = UnityEngine.Random.Range(1, 19);
		while(answer == value) {
			value = UnityEngine.Random.Range(1, 19);
		}
		return value;
	}

	public void callParentalLock() {
		int first;
		int second;
		int sum;

		if(isLock()) { 
			return;
		}

		lockAnimation();
		SoundManagerScript.instance.playSfxClick();
		// With nothing selected, _nextMode keeps its earlier value; Escape sets 1 after this call.
		if( EventSystem.current.currentSelectedGameObject != null) {
			var objName = EventSystem.current.currentSelectedGameObject.name;
			_nextMode = objName == "Button_settings" ? 0 : 1;
		}
		screenParent.SetActive( true );

		// Each operand is 1 to 9. Example: 3 + 4 gives a sum of 7, and with correctButtonIdx 2 the
		// third button shows 7 while the other two show random values from 1 to 18 other than 7.
		first = UnityEngine.Random.Range(1, 10);
		second = UnityEngine.Random.Range(1, 10);
		sum = first + second;
		correctButtonIdx = UnityEngine.Random.Range(0, 3);
		// The question text is child 1, then child 1, then child 0 of the parental screen. The
		// three answer buttons are the children of child 1, child 1, child 1, and each holds its
		// label as child 0.
		screenParent.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = first + " + " + second + " = ?";
		for(int i = 0; i < 3; i++) {
			screenParent.transform.GetChild( 1 ).GetChild( 1 ).GetChild(1).GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text = correctButtonIdx == i ? string.Empty + sum : string.Empty + getValue(sum);
		}

		darkScreen();

		showParentScreen();
		hideMenu();
	}

	private void darkScreen() {
		// Activates the shadow's parent first, then fades the image alpha from 0 to 0.5 over 0.4s.
		globalShadow.transform.parent.gameObject.SetActive( true );
		LeanTween.value(globalShadow, 0, 0.5f, 0.4f).setOnUpdate((float val) => {
			var img = globalShadow.GetComponent<Image>();
			var c = img.color;
			c.a = val;
			img.color = c;
		});
	}

	private void lightScreen() {
		// The reverse fade, where the parent is deactivated only once alpha reaches 0.
		LeanTween.value(globalShadow, 0.5f, 0, 0.4f).setOnUpdate((float val) => {
			var img = globalShadow.GetComponent<Image>();
			var c = img.color;
			c.a = val;
			img.color = c;
		}).setOnComplete(DisableShadow);
	}

	private void DisableShadow() {
		globalShadow.transform.parent.gameObject.SetActive(false);
	}

	public void callMenu() {
		SoundManagerScript.instance.playSfxClick();
		screenMainMenu.SetActive(true);
		// Sets no lock, and showMenuScreen's completion clears _AnimationLock either way.
		hideOptionScreen(); showMenuScreen();
	}

	public void callMenuFromQuit() {
		SoundManagerScript.instance.playSfxClick();
		screenMainMenu.SetActive(true);
		hideQuitScreen(); showMenuScreen();
	}

	public void QuitApp() {
		SoundManagerScript.instance.playSfxClick();
		Application.Quit();
	}

	/// <summary>
	/// Ignores clicks while a transition is locked or when the parental screen is already closed.
	/// </summary>
	public void clicOnQuitParental() {
		if(isLock()) {
			return;
		}
		if( screenParent.gameObject.activeSelf == false ) {
			return;
		}

		SoundManagerScript.instance.playSfxClick();
		returnToMenuFromParental();
	}

	public void returnToMenuFromParental() {
		// The lock stays on until showMenuScreen's puzzle-button tween completes.
		lockAnimation();
		screenMainMenu.SetActive( true );
		hideParentScreen();
		showMenuScreen();
	}

	private void showParentScreen() {
		LeanTween.move(windowParent.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutBack);
		// The lock set by callParentalLock clears when this tween ends.
		LeanTween.move(buttonQuit2.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setOnComplete(unlockAnimationLock);
	}

	private void hideParentScreen() {
		LeanTween.move(windowParent.GetComponent<RectTransform>(), vecBasePosWindow, 0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.move(buttonQuit2.GetComponent<RectTransform>(), vecBasePosButton, 0.4f).setOnComplete(deactivateParental);
	}

	private void showOptionsScreen(float wait) {
		LeanTween.move(windowOption.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(wait);
		LeanTween.move(buttonOption.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setDelay(wait);
	}

	private void hideOptionScreen() {
		LeanTween.move(windowOption.GetComponent<RectTransform>(), vecBasePosWindow, 0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.move(buttonOption.GetComponent<RectTransform>(), vecBasePosButton, 0.4f).setOnComplete(deactivateOptions);
	}

	private void showMenuScreen() {
		// Fades the shadow out each time the menu shows, including the first show from Start.
		lightScreen();
		LeanTween.move(buttonQuit.GetComponent<RectTransform>(), Vector3.zero, 0.4f);
		LeanTween.move(buttonOptions.GetComponent<RectTransform>(), Vector3.zero, 0.4f);
		LeanTween.move(buttonPuzzle.GetComponent<RectTransform>(), vecReturnPuzzle, 0.4f).setOnComplete(unlockAnimationLock);
	}

	private void hideMenu() {
		LeanTween.move(buttonQuit.GetComponent<RectTransform>(), bQBVec, 0.4f);
		LeanTween.move(buttonOptions.GetComponent<RectTransform>(), bOBVec, 0.4f);
		// The menu is deactivated only after its buttons have slid away.
		LeanTween.move(buttonPuzzle.GetComponent<RectTransform>(), bPBVec, 0.4f).setOnComplete(deactivateMenu);
	}

	private void showQuitScreen(float wait) {
		LeanTween.move(windowQuit.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(wait);
	}

	private void hideQuitScreen() {
		LeanTween.move(windowQuit.GetComponent<RectTransform>(), vecQuitBase, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(deactivateQuit);
	}

	private void deactivateMenu() {
		screenMainMenu.SetActive(false);
	}

	private void deactivateOptions() {
		screenOptions.SetActive(false);
	}

	private void deactivateQuit() {
		screenQuit.SetActive(false);
	}

	private void deactivateParental() {
		screenParent.SetActive(false);
	}

	public void executeParentalLock() {
		// Identifies the clicked button by name. Any wrong button, or a name other than b1 to b3,
		// returns to the menu.
		var objName = EventSystem.current.currentSelectedGameObject.name;
		SoundManagerScript.instance.playSfxClick();
		if(objName.Equals("b1") && correctButtonIdx == 0) {
			executePress();
		} else if(objName.Equals("b2") && correctButtonIdx == 1) {
			executePress();
		} else if(objName.Equals("b3") && correctButtonIdx == 2) {
			executePress();
		} else {
			returnToMenuFromParental();
		}
	}

	private void executePress() {
		if( _nextMode == 0 ) {
			callOptionsFromParental();  // show sub menu options
		} else {
			callQuitFromParental();
		}
	}

	public void switchMusic() {
		SoundManagerScript.instance.playSfxClick();
		SoundManagerScript.instance.switchMusic();
		buttonMusic.transform.GetChild(0).GetComponent<Image>().sprite = SoundManagerScript.instance.bMusic ? ic_on : ic_off;
		// Stores 1 or 0, which callOptionsFromParental and SoundManagerScript.Start read back.
		PlayerPrefs.SetInt("music", SoundManagerScript.instance.bMusic ? 1 : 0);
	}

	public void switchSfx() {
		// Toggled before the click plays, so the click is heard only when sounds are turned on.
		SoundManagerScript.instance.switchSounds();
		SoundManagerScript.instance.playSfxClick();
		buttonSounds.transform.GetChild(0).GetComponent<Image>().sprite = SoundManagerScript.instance.bSfx ? ic_snd_on : ic_snd_off;
		PlayerPrefs.SetInt("sfx", SoundManagerScript.instance.bSfx ? 1 : 0);
	}

	public void callInstructions() {
		if(_bLock) {
			return;
		}
		SoundManagerScript.instance.playSfxClick();
		screenInstructions.SetActive(true);
		showInstructions(0.4f);
		hideOptionScreen();
		_bLock = true;
	}

	private void showInstructions(float wait) {
		// The animation lock clears when the button tween ends, 0.8s after the call (0.4s delay
		// plus 0.4s move).
		lockAnimation();
		LeanTween.move(windowInstructions.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(wait);
		LeanTween.move(buttonInstructionsQuit.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setDelay(wait).setOnComplete(unlockAnimationLock);
	}

	public void callOptionFromIns() {
		SoundManagerScript.instance.playSfxClick();
		screenOptions.SetActive(true);
		hideInstructions();
		// Options wait 0.4s while the instructions panel slides off.
		showOptionsScreen(0.4f);
	}

	private void hideInstructions() {
		LeanTween.move(windowInstructions.GetComponent<RectTransform>(), vecBasePosWindow, 0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.move(buttonInstructionsQuit.GetComponent<RectTransform>(), vecBasePosButton, 0.4f).setOnComplete(deactivateInstructions);
	}

	private void deactivateInstructions() {
		screenInstructions.SetActive(false);
		// Clearing _bLock here lets instructions or about open again.
		_bLock = false;
	}

	public void callAbout() {

		if(_bLock) {
			return;
		}
		SoundManagerScript.instance.playSfxClick();
		screenAbout.SetActive(true);
		showAbout(0.4f);
		hideOptionScreen();
		_bLock = true;
	}

	private void showAbout(float wait) {
		lockAnimation();
		LeanTween.move(windowAbout.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(wait);
		LeanTween.move(buttonAboutQuit.GetComponent<RectTransform>(), Vector3.zero, 0.4f).setDelay(wait).setOnComplete(unlockAnimationLock);
	}

	public void callOptionFromAbout() {
		SoundManagerScript.instance.playSfxClick();
		screenOptions.SetActive(true);
		hideAbout();
		// Options wait 0.4s while the about panel slides off.
		showOptionsScreen(0.4f);
	}

	private void hideAbout() {
		LeanTween.move(windowAbout.GetComponent<RectTransform>(), vecBasePosWindow, 0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.move(buttonAboutQuit.GetComponent<RectTransform>(), vecBasePosButton, 0.4f).setOnComplete(deactivateAbout);
	}

	private void deactivateAbout() {
		screenAbout.SetActive(false);
		_bLock = false;
	}

	private void unlockAnimationLock() {
		_AnimationLock = false;
	}

	private void lockAnimation() {
		_AnimationLock = true;
	}

	private bool isLock() {
		return _AnimationLock;
	}
}
