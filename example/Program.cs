// The example plays Unity's part for the game's scripts: it builds scene "muebles" (the game, the
// default) or "recipe" (the recipe prototype) from the real classes, with blank placeholders for art
// and sounds, reads the player's input as commands, one a line, runs the frames and prints what the
// screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Program
{
	// In the order of GameControl's switch, which names each llPrefabs index.
	static readonly string[] ingredientes = { "arm", "banana", "brain", "claw", "ear", "eye", "fish", "foot", "heart", "hoof", "horn", "pizza", "skull", "spider", "teeth" };
	/// <summary>
	/// Filled only by Recipe and cleared by Build, so it stays empty in the muebles scene.
	/// GameObject.Find skips inactive objects, so keeping them here is the only way Screen can list
	/// the ones that were hidden.
	/// </summary>
	static readonly List<GameObject> recipeItems = new();
	/// <summary>
	/// Only the name is kept, and Screen looks it up again each time, so the aim line disappears
	/// once that object is destroyed or deactivated.
	/// </summary>
	static string aimed;

	/// <summary>
	/// Any first argument other than the two scene names ends the run with 1 before a frame is run.
	/// Otherwise input is read until it runs out or the game calls Application.Quit.
	/// </summary>
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "muebles";
		if (scene != "muebles" && scene != "recipe")
		{
			Console.WriteLine("scenes: muebles (the game), recipe (the prototype)");
			return 1;
		}
		Start(scene);
		Console.WriteLine(Screen());
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Command(line));
		return 0;
	}

	/// <summary>Loads the scene and runs its first frame.</summary>
	public static void Start(string scene)
	{
		// Makes the interpolated numbers in Screen print with '.' whatever the machine's locale
		// is.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Must be set before the first Step, because Engine.Load calls it to build every level,
		// including any that a later LoadLevel asks for.
		Application.buildLevel = Build;
		// This only records the name; the Step below builds the scene and then runs its first
		// frame.
		Application.LoadLevel(scene);
		Engine.Step();
	}

	/// <summary>Gives the player's input to the next frame, runs a tenth of a second (or the wait)
	/// and returns the screen.</summary>
	public static string Command(string line)
	{
		// The count of 2 keeps spaces inside the argument, so "aim red arm" gives "red arm". An
		// empty line gives words[0] == "", which falls to the help text.
		var words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		// At Time.deltaTime 0.02, five frames make the tenth of a second.
		int frames = 5;
		switch (words[0])
		{
			case "play":
			case "exit":
				// Find ignores inactive objects, so this is true only while the menu panel is on.
				if (!GameObject.Find("PMenu"))
					return "no menu on screen";
				var menu = GameObject.Find("control").GetComponent<MenuControl>();
				if (words[0] == "play")
					menu.BPlay();
				else
					menu.Exit();
				break;
			case "key":
				// Ignores case, so "key escape" works; an empty or unknown name lists the keys and
				// runs no frame.
				if (!Enum.TryParse(arg, true, out KeyCode key))
					return "keys: " + string.Join(", ", Enum.GetNames<KeyCode>());
				// The key stays down until EndFrame at the end of the next Step, so GetKeyDown
				// sees it in exactly one frame.
				Input.PressKey(key);
				break;
			case "aim":
				var target = GameObject.Find(arg);
				if (!target)
					return "nothing named " + arg + " on screen";
				var player = GameObject.FindGameObjectWithTag("jugador");
				// The recipe scene has no object tagged jugador, so there aiming only needs the
				// target to exist.
				if (player && !player.GetComponent<RigidbodyFirstPersonController>().enabled)
					return "the view is not yours now";
				Camera.main.transform.LookAt(target.transform.position);
				aimed = arg;
				break;
			case "press":
				// The button stays held across frames until release; GetMouseButtonDown is true
				// only in the first frame, because EndFrame clears it.
				Input.SetMouseButton(true);
				break;
			case "release":
				Input.SetMouseButton(false);
				break;
			case "click":
				// One frame runs with the button down, then it is let go and four more frames run,
				// keeping the total at five.
				Input.SetMouseButton(true);
				Engine.Step();
				Input.SetMouseButton(false);
				frames--;
				break;
			// A value that does not parse falls through to the help text. "scroll 2" puts 0.2 on
			// the axis for one frame only.
			case "scroll" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float notches):
				// One notch of the wheel is 0.1 on Unity's "Mouse ScrollWheel" axis.
				Input.Scroll(notches * 0.1f);
				break;
			case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0:
				// For example, 1.5 s gives 75 frames and 0.03 s gives round(1.5) = 2. "wait 0"
				// runs no frame and only redraws.
				frames = (int)Math.Round(seconds / Time.deltaTime);
				break;
			default:
				return "commands: play, exit, key NAME, aim OBJECT, press, release, click, scroll N, wait SECONDS";
		}
		// Stops at once if a frame calls Quit, so no frame runs after the game has quit.
		for (int i = 0; i < frames && !Application.hasQuit; i++)
			Engine.Step();
		return Application.hasQuit ? "(the game has quit)" : Screen();
	}

	/// <summary>The panels that are on with their texts, the time bar, the order over the eye, the
	/// cursor icon, particles that are on, what is aimed at and carried, the recipe's displays.</summary>
	public static string Screen()
	{
		var lines = new List<string>();
		// Only panels that are on are listed; an alpha below 1 shows a fade in progress, and only
		// texts on active children are read.
		foreach (var name in new[] { "PMenu", "PIG", "PGO" })
		{
			var panel = GameObject.Find(name);
			var group = panel ? panel.GetComponent<CanvasGroup>() : null;
			if (panel)
				lines.Add($"[{name}]" + (group && group.alpha < 1 ? $" fading {group.alpha:0.00}" : "") + string.Concat(panel.GetComponentsInChildren<Text>().Select(t => " " + t.text)));
		}
		var bar = GameObject.Find("timeBar");
		// Reads the music source on "control" too, which Muebles builds whenever it builds the
		// bar.
		if (bar)
			lines.Add($"time bar {bar.GetComponent<Image>().fillAmount * 100:0}%, music pitch {GameObject.Find("control").GetComponent<AudioSource>().pitch:0.00}");
		var teye = GameObject.Find("teye");
		// GetComponentsInChildren includes teye's own transform, so it is dropped. Sorting by x
		// lists the icons left to right.
		var icons = teye ? teye.GetComponentsInChildren<Transform>().Where(t => t != teye.transform).OrderBy(t => t.position.x).ToList() : new List<Transform>();
		if (icons.Any())
			lines.Add("order over the eye: " + string.Join(" ", icons.Select(t => t.gameObject.name.Replace("(Clone)", ""))));
		// Icons builds all three, but only the first active one is reported.
		var icon = new[] { "cursor", "hand", "handGrab" }.FirstOrDefault(n => GameObject.Find(n));
		if (icon != null)
			lines.Add("cursor icon: " + icon);
		var particles = new[] { "greenParticles", "redParticles" }.Where(n => GameObject.Find(n)).ToList();
		if (particles.Any())
			lines.Add("particles: " + string.Join(" ", particles));
		var eye = Camera.main.transform.position;
		var target = aimed != null ? GameObject.Find(aimed) : null;
		if (target)
			lines.Add($"aim: {aimed}, {(target.transform.position - eye).magnitude:0.0} m");
		var dragger = GameObject.Find("Rigidbody dragger");
		// A SpringJoint on an object of this name counts as carrying. Its connected body sits on
		// the parent that Item builds, so the item's own name is printed.
		var held = dragger ? dragger.GetComponent<SpringJoint>().connectedBody : null;
		if (held)
			lines.Add($"carrying: {held.gameObject.name}, {(held.transform.position - eye).magnitude:0.0} m");
		var recipe = GameObject.Find("recipe");
		if (recipe)
			lines.Add("recipe display: " + string.Join(", ", recipe.GetComponentsInChildren<Ingredient>().Select(d => d.GetItemType() + " " + ColorName(d.GetComponent<Renderer>().material.color)).DefaultIfEmpty("off")));
		var hidden = recipeItems.Where(i => !i.activeSelf).Select(i => i.name).ToList();
		if (hidden.Any())
			lines.Add("hidden: " + string.Join(", ", hidden));
		return string.Join(Environment.NewLine, lines);
	}

	/// <summary>
	/// Compares all four floats exactly, so a colour that is not exactly red, green or blue reads
	/// as white.
	/// </summary>
	static string ColorName(Color c) =>
		c.Equals(Color.red) ? "red" : c.Equals(Color.green) ? "green" : c.Equals(Color.blue) ? "blue" : "white";

	/// <summary>Builds the scene that Application.LoadLevel names, as the scene file would.</summary>
	static void Build(string scene)
	{
		// Engine.Load keeps statics, so state from the previous scene is cleared here.
		recipeItems.Clear();
		aimed = null;
		// A 1 m thick floor centred at -0.5, so its top is at y = 0 in both scenes.
		Box("suelo", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100)).tag = "Suelo";
		if (scene == "recipe")
			Recipe();
		else
			Muebles();
	}

	static void Muebles()
	{
		var control = new GameObject("control");
		var game = control.AddComponent<GameControl>();
		var menu = control.AddComponent<MenuControl>();
		// The music clip is shared by the control's AudioSource and menu.a0.
		control.AddComponent<AudioSource>().clip = menu.a0 = new AudioClip { name = "music" };
		menu.soGO = new AudioClip { name = "gameover" };

		// The order's icons: prefabs, kept out of the scene, placed over the eye.
		var prefabs = new GameObject("prefabs");
		// The prefabs themselves stay active, so copies made by Instantiate, which have no parent,
		// come out active. The originals under this inactive parent stay hidden from Find and from
		// the frame loop.
		prefabs.SetActive(false);
		// The array order follows ingredientes, so index i is ingredientes[i].
		game.llPrefabs = ingredientes.Select(n => Obj(n, new Vector3(0, 5, 0), prefabs.transform)).ToArray();
		game.teye = Obj("teye", new Vector3(0, 5, 0)).transform;

		// The player orbits at distance 6 and height altura until Play.
		var player = Obj("jugador", new Vector3(0, 3, 6));
		player.tag = "jugador";
		player.AddComponent<RigidbodyFirstPersonController>();
		// Created at the player's position, so its local offset under the player is zero.
		var camara = Obj("camara", player.transform.position, player.transform);
		camara.tag = "MainCamera";
		camara.AddComponent<Camera>();
		camara.AddComponent<HeadBob>();
		var pickup = camara.AddComponent<Pickup>();
		menu.gplayer = player;
		menu.distance = 6;
		menu.altura = 3;
		menu.omega = 0.3f;
		menu.fadeSpeed = 1;

		menu.PMenu = Obj("PMenu", default);
		menu.PMenu.AddComponent<CanvasGroup>();
		menu.Tscore = Obj("Tscore", default, menu.PMenu.transform).AddComponent<Text>();
		menu.PIG = Obj("PIG", default);
		menu.timeBar = Obj("timeBar", default, menu.PIG.transform).AddComponent<Image>();
		menu.timeBar.gameObject.SetActive(false);
		Icons(pickup, menu.PIG.transform);
		// The menu and the Pickup share the same cursor object.
		menu.cursor = pickup.cursor.GetComponent<Image>();
		menu.PIG.SetActive(false);
		menu.PGO = Obj("PGO", default);
		menu.TscoreGO = Obj("TscoreGO", default, menu.PGO.transform).AddComponent<Text>();
		menu.TrecordGO = Obj("TrecordGO", default, menu.PGO.transform).AddComponent<Text>();
		menu.PGO.SetActive(false);

		// A table at the centre, the deposit on it and the items around it.
		Box("mesa", new Vector3(0, 0.25f, 0), new Vector3(7, 0.5f, 7));
		// Centred at y = 1 with height 1, it spans 0.5 to 1.5, sitting on the table's top at 0.5.
		// As a trigger, items pass into it and raise OnTriggerEnter.
		var deposito = Box("deposito", new Vector3(0, 1, 0), new Vector3(1.5f, 1, 1.5f));
		deposito.GetComponent<Collider>().isTrigger = true;
		deposito.AddComponent<depositControl>().GameControl = control;
		foreach (var (name, sound) in new[] { ("greenParticles", "win"), ("redParticles", "lose") })
		{
			var particles = Obj(name, new Vector3(0, 1.5f, 0));
			particles.AddComponent<ParticleSystem>();
			particles.AddComponent<AudioSource>().clip = new AudioClip { name = sound };
			// duration is a private field, so Set writes it through reflection.
			Set(particles.AddComponent<SetUnactiveOnTime>(), "duration", 2f);
		}
		for (int i = 0; i < ingredientes.Length; i++)
		{
			// Fifteen ingredients spaced 24 degrees apart on a 2.5 m circle; i = 0 sits at (0,
			// 0.7, 2.5). The 0.4 box then reaches down to 0.5, the table's top.
			float angle = 2 * (float)Math.PI * i / ingredientes.Length;
			var part = Item(ingredientes[i], new Vector3(2.5f * Mathf.Sin(angle), 0.7f, 2.5f * Mathf.Cos(angle)));
			// The ingredientControl sits on the child box that Item returns, not on the body.
			part.AddComponent<ingredientControl>().tipo = ingredientes[i];
			part.AddComponent<AudioSource>().clip = new AudioClip { name = "drop" };
		}

		// The monster's eye, above the deposit, and its eyelid.
		var ojo = Obj("ojo", new Vector3(0, 4, 0));
		ojo.AddComponent<ScOjo>();
		// 0.3 above the eye, parented so it moves with it.
		var parpado = Obj("parpado", new Vector3(0, 4.3f, 0), ojo.transform);
		parpado.AddComponent<Pestanyeo>();
		parpado.AddComponent<Animation>();
	}

	static void Recipe()
	{
		new GameObject("colores").AddComponent<ItemGeneric>();

		var recipe = Obj("recipe", new Vector3(0, 0, 2));
		var manager = recipe.AddComponent<IngredientsManager>();
		Set(manager, "ingredientDuration", 2f);
		Set(manager, "ingredientRotationSpeed", 5f);
		foreach (var type in Enum.GetValues<ItemTypes>())
		{
			// Every display starts at the same point, one per ItemTypes value, under recipe.
			var display = Obj(type.ToString(), new Vector3(0, 3, 2), recipe.transform);
			var ingredient = display.AddComponent<Ingredient>();
			Set(ingredient, "itemType", type);
			Set(ingredient, "coloredGeometryRenderer", display.AddComponent<Renderer>());
		}
		// Added after the displays. Engine.Load wakes components in the order they were added, so
		// this Awake runs after theirs.
		recipe.AddComponent<RecipeLogic>();
		// Spans y 0 to 1 over the recipe's position.
		var trigger = Box("trigger", new Vector3(0, 0.5f, 2), new Vector3(1.5f, 1, 1.5f), recipe.transform);
		trigger.GetComponent<Collider>().isTrigger = true;
		trigger.AddComponent<ItemsTrigger>();

		var camara = Obj("camara", new Vector3(0, 3, -4));
		camara.tag = "MainCamera";
		camara.transform.LookAt(new Vector3(0, 0, 1));
		camara.AddComponent<Camera>();
		Icons(camara.AddComponent<Pickup>(), camara.transform);

		// Items go in a row one metre apart, so the third sits at x = -0.5. At y 0.2 the 0.4 box
		// rests on the floor's top at 0.
		float x = -2.5f;
		foreach (var type in Enum.GetValues<ItemTypes>())
			foreach (var colour in Enum.GetValues<ItemColors>())
			{
				// Item returns the child box; the parent carrying the Rigidbody is what is kept,
				// set up and hidden.
				var item = Item($"{colour} {type}".ToLowerInvariant(), new Vector3(x++, 0.2f, 0)).transform.parent.gameObject;
				var itemsType = item.AddComponent<ItemsType>();
				Set(itemsType, "itemType", type);
				Set(itemsType, "itemColor", colour);
				Set(itemsType, "coloredGeometryRenderer", item.AddComponent<Renderer>());
				recipeItems.Add(item);
			}
	}

	static GameObject Obj(string name, Vector3 position, Transform parent = null)
	{
		var go = new GameObject(name);
		// The position is set before SetParent, which keeps world position, so the given position
		// is always in world space.
		go.transform.position = position;
		go.transform.SetParent(parent);
		return go;
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null)
	{
		var go = Obj(name, position, parent);
		go.AddComponent<Collider>().size = size;
		return go;
	}

	/// <summary>A loose item: an Item-tagged parent with the body, and an Item-tagged child with the
	/// box, which is returned.</summary>
	static GameObject Item(string name, Vector3 position)
	{
		var item = Obj(name, position);
		item.tag = "Item";
		item.AddComponent<Rigidbody>();
		// Placed at the parent's world position, so its local offset is zero and the box is
		// centred on the body.
		var part = Box(name, position, new Vector3(0.4f, 0.4f, 0.4f), item.transform);
		part.tag = "Item";
		return part;
	}

	static void Icons(Pickup pickup, Transform parent)
	{
		pickup.cursor = Obj("cursor", default, parent);
		// Of the three icons only the cursor carries an Image.
		pickup.cursor.AddComponent<Image>();
		pickup.hand = Obj("hand", default, parent);
		// The hand icons start off, so Screen reports the cursor until Pickup changes them.
		pickup.hand.SetActive(false);
		pickup.handGrab = Obj("handGrab", default, parent);
		pickup.handGrab.SetActive(false);
	}

	/// <summary>A private [SerializeField] field, as the scene file sets it.</summary>
	static void Set(object component, string field, object value) =>
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
