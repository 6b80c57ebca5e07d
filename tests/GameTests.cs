using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Fresh
{
	public GameTests() => Do("click Button_play", "wait 0.2");

	[Fact]
	public void HamburgerDropsThenFadesOutInTurn() {
		Do("call Hamburger Play", "wait 3");
		var sprites = Get<HamburgerScript>("Hamburger").hbSprites;
		Assert.All(sprites, s => Assert.Equal(0, s.transform.localPosition.y));
		Assert.All(sprites, s => Assert.Equal(Color.white, s.color));
		Do("call Hamburger Stop", "wait 0.3");
		Assert.True(sprites[0].color.a < sprites[1].color.a && sprites[1].color.a < sprites[2].color.a);
		Do("wait 1");
		Assert.All(sprites, s => Assert.True(s.color.a < 0.1f));
		Assert.False(Get<HamburgerScript>("Hamburger").isPlaying);
	}
}
