// One test for each thing a player can do, then the rules those rest on. Each drives the scenes that play/
// builds as a user does: frames with keys held, clicks, set and send.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time because they share static state: the Console writer, PlayerPrefs, the
/// loaded engine and Time.fixedDeltaTime, which two tests change.
/// </summary>
public class JobTests
{
	/// <summary>
	/// Everything the game writes to Console during one test ends up here, so assertions can search
	/// it for lines such as "Player plays JumpSound".
	/// </summary>
	readonly StringWriter output = new();

	/// <summary>
	/// xUnit builds a new instance for each fact, so this runs before every test. Prefs are cleared
	/// before Play.Start so that nothing an earlier test saved reaches the new run.
	/// </summary>
	public JobTests()
	{
		Console.SetOut(output);
		Engine.Unload();
		PlayerPrefs.DeleteAll();
		Play.Start();
	}

	/// <summary>
	/// The strings run strictly in order, so "1 space", "1" is one frame with space held followed
	/// by one frame with nothing held.
	/// </summary>
	static void Do(params string[] lines)
	{
		foreach (var line in lines) Play.Do(line);
	}

	/// <summary>Frames with these keys held until the condition holds.</summary>
	static void Until(Func<bool> done, string keys = "")
	{
		// The condition is checked before each frame, so no frame runs if it already holds. The
		// 2000-frame cap stops a condition that never comes true from hanging the test; the next
		// assertion then fails instead.
		for (int i = 0; !done() && i < 2000; i++) Play.Do("1 " + keys);
	}

	/// <summary>
	/// Returns the first match by object name, or null when there is none. T must be a Component
	/// type, or the "as" cast yields null and reading name throws.
	/// </summary>
	static T Get<T>(string name) => Engine.All<T>().FirstOrDefault(c => (c as Component).name == name);
	/// <summary>
	/// The null-conditional with "== true" makes a missing object count as inactive, so Until loops
	/// that wait on a trigger end whether it is disabled or gone.
	/// </summary>
	static bool Active(string name) => Get<Transform>(name)?.gameObject.activeSelf == true;
	static bool Shown(string name) => Get<SpriteRenderer>(name).enabled;
	static float Alpha(string name) => Get<SpriteRenderer>(name).material.color.a;
	static Vector3 Position(string name) => Get<Transform>(name).position;
	static float X(string name) => Position(name).x;
	static Vector2 Velocity(string name) => Get<Rigidbody2D>(name).velocity;
	/// <summary>
	/// Gives NaN when the mixer has no such parameter, so a wrong name fails Assert.Equal instead
	/// of passing as 0.
	/// </summary>
	static float Level(string name) => Get<MixerControl>("Music").myAudioMixer.GetFloat(name, out var v) ? v : float.NaN;

	[Fact]
	public void MainMenuPlaysAndQuitsAfterSavingTheSettings()
	{
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Do("click Play");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Get<PlayerMovement>("Player"));

