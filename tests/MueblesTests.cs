/*
 * Drives the scene "muebles" through Juego's text commands and checks both the printed screen and
 * the live state of components looked up by GameObject name. Each test starts with Load or
 * Playing, which reset the record, the quit flag, the restart flag and the mouse before the scene
 * starts, so no test depends on another. Many tests write fields such as tiempo, score or
 * condition directly, to skip long waits or random orders, and then watch the effects through
 * later commands. Timings are read from the seconds that Until returns and compared to one decimal
 * place.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;
using static Juego;

/// <summary>Scene "muebles", the game: what the player does in it and the rules it rests on.</summary>
public class MueblesTests
{
	/// <summary>
	/// Cosine of the angle between a and b: the dot product divided by both lengths. A result above
	/// 0.999 allows about 2.6 degrees, and above 0.99 about 8 degrees; a zero-length vector gives
	/// NaN, which fails every comparison.
	/// </summary>
	static float Dot(Vector3 a, Vector3 b) => (a.x * b.x + a.y * b.y + a.z * b.z) / a.magnitude / b.magnitude;

	[Fact]
	public void Menu_shows_the_record_orbits_the_centre_and_quits()
	{
		Load("muebles", record: 7);
		var player = GameObject.Find("jugador").transform;
		var before = player.position;
		Assert.Contains("[PMenu] Record: 7", Say("wait 1"));
		Assert.NotEqual(before, player.position);
		// The orbit keeps the player 6 units from the vertical axis through the origin, whatever
		// its height, to three decimal places.
		Assert.Equal(6f, new Vector3(player.position.x, 0, player.position.z).magnitude, 3);
		Assert.True(Dot(player.forward, new Vector3(0, 3, 0) - player.position) > 0.999f);

		// Both Escape and the exit command must quit, so the flag is cleared in between so that
		// the second check sees only exit.
		Say("key Escape");
		Assert.True(Application.hasQuit);
		Application.hasQuit = false;
		Say("exit");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void Play_fades_the_menu_then_turns_control_on_and_prepares_the_order()
	{
		Load("muebles");
		Assert.False(Get<Pickup>("camara").enabled);
		Assert.Contains("[PMenu] fading", Say("play"));
		// The menu text must stay for 0.8 to 1 s after play before it is gone.
		float fade = Until(s => !s.Contains("[PMenu]"));
		Assert.InRange(fade, 0.8f, 1f);
		Assert.Contains("[PIG]", Say("wait 0"));
		Assert.True(Get<RigidbodyFirstPersonController>("jugador").enabled);
		Assert.True(Get<HeadBob>("camara").enabled);
		Assert.True(Get<Pickup>("camara").enabled);
		Assert.Contains("order over the eye", Say("wait 1.1"));
	}

	[Fact]
	public void Order_shows_a_second_later_for_3_3_seconds_and_the_clock_starts_2_seconds_after()
	{
		Playing();
		// Each Until counts from its own start: the order shows 1 s after play begins, the time
		// bar 2 s after that, and the order goes 1.3 s later, so it shows for 3.3 s in all.
		Assert.Equal(1f, Until(s => s.Contains("order over the eye")), 1);
		var menu = Get<MenuControl>("control");
		Assert.Equal(2f, Until(s => s.Contains("time bar 100%")), 1);
		Assert.Equal(50f, menu.tiempo0);
		Assert.Equal(1.3f, Until(s => !s.Contains("order over the eye")), 1);
	}

	[Fact]
	public void An_item_is_grabbed_carried_along_the_aim_wheeled_within_limits_and_let_fall()
	{
		Playing();
		// A press aimed at nothing grabs nothing, and hovering over the arm while holding that
		// press does not grab it either; only a new press on the item does.
		Say("press");
		string hover = Say("aim arm");
		Assert.Contains("cursor icon: hand", hover);
		Assert.DoesNotContain("carrying", hover);
		Say("release");
		Assert.Contains("carrying: arm", Say("press"));
		Assert.Contains("cursor icon: handGrab", Say("aim teye"));
		Say("wait 1");
		var arm = GameObject.Find("arm").transform;
		var eye = GameObject.Find("camara").transform;
		Assert.True(Dot(eye.forward, arm.position - eye.position) > 0.99f);

		// Scrolling far either way is clamped, to about 1.3 to 2 units near the eye and to about
		// 50 far away.
		Say("scroll -100");
		Say("wait 2");
		Assert.InRange(Distance("camara", "arm"), 1.3f, 2f);
		Say("scroll 100");
		Say("wait 3");
		Assert.InRange(Distance("camara", "arm"), 49f, 50.5f);

		Assert.Contains("cursor icon: cursor", Say("release"));
		Say("wait 6");
		Assert.InRange(arm.position.y, 0f, 0.3f);
	}

	[Fact]
	public void A_wanted_item_is_taken_for_time_and_score_and_an_unwanted_one_costs_time()
	{
		Playing();
		Until(s => s.Contains("time bar"));
		var game = Get<GameControl>("control");
		var menu = Get<MenuControl>("control");
		string wanted = game.condition[0];
		// 30 s leaves room below the 50 s clock start, so the time gained shows; the clock keeps
		// running through Carry's 2 s wait, hence the range 30 to 35.
		menu.tiempo = 30;
		string seen = Carry(wanted, "deposito");
		Assert.Contains("sound: win (greenParticles)", seen);
		Assert.Contains("particles: greenParticles", seen);
		Assert.False(GameObject.Find(wanted));
		Assert.Equal(1, game.score);
		Assert.InRange(menu.tiempo, 30f, 35f);

		Say("wait 1");
		// The first prefab that is neither the delivered item nor anywhere in the order.
		string unwanted = game.llPrefabs.Select(p => p.name).First(i => i != wanted && !game.condition.Contains(i));
		float before = menu.tiempo;
		seen = Carry(unwanted, "deposito");
		Assert.Contains("sound: lose (redParticles)", seen);
		Assert.Contains("particles: redParticles", seen);
		Assert.True(GameObject.Find(unwanted));
		// The 5 s penalty plus the time that passes during Carry gives a loss of 5 to 8 s.
		Assert.InRange(before - menu.tiempo, 5f, 8f);
		Assert.DoesNotContain("particles", Say("wait 2.5"));

		// An item with no parent is taken whole.
		var loose = new GameObject("loose") { tag = "Item" };
		// Built by hand with the Item tag, a body, a collider and a wanted type, then placed on
		// the deposit so that it is taken within 0.1 s; a destroyed Unity object tests false.
		loose.AddComponent<Rigidbody>();
		loose.AddComponent<Collider>();
		loose.AddComponent<ingredientControl>().tipo = game.condition[0];
		loose.transform.position = GameObject.Find("deposito").transform.position;
		Assert.Contains("sound: win", Say("wait 0.1"));
		Assert.False(loose);
		Assert.Equal(2, game.score);
	}

	[Fact]
	public void The_clock_runs_out_into_game_over_with_the_record_kept()
	{
		Playing(record: 3);
		Until(s => s.Contains("time bar"));
		var music = Get<AudioSource>("control");
		// The clock starts at 50 s: at 20 s of play the pitch is 0.8, at 40 s 0.85 to 0.9, and
		// game over comes within 11 more seconds.
		Say("wait 20");
		Assert.Equal(0.8f, music.pitch);
		Say("wait 20");
		Assert.InRange(music.pitch, 0.85f, 0.9f);
		Until(s => s.Contains("[PGO]"), 11);
		string over = Say("wait 0");
		Assert.Contains("[PGO] Score: 0 Record: 3", over);
		Assert.DoesNotContain("time bar", over);
		Assert.DoesNotContain("cursor icon", over);
		Assert.False(Get<RigidbodyFirstPersonController>("jugador").enabled);
		Assert.False(Get<HeadBob>("camara").enabled);
		Assert.False(Get<Pickup>("camara").enabled);
		Assert.Equal(3, PlayerPrefs.GetInt("record"));
	}

	[Fact]
	public void A_click_on_game_over_restarts_straight_into_play()
	{
		Playing();
		Until(s => s.Contains("time bar"));
		var menu = Get<MenuControl>("control");
		// With 0.1 s left, the game is over within the next second.
		menu.tiempo = 0.1f;
		Assert.Contains("sound: gameover", Say("wait 1"));
		string restarted = Say("click");
		// The click reloads the scene, so a new MenuControl is found, and the menu is skipped.
		Assert.NotSame(menu, Get<MenuControl>("control"));
		Assert.DoesNotContain("[PMenu]", restarted);
		Assert.Contains("[PIG]", restarted);
		Assert.Contains("order over the eye", Say("wait 1"));
	}

	[Fact]
	public void An_item_that_lands_on_the_floor_plays_its_drop_sound()
	{
		Load("muebles");
		Assert.DoesNotContain("sound: drop", Say("wait 1"));
		// Lifted into the air so that it falls and hits the floor within a second.
		GameObject.Find("ear").transform.position = new Vector3(5, 2, 0);
		Assert.Contains("sound: drop (ear)", Say("wait 1"));
	}

	[Fact]
	public void The_eye_turns_to_the_player_and_blinks_at_random()
	{
		Load("muebles");
		Say("wait 2");
		var eye = GameObject.Find("ojo").transform;
		var player = GameObject.Find("jugador").transform.position;
		// The target is the player at the eye's own height, so the eye's forward must point flat
		// towards the player.
		Assert.True(Dot(eye.forward, new Vector3(player.x, eye.position.y, player.z) - eye.position) > 0.999f);
		Assert.Contains("animation: parpado", Say("wait 10"));
	}

	[Fact]
	public void ControlaCondicion_fills_one_slot_a_delivery_caps_gained_time_and_costs_5_s_when_wrong()
	{
		Load("muebles");
		var game = Get<GameControl>("control");
		var menu = Get<MenuControl>("control");
		// Before play begins, every delivery is refused.
		Assert.False(game.ControlaCondicion("arm"));
		Say("play");
		Until(s => s.Contains("time bar"));

		// With two arm slots, one delivery fills only the first. Time goes 40 + 5 = 45, then 48 +
		// 5 is capped at 50, and the wrong brain costs 50 − 5 = 45 without scoring.
		game.condition = new[] { "arm", "arm", "ear" };
		menu.tiempo = 40;
		Assert.True(game.ControlaCondicion("arm"));
		Assert.Equal(new[] { "done", "arm", "ear" }, game.condition);
		Assert.Equal(45f, menu.tiempo);
		Assert.Equal(1, game.score);
		menu.tiempo = 48;
		Assert.True(game.ControlaCondicion("arm"));
		Assert.Equal(50f, menu.tiempo);
		Assert.False(game.ControlaCondicion("brain"));
		Assert.Equal(45f, menu.tiempo);
		Assert.Equal(2, game.score);
	}

	[Fact]
	public void A_complete_order_brings_the_next_a_second_later_and_none_is_taken_meanwhile()
	{
		Playing();
		Until(s => s.Contains("order over the eye"));
		var game = Get<GameControl>("control");
		// A one-slot order is complete after one delivery. Further deliveries are refused without
		// a time change until a new array replaces it 1 s later.
		var order = game.condition = new[] { "ear" };
		Assert.True(game.ControlaCondicion("ear"));
		float tiempo = Get<MenuControl>("control").tiempo;
		Assert.False(game.ControlaCondicion("ear"));
		Assert.Equal(tiempo, Get<MenuControl>("control").tiempo);
		Assert.Equal(1f, Until(s => game.condition != order), 1);
	}

	[Fact]
	public void ShowOrder_shows_score_over_2_plus_1_icons_named_as_their_conditions()
	{
		Playing();
		Until(s => s.Contains("order over the eye"));
		var game = Get<GameControl>("control");
		var teye = GameObject.Find("teye").transform;
		// The icons are picked at random: enough orders that each prefab shows on either side of a pair.
		foreach (var (score, count) in new[] { (2, 2), (4, 3) })
			for (int order = 0; order < 150; order++)
			{
				// The icons are the transforms under teye that were not there before ShowOrder,
				// with "(Clone)" stripped. Sorting both lists compares them as multisets,
				// duplicates included.
				var before = teye.GetComponentsInChildren<Transform>();
				game.score = score;
				game.ShowOrder();
				var icons = teye.GetComponentsInChildren<Transform>().Except(before).Select(t => t.gameObject.name.Replace("(Clone)", ""));
				Assert.Equal(count, game.condition.Length);
				Assert.Equal(game.condition.OrderBy(c => c), icons.OrderBy(c => c));
			}
	}

	[Fact]
	public void A_beaten_record_is_saved_and_shown()
	{
		Playing(record: 1);
		Until(s => s.Contains("time bar"));
		Get<GameControl>("control").score = 2;
		Get<MenuControl>("control").tiempo = 0.1f;
		// A score of 2 beats the record of 1, so it is stored and announced.
		Assert.Contains("[PGO] Score: 2 New Record!", Say("wait 1"));
		Assert.Equal(2, PlayerPrefs.GetInt("record"));
	}
}
