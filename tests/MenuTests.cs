using UnityEngine;
using Xunit;

public class MenuTests : Fresh
{
	[Fact]
	public void StartShowsTheMainMenuAndPlaysMusic() {
		Do("wait 0.5");
		Assert.True(On("MainMenu"));
		Assert.False(On("Options") || On("Quit") || On("Parent"));
		Assert.True(SoundManagerScript.instance.music.isPlaying);
		Assert.Equal(Vector3.zero, Find("Button_settings").transform.localPosition);
		Assert.Equal(5, Camera.main.orthographicSize);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
		Assert.False(Input.multiTouchEnabled);
	}
}
