/*
 * Tests for the game scene's effects, each starting with the example reset by Fresh and the play
 * button clicked so that the game scene is loaded. Each test drives a scene object through "call"
 * commands and simulated waits, then checks positions, colours, alpha and audio read straight from
 * the objects or from the captured console output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Fresh
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the base constructor's reset runs first and
	/// then this click loads a fresh game scene each time.
	/// </summary>
	public GameTests() => Do("click Button_play", "wait 0.2");

	[Fact]
	public void HamburgerDropsThenFadesOutInTurn() {
		// After three seconds the drop is expected to be complete, with every layer at local
		// height zero and fully opaque white.
		Do("call Hamburger Play", "wait 3");
		var sprites = Get<HamburgerScript>("Hamburger").hbSprites;
		Assert.All(sprites, s => Assert.Equal(0, s.transform.localPosition.y));
		Assert.All(sprites, s => Assert.Equal(Color.white, s.color));
		Do("call Hamburger Stop", "wait 0.3");
		// Alpha must rise strictly from sprite 0 to sprite 2 at this point, which shows that the
		// layers fade one after another, with the first one leading.
		Assert.True(sprites[0].color.a < sprites[1].color.a && sprites[1].color.a < sprites[2].color.a);
		Do("wait 1");
		Assert.All(sprites, s => Assert.True(s.color.a < 0.1f));
		Assert.False(Get<HamburgerScript>("Hamburger").isPlaying);
	}

	[Fact]
	public void BallonsRisePopAndLeave() {
		Do("call Ballons SetActive true", "call Ballons Play", "wait 0.1");
		// The scene holds 25 balloons named Ballon_0 to Ballon_24, and every one of them must
		// start active below y = -6.5.
		var ballons = Enumerable.Range(0, 25).Select(i => Find("Ballon_" + i)).ToArray();
		Assert.All(ballons, b => Assert.True(b.activeSelf && b.transform.position.y < -6.5f));
		var y = ballons[3].transform.position.y;
		Do("wait 0.5");
		Assert.True(ballons[3].transform.position.y > y);
		Do("tap Ballon_3");
		var sprite = ballons[3].GetComponent<SpriteRenderer>();
		Assert.False(sprite.enabled || ballons[3].GetComponent<BoxCollider2D>().enabled);
		Assert.Contains("sound: sfx_pop", output.ToString());
		// Child 1 of a balloon holds its burst particles, which take the balloon's colour and a
		// start size of twice its x scale.
		var burst = ballons[3].transform.GetChild(1).GetComponent<ParticleSystem>();
		Assert.True(burst.isPlaying);
		Assert.Equal(sprite.color, burst.main.startColor);
		Assert.Equal(ballons[3].transform.localScale.x * 2, burst.main.startSize);
		// Eleven seconds gives every balloon time to leave, after which each one is inactive and
		// the effect reports that it is no longer playing.
		Do("call Ballons Stop", "wait 11");
		Assert.All(ballons, b => Assert.False(b.activeSelf));
		Assert.False(Get<BallonScript>("Ballons").isPlaying);
	}

	[Fact]
	public void ShakeMovesTheCameraThenPutsItBack() {
		var rest = Find("MainCamera").transform.position;
		// The camera must be off its rest position 0.1 seconds in and back at that exact position
		// once 0.6 seconds have passed.
		Do("call MainCamera VibrateForTime 0.5 0.7", "wait 0.1");
		Assert.NotEqual(rest, Find("MainCamera").transform.position);
		Do("wait 0.5");
		Assert.Equal(rest, Find("MainCamera").transform.position);
	}

	[Fact]
	public void ShadowsFollowThePieces() {
		Do("call Shadows createShadows 2", "call Shadows setObject 0 Piece_0", "call Shadows setObject 1 Piece_1");
		Find("Piece_1").transform.position = new Vector3(3, 2, 0);
		Do("wait 0.1");
		for(int i = 0; i < 2; i++) {
			var shadow = Find("Shadows").transform.GetChild(i);
			var mask = Find("Piece_" + i).transform.GetChild(0);
			// Each shadow sits at its piece's mask position shifted by (0.1, -0.1) and copies the
			// mask's sprite, so moving Piece_1 must move shadow 1 within one wait.
			Assert.Equal(mask.position + new Vector3(0.1f, -0.1f, 0), shadow.position);
			Assert.Equal(mask.GetComponent<SpriteMask>().sprite, shadow.GetComponent<SpriteRenderer>().sprite);
		}
	}

	[Fact]
	public void AnimationRestartsAtWholePlaces() {
		var anim = Find("Anim");
		var animator = anim.GetComponent<Animator>();
		for(int i = 0; i < 3; i++) {
			// Each 5.1 second wait is expected to take in one restart, and the new position must
			// be whole numbers from -4 to 3 on both axes.
			Do("wait 5.1");
			Assert.True(anim.activeSelf && animator.GetCurrentAnimatorStateInfo(0).IsName("test4"));
			var p = anim.transform.position;
			Assert.True(p.x == (int)p.x && p.y == (int)p.y && p.x >= -4 && p.x <= 3 && p.y >= -4 && p.y <= 3);
		}
	}

	[Fact]
	public void SoundsPlayUnlessOffAndMusicFades() {
		Do("call SoundManager playSfxBark");
		Assert.Contains("sound: sfx_bark", output.ToString());
		// Sound effects are switched off on the instance directly, so the next effect is expected
		// to write no sound line to the output.
		SoundManagerScript.instance.bSfx = false;
		Do("call SoundManager playSfxPop");
		Assert.DoesNotContain("sfx_pop", output.ToString());
		var music = SoundManagerScript.instance.music;
		// After one 0.017 second step the volume is 0.9, checked to three decimals, and after
		// another 0.15 seconds it has reached 0.
		Do("call SoundManager fadeOut", "wait 0.017");
		Assert.Equal(0.9f, music.volume, 3);
		Do("wait 0.15");
		Assert.Equal(0, music.volume);
		Do("call SoundManager returnMusic", "wait 0.2");
		Assert.Equal(1, music.volume);
	}
}
