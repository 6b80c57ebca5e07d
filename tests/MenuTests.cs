/*
 * Tests for the menu scene, covering the parental lock, options, quit, persisted sound settings,
 * mode choice, localisation and camera sizing. Each test begins from Fresh's reset. Screens are
 * opened through Fresh.Unlock, which clicks a button, waits for the slide, then clicks an answer
 * button chosen by summing the two numbers in the question.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Fresh
{
	[Fact]
	public void StartShowsTheMainMenuAndPlaysMusic() {
		Do("wait 0.5");
		Assert.True(On("MainMenu"));
		Assert.False(On("Options") || On("Quit") || On("Parent"));
		Assert.True(SoundManagerScript.instance.music.isPlaying);
		// The settings button must rest at its local origin once the opening half second has
		// passed.
		Assert.Equal(Vector3.zero, Find("Button_settings").transform.localPosition);
		Assert.Equal(5, Camera.main.orthographicSize);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.False(Input.multiTouchEnabled);
	}

	[Theory]
	[InlineData("Button_settings", "Options")]
	[InlineData("Button_quit", "Quit")]
	public void RightAnswerGoesOn(string button, string screen) {
		Unlock(button);
		Assert.True(On(screen));
		Assert.False(On("MainMenu") || On("Parent"));
	}

	[Fact]
	public void AnswersHoldTheSumOnce() {
		Do("click Button_settings");
		// Exactly one of the three answer buttons shows the sum, so Answers(true) can safely take
		// its first element.
		Assert.Single(Answers(true));
		Assert.Equal(2, Answers(false).Length);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WrongAnswerOrCloseReturnsToTheMenu(bool close) {
		Do("click Button_settings", "wait 1");
		Do(close ? "click Button_close" : "click " + Answers(false)[0], "wait 1");
		Assert.True(On("MainMenu"));
		Assert.False(On("Parent") || On("Options"));
	}

	[Fact]
	public void ClickWhileSlidingIsIgnored() {
		// The quit click arrives while the lock for settings is still sliding in, and it must be
		// ignored, so the right answer leads to Options.
		Do("click Button_settings", "click Button_quit", "wait 1");
		Do("click " + Answers(true)[0], "wait 1");
		Assert.True(On("Options"));
	}

	[Fact]
	public void MusicOffIsSavedAndKept() {
		Unlock("Button_settings");
		Do("click Button_music");
		Assert.False(SoundManagerScript.instance.music.isPlaying);
		Assert.Equal("ic_off", Find("Button_music").transform.GetChild(0).GetComponent<Image>().sprite.name);
		// The default of -1 tells a stored 0 apart from a missing key.
		Assert.Equal(0, PlayerPrefs.GetInt("music", -1));
		// This restart keeps the prefs file, so music must stay off on the next launch.
		Start(keepPrefs: true);
		Do("wait 0.1");
		Assert.False(SoundManagerScript.instance.music.isPlaying);
	}

	[Fact]
	public void SoundsOffSilencesClicks() {
		Unlock("Button_settings");
		Do("click Button_sounds");
		// Clearing the captured output drops the clicks made so far, so only the music button's
		// click is checked.
		output.GetStringBuilder().Clear();
		Do("click Button_music");
		Assert.DoesNotContain("sfx_click", output.ToString());
	}

	[Theory]
	[InlineData(null, true)]
	[InlineData(0, false)]
	[InlineData(5, true)]
	public void SavedSettingReadsAsOnUnlessZero(int? stored, bool on) {
		// The null case leaves the prefs file deleted by the reset, so both settings read as on.
		if(stored != null) {
			PlayerPrefs.SetInt("music", stored.Value);
			Start(keepPrefs: true);
			// The sfx value is written only after the restart, yet the sounds icon is still
			// expected to follow it once Options opens.
			PlayerPrefs.SetInt("sfx", stored.Value);
		}
		Assert.Equal(on, SoundManagerScript.instance.music.isPlaying);
		Unlock("Button_settings");
		// Only a stored 0 reads as off, while a stored 5 counts as on, just as a missing key does.
		Assert.Equal(on ? "ic_snd_on" : "ic_snd_off", Find("Button_sounds").transform.GetChild(0).GetComponent<Image>().sprite.name);
	}

	[Theory]
	[InlineData("Button_instructions", "Instructions", "Button_insBack")]
	[InlineData("Button_about", "About", "Button_aboutBack")]
	public void InstructionsAndAboutReturnToOptions(string open, string screen, string back) {
		Unlock("Button_settings");
		Do("click " + open, "wait 1");
		Assert.True(On(screen));
		Assert.False(On("Options"));
		Do("click " + back, "wait 1");
		Assert.True(On("Options"));
		Assert.False(On(screen));
	}

	[Fact]
	public void SecondOpenIsIgnored() {
		Unlock("Button_settings");
		// About is requested while Instructions is still opening, and that second request must be
		// ignored.
		Do("click Button_instructions", "call Canvas callAbout", "wait 1");
		Assert.False(On("About"));
	}

	[Fact]
	public void YesQuitsAndNoReturns() {
		Unlock("Button_quit");
		Do("click Button_no", "wait 1");
		Assert.True(On("MainMenu"));
		Assert.False(On("Quit"));
		Unlock("Button_quit");
		Do("click Button_yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EscapeAsksForQuitAndClosesIt() {
		// Escape on the main menu brings up the parental lock, answering it opens Quit, and a
		// second Escape closes Quit.
		Do("wait 0.5", "key Escape", "wait 1");
		Do("click " + Answers(true)[0], "wait 1");
		Assert.True(On("Quit"));
		Do("key Escape", "wait 1");
		Assert.True(On("MainMenu"));
		Assert.False(On("Quit"));
	}

	[Fact]
	public void ModeSurvivesTheGameScene() {
		Do("click Mode6x3");
		Assert.Contains("sfx_click", output.ToString());
		// Child 1 of a mode button is its selected marker, shown only on the chosen mode.
		Assert.True(Find("Mode6x3").transform.GetChild(1).gameObject.activeSelf);
		Assert.False(Find("Mode3x2").transform.GetChild(1).gameObject.activeSelf);
		Do("click Button_play", "wait 0.2");
		Assert.NotNull(Find("Ballons"));
		Assert.Null(Find("Canvas"));
		// Mode6x3 must be stored as 2 and survive the scene change, and the sound and data
		// managers must still be findable while the menu Canvas is gone.
		Assert.Equal(2, GameDataManager.instance.iSelectedMode);
		Assert.NotNull(Find("SoundManager"));
		Assert.NotNull(Find("GameDataManager"));
	}

	[Fact]
	public void SameModeAgainPlaysNoClick() {
		// Mode3x2 is the selection at startup, so clicking it again plays no click sound.
		Do("click Mode3x2");
		Assert.DoesNotContain("sfx_click", output.ToString());
	}

	[Fact]
	public void ImageButtonLogs() {
		Do("click Button_image");
		Assert.Contains("janko je vemeno", output.ToString());
	}

	[Theory]
	[InlineData("de-DE", "Einstellungen", "Ja")]
	[InlineData("it-IT", "Impostazioni", "Sì")]
	[InlineData("ja-JP", "Settings", "Yes")]
	public void LabelsInTheSystemLanguage(string language, string settings, string yes) {
		// The reset runs with the given UI culture, and ja-JP gets the English labels.
		Start(language: language);
		Assert.Equal(settings, Text(Find("Button_settings")));
		Assert.Equal(yes, Text(Find("Button_yes")));
		// An unknown id returns an empty string and writes the id to the output.
		Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_ID"));
		Assert.Contains("NO_SUCH_ID", output.ToString());
	}

	[Theory]
	[InlineData(1600, 1000, 5.6f)]
	[InlineData(1000, 1000, 5.5f)]
	public void CameraSizeFitsTheAspect(int width, int height, float size) {
		Do($"screen {width} {height}", "click Button_play", "wait 0.1");
		// The menu camera's size is 5, and the game scene's size depends on the screen ratio: 5.6
		// at 1600 by 1000 and 5.5 for a square screen.
		Assert.Equal(size, Camera.main.orthographicSize);
	}
}
