/*
 * Tests single pieces spawned from prefabs into a started game: weapons, ninjas, forces, effects,
 * platform filtering, the mouse-to-touch mapping and the sample scenes. Time moves only through
 * Host.Wait and Host.Frame, and Unity's object-to-bool test tells whether an object is still
 * alive, a destroyed object counting as false.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Weapons, ninjas, effects and the small scenes, run from the example's prefabs.
/// </summary>
public class PieceTests
{
	/// <summary>
	/// Spawns the prefab and fires its Weapon along direction; callers then advance time
	/// themselves.
	/// </summary>
	static GameObject Fire(string prefab, float x, float y, Vector3 direction)
	{
		GameObject weapon = Game.Spawn(prefab, x, y);
		weapon.GetComponent<Weapon>().FireWeapon(direction);
		return weapon;
	}

	/// <summary>
	/// The inner wall faces sit at x ±4.5, so at speed 15 a star from 0 hits them at about 0.3,
	/// 0.9, 1.5, 2.1 and 2.7 s, ignoring its size. At 2.2 s it has bounced four times at full
	/// speed; by 2.8 s the fifth bounce makes it stick, swapping its ThrowingStar and Rigidbody for
	/// a LevelSaveable, and it then stays.
	/// </summary>
	[Fact]
	public void StarsKeepTheirSpeedAndStickAfterFiveBounces()
	{
		Game.Start();
		Game.Wall(-5f, 10f, 1f, 10f);
		Game.Wall(5f, 10f, 1f, 10f);
		GameObject star = Fire("ThrowingStar", 0f, 10f, Vector3.right);
		Host.Wait(2.2f);
		Assert.NotNull(star.GetComponent<ThrowingStar>());
		Assert.Equal(15f, star.rigidbody.velocity.magnitude, 2);
		Host.Wait(0.6f);
		Assert.Null(star.GetComponent<ThrowingStar>());
		Assert.NotNull(star.GetComponent<LevelSaveable>());
		Assert.Null(star.rigidbody);
		Host.Wait(5f);
		Assert.True(star);
	}

	/// <summary>
	/// A layer 8 wall holds a star and a layer 9 wall destroys the pick. A star flying up leaves
	/// the play area, and one fired with zero direction lasts past 1.5 s but is gone by 5.1 s.
	/// </summary>
	[Fact]
	public void StarsStickOnLayerEightDieOnLayerNineAfterFiveSecondsOrOutsideThePlayArea()
	{
		Game.Start();
		Game.Wall(3f, 10f, 1f, 4f, 8);
		Game.Wall(-3f, 10f, 1f, 4f, 9);
		GameObject sticking = Fire("ThrowingStar", 0f, 10f, Vector3.right);
		GameObject dying = Fire("Pick", 0f, 10f, Vector3.left);
		GameObject stray = Fire("ThrowingStar", 0f, 5f, Vector3.up);
		GameObject idle = Fire("ThrowingStar", 0f, 0f, Vector3.zero);
		Host.Wait(1.5f);
		Assert.True(sticking);
		Assert.Null(sticking.GetComponent<ThrowingStar>());
		Assert.False(dying);
		Assert.False(stray);
		Assert.True(idle);
		Host.Wait(3.6f);
		Assert.False(idle);
	}

	/// <summary>
	/// A 90 degree turn about z points the force's right axis up, so the body gains y speed only.
	/// </summary>
	[Fact]
	public void ADirectionalForcePushesBodiesAlongItsRightAxis()
	{
		Game.Start();
		Game.Spawn("DirectionalForce", 0f, 10f).transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		GameObject body = Game.Wall(0f, 10f, 1f, 1f);
		body.AddComponent<Rigidbody>().useGravity = false;
		Host.Wait(0.5f);
		Assert.True(body.rigidbody.velocity.y > 5f);
		Assert.Equal(0f, body.rigidbody.velocity.x, 3);
	}

	/// <summary>
	/// Armour count 3 comes off in three weaponless hits, helmet, both arms, then body, with no
	/// kill and no score. The next hit, carrying an inactive Pick, kills for 500 points, and the
	/// three slots set above each fire a ThrowingStar.
	/// </summary>
	[Fact]
	public void ArmourComesOffHelmetArmsBodyThenAWeaponKillsAndFiresTheSlots()
	{
		Game.Start();
		Ninja ninja = Game.Spawn("Ninja", 0f, 8f).GetComponent<Ninja>();
		(ninja.armorCount, ninja.weaponTopCenterID, ninja.weaponLeftMidID, ninja.weaponRightMidID) = (3, 0, 1, 0);
		Host.Frame();
		string[][] pieces = { new[] { "ArmorHelmet" }, new[] { "ArmorArmL", "ArmorArmR" }, new[] { "ArmorBody" } };
		foreach (string[] expected in pieces)
		{
			Game.InFrame(() => ninja.HitByObject(Vector3.zero, Vector3.zero, SwipeDirection.All, null));
			foreach (string piece in expected)
				Assert.Equal(1, Game.Count(piece + "(Clone)"));
		}
		Assert.Equal("idle", ninja.body.anim);
		Assert.Equal(0, ScoreManager.GetScore());

		GameObject pick = GameManager.LoadObject("Pick");
		pick.active = false;
		Game.InFrame(() => ninja.HitByObject(Vector3.up * 100f, Vector3.zero, SwipeDirection.All, pick));
		Assert.False(ninja);
		Assert.Equal(500, ScoreManager.GetScore());
		DeadNinja corpse = Host.Find("DeadNinjaByStar(Clone)").GetComponent<DeadNinja>();
		Assert.Equal("Pick", corpse.animatedBody.anim);
		Assert.True(corpse.audio.isPlaying);
		Host.Wait(0.2f);
		// The corpse's two halves split, the top to the left and the bottom to the right.
		Assert.True(corpse.topBody.velocity.x < 0f && corpse.bottomBody.velocity.x > 0f);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(ThrowingStar)).Length);
		// By 3.7 s the corpse and the armour pieces have removed themselves.
		Host.Wait(3.5f);
		Assert.False(corpse);
		Assert.Equal(0, Game.Count("ArmorHelmet(Clone)"));
	}

	/// <summary>
	/// Each swipe direction picks its corpse prefab, with plain Left and All both horizontal, and
	/// the left-mid star is thrown along the swipe's downward vector at over 14 units a second. The
	/// 3 s wait lets one round's corpse and star go before the next ninja.
	/// </summary>
	[Fact]
	public void ASwipedNinjaFallsAsTheCorpseForTheSwipeAndThrowsItsWeaponAlongIt()
	{
		Game.Start();
		var swipes = new (SwipeDirection dir, string corpse)[]
		{
			(SwipeDirection.Right | SwipeDirection.Up, "DeadNinjaRightDown"), (SwipeDirection.Left | SwipeDirection.Up, "DeadNinjaLeftDown"),
			(SwipeDirection.Down, "DeadNinjaVert"), (SwipeDirection.Left, "DeadNinjaHoriz"), (SwipeDirection.All, "DeadNinjaHoriz"),
		};
		foreach (var swipe in swipes)
		{
			Ninja ninja = Game.Spawn("Ninja", 0f, 8f).GetComponent<Ninja>();
			ninja.weaponLeftMidID = 0;
			Host.Frame();
			Game.InFrame(() => ninja.NinjaSwiped(Vector3.zero, ninja.transform.position, new Vector3(0f, -3f, 0f), swipe.dir));
			Host.Wait(0.1f);
			Assert.Equal(1, Game.Count(swipe.corpse + "(Clone)"));
			Assert.True(Host.Find("ThrowingStar(Clone)").rigidbody.velocity.y < -14f);
			Host.Wait(3f);
		}

		// A ninja with no left-mid weapon shows none, stands idle and dies without throwing one.
		Ninja unarmed = Game.Spawn("Ninja", 0f, 8f).GetComponent<Ninja>();
		Host.Frame();
		Assert.Equal("idle", unarmed.body.anim);
		Game.InFrame(() => unarmed.NinjaSwiped(Vector3.zero, unarmed.transform.position, Vector3.down, SwipeDirection.Down));
		Host.Wait(0.1f);
		Assert.Equal(1, Game.Count("DeadNinjaVert(Clone)"));
		Assert.Null(Host.Find("ThrowingStar(Clone)"));
	}

	/// <summary>
	/// The FPS label reads 60.00 at the start. GameCenter is already gone and AndroidOnly kept, and
	/// a SkuSpecific with Android off removes its object within a frame.
	/// </summary>
	[Fact]
	public void EffectsPlayAndRemoveThemselvesAndPlatformOnlyObjectsGo()
	{
		Game.Start();
		Assert.Equal("60.00", Game.Get<GUIText>("FPS").text);
		Assert.Null(Host.Find("GameCenter"));
		Assert.NotNull(Host.Find("AndroidOnly"));
		GameObject iOSOnly = Host.RegisterPrefab("iOSOnly", () => Scenes.Node("iOSOnly"));
		iOSOnly.AddComponent<SkuSpecific>().Android = false;
		Object.Instantiate(iOSOnly);
		Host.Frame();
		Assert.Null(Host.Find("iOSOnly(Clone)"));

		// The coin effect plays sound and animation, then destroys itself by 0.4 s.
		GameObject effect = Game.Spawn("CoinEffect", 0f, 0f);
		Host.Frame();
		Assert.True(effect.audio.isPlaying && effect.animation.isPlaying);
		Host.Wait(0.4f);
		Assert.False(effect);

		// A HelpSwipe registers itself with NinjaManager and is cleared on going to the main menu.
		GameObject help = Game.Spawn("HelpSwipe", 0f, 0f);
		Host.Frame();
		Assert.Same(help, NinjaManager.helpSwipe);
		Assert.True(help.GetComponent<HelpSwipe>().handAnim.isPlaying);
		GameManager.instance.GoToMenu(GameManager.MenuType.MAIN);
		Host.Frame();
		Assert.Null(NinjaManager.helpSwipe);
	}

	/// <summary>
	/// Records one FakeTouch each frame. last carries the previous mouse position from frame to
	/// frame, and like touches it is static, so it outlives the test.
	/// </summary>
	class MouseReader : MonoBehaviour
	{
		public static List<FakeTouch> touches = new List<FakeTouch>();
		public static Vector2? last;

		void Update() { touches.Add(FakeTouch.MouseTouch(ref last)); }
	}

	[Fact]
	public void FakeTouchTurnsTheMouseIntoATouch()
	{
		Game.Start();
		Scenes.Node("Mouse").AddComponent<MouseReader>();
		Host.Frame();
		// Clearing drops the touch recorded in the first frame.
		MouseReader.touches.Clear();
		Host.Mouse(new Vector2(10f, 10f), true, false);
		Host.Mouse(new Vector2(30f, 15f), false, false);
		Host.Mouse(new Vector2(30f, 15f), false, true);
		// A press, a move of 20 pixels in x and a release give Began, Moved and Ended; the release
		// carries finger id 2 and resets last to null.
		Assert.Equal(new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }, MouseReader.touches.ConvertAll(t => t.phase));
		Assert.Equal(20f, MouseReader.touches[1].deltaPosition.x);
		Assert.Equal(2, MouseReader.touches[2].fingerId);
		Assert.Null(MouseReader.last);
	}

	/// <summary>
	/// Mover is at x 2 after about 1.1 s and back at 0 by 2.1 s, and Rotator is at 90 degrees about
	/// x at 1.4 s; the info GUI's link opens its URL.
	/// </summary>
	[Fact]
	public void TheSampleScenesRun()
	{
		Game.Start();
		Host.RegisterScene("Samples", () =>
		{
			Scenes.Node("Mover").AddComponent<MoveSample>();
			Scenes.Node("Rotator").AddComponent<RotateSample>();
			Scenes.Node("Info").AddComponent<SampleInfo>();
		});
		Application.LoadLevel("Samples");
		Host.Frame();
		Host.Wait(1.1f);
		Assert.Equal(2f, Host.Find("Mover").transform.position.x, 1);
		Host.Wait(0.3f);
		Assert.InRange(Host.Find("Rotator").transform.rotation.eulerAngles.x, 89f, 91f);
		Host.Wait(0.7f);
		Assert.Equal(0f, Host.Find("Mover").transform.position.x, 1);
		Host.ClickGui("http://itween.pixelplacement.com");
		Assert.Contains("OpenURL http://itween.pixelplacement.com", Host.Log);

		// The level's pieces without a HUD: a swipe kills the ninja.
		Host.RegisterScene("TestScene", () =>
		{
			Scenes.Node("Test").AddComponent<TestScene>();
			Scenes.Node("Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
			Scenes.Node("ScoreManager").AddComponent<ScoreManager>();
			TouchTrail trail = Scenes.Node("TouchTrail").AddComponent<TouchTrail>();
			trail.trail = trail.gameObject.AddComponent<TrailRenderer>();
			Scenes.Node("NinjaManager").AddComponent<NinjaManager>().touchTrail = trail;
			((GameObject)Object.Instantiate(Resources.Load("Ninja"))).GetComponent<Ninja>().weaponLeftMidID = 0;
		});
		Application.LoadLevel("TestScene");
		Host.Wait(0.1f);
		Assert.True(NinjaManager.swipeActive);
		Host.Swipe(new Vector2(200f, 480f), new Vector2(440f, 480f));
		Assert.Null(Host.Find("Ninja(Clone)"));
		Assert.Equal(1, Game.Count("DeadNinjaHoriz(Clone)"));
		GameObject before = Host.Find("Test");
		// Reset reloads the scene: the old Test node is destroyed and a new one is built.
		Host.ClickGui("Reset");
		Assert.False(before);
		Assert.NotNull(Host.Find("Test"));

		GameObject ball = Host.RegisterPrefab("Ball", () => Scenes.Node("Ball"));
		Host.RegisterScene("Balls", () =>
		{
			Scenes.Node("Count").AddComponent<GUIText>().gameObject.AddComponent<ballcount>();
			Scenes.Node("Spawner").AddComponent<balltest>().ball = ball;
		});
		// balls is static and outlives earlier tests, so it is set before loading; ten seconds
		// later the label reads 3 and two clones exist.
		ballcount.balls = 1;
		Application.LoadLevel("Balls");
		Host.Wait(10.1f);
		Assert.Equal("balls: 3", Game.Get<GUIText>("Count").text);
		Assert.Equal(2, Game.Count("Ball(Clone)"));
	}
}