		// Play.Main reads these commands from standard input one line at a time.
		Console.SetIn(new StringReader("set SoundVol 0.7\nclick Quit\nlook\n"));
		Play.Main();
		Assert.True(Application.quitRequested);
		// 0.7 comes from "set SoundVol" and is read back under the key "volumen", which shows the
		// value was saved before quitting.
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("volumen"));
		Assert.DoesNotContain("scene MainMenu", output.ToString());
	}

	[Fact]
	public void OptionsChangeTheSettingsAndLeavingSavesThemForBothMenus()
	{
		// Two Plus clicks and one Minus leave the count at 2 - 1 = 1, so Minus stays enabled.
		Do("click Options", "click UIRed", "click Plus", "click Plus", "click Minus");
		Assert.Equal(Color.red, Get<Image>("Panel").color);
		Assert.Equal("1", Get<Text>("ItemCountText").text);
		Assert.True(Get<Button>("Minus").interactable);
		Do("set SoundVol 0.5", "set SFXVol 0.25", "set Nombre Ana", "click Back");
		Assert.False(Get<Canvas>("Options").enabled);

		// The extra frame lets the new scene load the saved settings before they are checked.
		Do("click Play", "1");
		Assert.Equal("red", PlayerPrefs.GetString("uicolor"));
		Assert.Equal(Color.red, Get<Image>("Panel").color);
		Assert.Equal(0.5f, Get<Slider>("SoundVol").value);
		Assert.Equal("Ana", Get<InputField>("Nombre").text);
		Assert.Equal("1", Get<Text>("ItemCountText").text);

		// This starts a new run without clearing prefs, so the checks below show that the settings
		// saved on Back carry over.
		Play.Start();
		Do("1");
		Assert.Equal(Color.red, Get<Image>("Panel").color);
		Assert.Equal(0.25f, Get<Slider>("SFXVol").value);
		Assert.Equal("Ana", Get<InputField>("Nombre").text);
		Assert.True(Get<Button>("Minus").interactable);
	}

	[Fact]
	public void ClicksOnAHiddenMenuOrOnMinusAtZeroDoNothing()
	{
		// The Options menu is still hidden here, so this click leaves the count at 0.
		Do("click Plus");
		Assert.Equal("0", Get<Text>("ItemCountText").text);
		Do("click Options", "click Minus");
		Assert.False(Get<Button>("Minus").interactable);
		Assert.Equal("0", Get<Text>("ItemCountText").text);
	}

	[Fact]
	public void PlayerSpeedsUpFacesItsWayAndTheCameraKeepsItsOffset()
	{
		Do("click Play");
		var offset = Position("Main Camera") - Position("Player");
		// After three frames the player is still speeding up; after 30 more it holds the full 8
		// units per second.
		Do("3 right");
		Assert.InRange(Velocity("Player").x, 1, 7);
		Do("30 right");
		Assert.Equal(8, Velocity("Player").x, 2);
		Assert.Equal(40, Get<Animator>("Player").GetFloat("Speed"));
		Assert.Equal(1, Get<Transform>("Player").localScale.x);
		Do("30 left");
		Assert.Equal(-8, Velocity("Player").x, 2);
		Assert.Equal(-1, Get<Transform>("Player").localScale.x);
		Assert.False(Get<CharacterController2D>("Player").migi);
		var now = Position("Main Camera") - Position("Player");
		// The camera must keep its starting offset from the player, to 4 decimals, after 60 frames
		// of movement.
		Assert.Equal(offset.x, now.x, 4);
		Assert.Equal(offset.y, now.y, 4);
	}

	[Fact]
	public void UnderALowCeilingThePlayerStaysCrouchedAndSlower()
	{
		Do("click Play", "60 left");
		Assert.True(X("Player") < -5.4f);
		// Under the ceiling the crouched speed is 8 × 0.36 = 2.88 units per second, leftward.
		Assert.Equal(-8 * 0.36f, Velocity("Player").x, 2);
	}

	[Fact]
	public void PlayerJumpsFromTheGroundAndOnceMoreOnlyWhileFalling()
	{
		Do("click Play", "1 space", "1");
		Assert.Contains("Player plays JumpSound", output.ToString());
		Assert.InRange(Velocity("Player").y, 7, 8);
		// Holding space while rising adds no jump, so y only drops from 7–8 into 6–7.5.
		Do("5 space");
		Assert.InRange(Velocity("Player").y, 6, 7.5f);
		Until(() => Velocity("Player").y < 0);
		Do("3");
		Assert.True(Velocity("Player").y < 0);
		// The first press while falling gives a stronger jump (9–10); the later press while
		// falling does nothing.
		Do("1 space", "1");
		Assert.InRange(Velocity("Player").y, 9, 10);
		Until(() => Velocity("Player").y < 0);
		Do("1 space", "1");
		Assert.True(Velocity("Player").y < 0);
		// Once y is 0 the player has landed; five more frames confirm it stays on the ground
		// before the ground jump is tried again.
		Until(() => Velocity("Player").y == 0);
		Do("5");
		Assert.Equal(0, Velocity("Player").y);
		Do("1 space", "1");
		Assert.InRange(Velocity("Player").y, 7, 8);
	}

	[Fact]
	public void ItemsChangeTheMusicLayersAndItemTwoBreaksTheRock()
	{
		Do("click Play");
		// The player walks right until it reaches the first trigger and the trigger stops being
		// active.
		Until(() => !Active("Trigger1"), "right");
		Assert.Contains("Player plays Shine", output.ToString());
		Assert.Equal(0, Level("Vol_04"));
		Assert.Equal(0, Level("Vol_05"));
		Assert.Equal(-80, Level("Vol_06"));
		Until(() => !Active("Trigger2"), "right");
		Assert.Equal(0, Level("Vol_06"));
		Assert.False(Active("FondoNegro1") || Active("FondoNegro2") || Active("PiedraNormal"));
		Assert.True(Active("PiedraDestruida"));
		Until(() => !Active("Trigger4"), "right");
		Assert.Equal(0, Level("Vol_07") + Level("Vol_08") + Level("Vol_09") + Level("Vol_10"));
		// Four layers at 0 sum to 0, and four muted at -80 sum to -320.
		Assert.Equal(-320, Level("Vol_02") + Level("Vol_03") + Level("Vol_04") + Level("Vol_05"));
	}

	[Fact]
	public void ItemIconsFadeInStayThreeSecondsAndFadeOut()
	{
		Do("click Play");
		Assert.Equal(0, Alpha("Thought"));
		Until(() => !Active("Trigger1"), "right");
		// Frame counts time the icons: faded in after 45 frames, still shown 140 frames later, and
		// gone 60 frames after that.
		Do("45");
		Assert.InRange(Alpha("Thought"), 0.9f, 1);
		Assert.InRange(Alpha("Item1"), 0.9f, 1);
		Assert.Equal(0, Alpha("Item2"));
		Do("140");
		Assert.InRange(Alpha("Item1"), 0.9f, 1);
		Do("60");
		Assert.Equal(0, Alpha("Thought"));
		Assert.Equal(0, Alpha("Item1"));
	}

	[Fact]
	public void TheValvePlaysWaterAndShowsTheFlowers()
	{
		Do("click Play");
		Assert.False(Active("Flores"));
		Until(() => X("Player") > 18, "right");
		// "valvula" must be printed on the line right after the Water sound.
		Assert.Contains("Player plays Water\nvalvula", output.ToString());
		Assert.True(Active("Flores"));
	}

	[Fact]
	public void TheSignShowsItsPromptOnEntryAndItsTextOnXInside()
	{
		Do("click Play", "1 x");
		Assert.False(Shown("Letrero"));
		Until(() => X("Player") > 20.5f, "right");
		Do("10");
		Assert.True(Shown("TeclaX"));
		Time.fixedDeltaTime = 0.04f; // physics at half the frame rate: the next frame has no step
		Do("1 x", "1");
		Assert.True(Shown("Letrero"));
		Do("140");
		Assert.False(Shown("TeclaX"));
		Assert.True(Shown("Letrero"));
		Do("120");
		Assert.False(Shown("Letrero"));
	}

	[Fact]
	public void TheDoorShowsItsNoticeOnXInside()
	{
		Do("click Play");
		Until(() => X("Player") > 22, "right");
		Do("10", "1 x");
		// Pressing x away from the door shows no notice.
		Assert.False(Shown("Aviso"));
		Until(() => X("Player") > 24.5f, "right");
		Do("10");
		Time.fixedDeltaTime = 0.04f; // physics at half the frame rate: the next frame has no step
		Do("1 x");
		Assert.True(Shown("Aviso"));
		// The notice is still shown after 240 frames and hidden by 260.
		Do("240");
		Assert.True(Shown("Aviso"));
		Do("20");
		Assert.False(Shown("Aviso"));
	}

	[Fact]
	public void TheEnemyTurnsBackAtTheLedgeAndFlips()
	{
		Do("click Play", "60");
		// The enemy starts walking right and unflipped. It turns between x 39.5 and 40, and flipX
		// follows one frame later.
		Assert.True(Velocity("Enemy").x > 0 && !Get<SpriteRenderer>("Enemy").flipX);
		Until(() => Velocity("Enemy").x < 0);
		Assert.InRange(X("Enemy"), 39.5f, 40);
		Do("1");
		Assert.True(Get<SpriteRenderer>("Enemy").flipX);
	}

	[Fact]
	public void TheEnemyTurnsTowardAPlayerWithinTwoUnitsAndBlocksIt()
	{
		Do("click Play");
		Until(() => Velocity("Enemy").x < 0, "right");
		Assert.True(X("Enemy") < 39.5f);
		Assert.InRange(X("Enemy") - X("Player"), 0.8f, 2.5f);
		Do("60 right");
		// Pushing right for 60 frames leaves the player held 0.8 units from the enemy.
		Assert.InRange(X("Enemy") - X("Player"), 0.79f, 0.81f);
	}

	[Fact]
	public void EachFireballHurtsTheEnemyAndTheSecondDestroysIt()
	{
		Do("click Play");
		Until(() => Engine.All<Transform>().Count(t => t.name == "Fireball") == 1);
		Assert.Equal(0.4f, Get<Enemy1>("Enemy").HP, 4);
		Assert.True(Shown("Healthbar"));
		// The healthbar's x scale equals the enemy's HP of 0.4.
		Assert.Equal(0.4f, Get<Transform>("Healthbar").localScale.x, 4);
		Do("95");
		Assert.True(Shown("Healthbar"));
		Do("10");
		Assert.False(Shown("Healthbar"));
		Until(() => Get<Enemy1>("Enemy") == null);
		// Once the enemy is gone, no fireball is left either.
		Assert.Null(Get<Transform>("Fireball"));
	}

	[Fact]
	public void PauseFreezesTimeAndInvincibilityTakesEffectOnResuming()
	{
		Do("click Play", "1 escape");
		Assert.True(Get<Canvas>("Pausa").enabled);
		Assert.True(Get<PlayerMovement>("Player").pausa);
		Do("20 right");
		// While paused, held keys move nothing, so X stays 0.
		Assert.Equal(0, X("Player"));
		Do("click muteki", "1 z");
		Assert.False(Get<Canvas>("Pausa").enabled);
		Assert.Equal(1, Time.timeScale);
		Do("250 right");
		// With invincibility on, the player walks past the enemy that otherwise blocks it.
		Assert.True(X("Player") > X("Enemy"));
		Do("1 escape", "click Continue");
		// Every way out of the pause menu (Continue, Restart, MainMenu) must restore timeScale to
		// 1.
		Assert.Equal(1, Time.timeScale);
		Do("1 escape", "click Restart");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, X("Player"));
		Do("1 escape", "click MainMenu");
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EndScreensFreezeTimeAndSpaceRestartsWithANewController()
	{
		Do("click Play", "send GameControl PlayerWon");
		// Kept so the test can show that the restart created a new GameControl.
		var first = GameControl.instance;
		Assert.True(Active("Lienzo") && Active("YouWinText") && Active("RestartText"));
		Assert.False(Active("GameOverText"));
		Assert.Equal(0, Time.timeScale);
		Do("1 space", "1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameControl.instance && GameControl.instance != first);
		Assert.False(Active("Lienzo"));
		Do("send GameControl PlayerDied");
		Assert.True(Active("GameOverText"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CallsForOtherScriptsFollowTheirFlags()
	{
		// With their flags false these calls change nothing; each check then sets the flag and
		// calls again to see the effect.
		Do("click Play", "send Fondo FondoColor_");
		Assert.False(Active("FondoNegro1") || Active("FondoNegro2"));
		Do("set Fondo.fondosNegros true", "send Fondo FondoColor_");
		Assert.True(Active("FondoNegro1") && Active("FondoNegro2"));
		Do("send Piedra DestruirPiedra_");
		Assert.True(Active("PiedraDestruida") && Get<Collider2D>("PiedraDestruida").enabled);
		Assert.False(Get<Animator>("PiedraDestruida").enabled);
		Do("set Piedra.destruirPiedra true", "send Piedra DestruirPiedra_");
		Assert.False(Get<Collider2D>("PiedraDestruida").enabled);
		Assert.True(Get<Animator>("PiedraDestruida").enabled);
		Assert.False(Get<Animator>("Lever").enabled);
		Do("set Palanca.girarPalanca true");
		Assert.True(Get<Animator>("Lever").enabled);
	}
}
