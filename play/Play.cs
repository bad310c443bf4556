// The start: does the Unity engine's part for the scripts of src/. It holds the project's settings (layer names,
// build list), builds the two scenes in code as their scene files would hold them (no art), runs the frames and
// feeds the typed input, one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
	static readonly string[] keyNames = { "space", "left", "right", "x", "z", "escape" }; // in the order of KeyCode
	static KeyCode[] held = { };

	public static void Main()
	{
		Start();
		// The loop stops at the end of the input or once a script has called Application.Quit,
		// which is checked before each line is read, so no line after the quitting frame runs;
		// Unload then sends OnDisable to the scripts that are still live.
		for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;) Do(line);
		Engine.Unload();
	}

	/// <summary>Sets the project's settings and loads MainMenu.</summary>
	public static void Start()
	{
		LayerMask.names[8] = "Player";
		LayerMask.names[9] = "Ground";
		LayerMask.names[10] = "enemies";
		LayerMask.names[11] = "fireballs";
		// Index 0 is MainMenu and index 1 is MainScene: the Play button's LoadByIndex(1) and the
		// scene name printed by Look both depend on this order.
		SceneManager.buildList = new (string, Action)[] { ("MainMenu", MainMenu), ("MainScene", MainScene) };
		// Engine.Start resets the time scale, the quit flag and the held keys before it builds
		// scene 0, so a second Start begins a fresh run.
		Engine.Start(0);
	}

	/// <summary>Runs one line of the input. A click, set or send takes one frame, with no key held.</summary>
	public static void Do(string line)
	{
		// Extra spaces are dropped, and a blank line returns before any frame runs.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// A leading number runs that many frames with the keys named after it, so "30 right space"
		// holds the right arrow and space for 30 frames; 0 or a negative count runs no frame but
		// still replaces the held keys.
		if (int.TryParse(w[0], out int frames))
		{
			// Array.IndexOf gives -1 for a name not in keyNames, and KeyCode -1 matches no key, so
			// a mistyped key simply holds nothing.
			held = w.Skip(1).Select(k => (KeyCode)Array.IndexOf(keyNames, k)).ToArray();
			// The frames stop early if one of them asks the application to quit.
			for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame(held);
			return;
		}
		switch (w[0])
		{
			case "look": Look(); return;
			// These commands read their arguments as further words: click and set need a name, and
			// send needs a name and a method.
			case "click": Click(w[1]); break;
			case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
			// Only an active object of that name receives the message; if there is none, nothing
			// is sent, but the frame below still runs.
			case "send": GameObject.Find(w[1])?.SendMessage(w[2]); break;
			// Neither the help text nor look runs a frame.
			default: Console.WriteLine("commands: N [keys], click NAME, set NAME VALUE, send NAME METHOD, look"); return;
		}
		// A frame with no key held clears the previous keys, so a later line that holds space gets
		// a fresh key-down on its first frame.
		Engine.Frame(held = new KeyCode[0]);
	}

	/// <summary>A click reaches a button or toggle that is active, interactable and on a shown canvas.</summary>
	static void Click(string name)
	{
		// The first match in creation order wins. If nothing matches, for example because the
		// button sits on a hidden canvas, the click does nothing, but a frame still runs.
		var ui = Engine.All<Selectable>().FirstOrDefault(s => s.name == name && (s is Button || s is Toggle)
			&& s.gameObject.activeInHierarchy && s.interactable && Shown(s.transform));
		if (ui is Button b) b.onClick.Invoke();
		// A toggle in a group can only be turned on, and the Toggle setter then turns the rest of
		// its group off. A toggle with no group flips on each click.
		if (ui is Toggle t) t.isOn = t.group != null || !t.isOn;
	}

	/// <summary>
	/// A node counts as shown when it has no Canvas or an enabled one. The walk goes up to the
	/// root, so Plus under Options stays hidden until the Options button enables Options' canvas.
	/// </summary>
	static bool Shown(Transform t) => t == null || (t.GetComponent<Canvas>()?.enabled ?? true) && Shown(t.parent);

	/// <summary>A slider's value, an input field's text, or with OBJECT.field a public field of its script.</summary>
	static void Set(string name, string value)
	{
		// "Player.m" splits into the object Player and the field m. Only the first MonoBehaviour
		// on the object is searched; on Player that is the CharacterController2D, because it is
		// added before PlayerMovement.
		var parts = name.Split('.');
		var g = GameObject.Find(parts[0]);
		if (parts.Length > 1)
		{
			var script = g.GetComponent<MonoBehaviour>();
			// Only public instance fields are found. The value is converted with the invariant
			// culture, so decimals are written with a dot, for example "1.5".
			var field = script.GetType().GetField(parts[1]);
			field.SetValue(script, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
		}
		else if (g.GetComponent<Slider>() is Slider s) s.value = float.Parse(value, CultureInfo.InvariantCulture);
		else g.GetComponent<InputField>().text = value;
	}

	static void Look()
	{
		// The scene name comes from the build list at the active index.
		Console.WriteLine($"scene {SceneManager.buildList[SceneManager.GetActiveScene().buildIndex].name}, time scale {Time.timeScale}");
		// Only active objects are listed, in the order they were created.
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			var s = g.transform.localScale;
			// The scale is printed only when x or y differs from 1, which is the case for sprites
			// that scripts flip or grow.
			Console.WriteLine($"  {g.name} at {g.transform.position}{(s.x != 1 || s.y != 1 ? $" scale {s}" : "")}"
				+ string.Concat(g.GetComponents<Component>().Select(State)));
		}
		// Only MainScene has a MixerControl. Of Vol_01 to Vol_10, the ones the mixer exposes are
		// printed; masterVolume is not listed.
		var mixer = Engine.All<MixerControl>().FirstOrDefault()?.myAudioMixer;
		if (mixer != null)
			Console.WriteLine("  mixer:" + string.Concat(Enumerable.Range(1, 10).Select(i => mixer.GetFloat($"Vol_{i:00}", out var v) ? $" Vol_{i:00} {v}" : "")));
	}

	/// <summary>
	/// Each component adds at most one fragment, and components with no case here add nothing. The
	/// animator's Speed reads 0 until a script sets it.
	/// </summary>
	static string State(Component c) => c switch
	{
		SpriteRenderer s => s.enabled ? $", sprite shown, alpha {s.material.color.a:0.##}{(s.flipX ? ", flipX" : "")}" : ", sprite hidden",
		Canvas v => v.enabled ? ", canvas shown" : ", canvas hidden",
		Image i => $", colour {i.color}",
		Text t => $", text \"{t.text}\"",
		Toggle t => t.isOn ? ", on" : ", off",
		Slider s => $", value {s.value}",
		InputField f => $", text \"{f.text}\"",
		Button b => b.interactable ? ", button" : ", button disabled",
		Animator a => $", animator {(a.enabled ? "on" : "off")}, Speed {a.GetFloat("Speed")}",
		Rigidbody2D r => $", velocity {(Vector3)r.velocity}",
		_ => ""
	};

	// ---- Scene building, as a scene file would hold it ----

	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		// The constructor registers the object with the engine, so creation order is the order
		// used by Find, Click and Look.
		var g = new GameObject(name);
		// The parent is set before the position, so x and y are relative to the parent.
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// A box on layer 0 by default. A trigger box only reports overlaps, while a solid one stops
	/// bodies that move into it.
	/// </summary>
	static GameObject Box(string name, float x, float y, float w, float h, int layer = 0, bool trigger = false)
	{
		var g = Obj(name, x, y);
		g.layer = layer;
		var c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return g;
	}

	static GameObject Sprite(string name, GameObject parent, bool shown = true, float x = 0, float y = 0)
	{
		var g = Obj(name, x, y, parent);
		g.AddComponent<SpriteRenderer>().enabled = shown;
		return g;
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		var g = Obj(name, 0, 0, parent);
		g.AddComponent<Text>().text = text;
		return g;
	}

	static Button Button(string name, GameObject parent, Action onClick)
	{
		var b = Obj(name, 0, 0, parent).AddComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>A private serialized field, set as the scene loader sets it.</summary>
	static void Wire(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

	/// <summary>The hidden settings canvas that Options and Pausa share: colour toggles, volumes, name and item count.</summary>
	static T Settings<T>(string name) where T : MonoBehaviour, new()
	{
		var g = Obj(name);
		// The settings start hidden, so none of their buttons can be clicked until a script or the
		// Options button enables this canvas.
		g.AddComponent<Canvas>().enabled = false;
		var group = g.AddComponent<ToggleGroup>();
		Obj("Panel", 0, 0, g).AddComponent<Image>();
		foreach (var colour in new[] { "UIBlue", "UIRed", "UIGreen", "UIYellow" })
		{
			var t = Obj(colour, 0, 0, g).AddComponent<Toggle>();
			// The group is set before isOn, so switching UIBlue on turns off any other toggle in
			// the group; the other three start off.
			t.group = group;
			t.isOn = colour == "UIBlue";
		}
		// These assignments come after AddComponent but before the script's Awake: Refresh does
		// nothing while a scene is being built, and Awake and Start run once the whole scene is
		// wired.
		var script = g.AddComponent<T>();
		// The members below are resolved at run time, so a T that lacks any of them throws when
		// the scene is built, not when it is compiled.
		dynamic d = script; // Options and Pausa hold these under the same names
		d.SoundVol = Obj("SoundVol", 0, 0, g).AddComponent<Slider>();
		d.SFXVol = Obj("SFXVol", 0, 0, g).AddComponent<Slider>();
		d.Nombre = Obj("Nombre", 0, 0, g).AddComponent<InputField>();
		d.ItemCountText = Label("ItemCountText", g, "0");
		Button("Plus", g, () => d.ItemPlus1());
		d.MinusButton = Button("Minus", g, () => d.ItemMinus1()).gameObject;
		return script;
	}

	static void MainMenu()
	{
		var menu = Obj("Menu");
		menu.AddComponent<Canvas>();
		var load = menu.AddComponent<SceneLoad>();
		var options = Settings<Options>("Options");
		// Back is a child of the Options canvas, so it can be clicked only while the options are
		// shown.
		Button("Back", options.gameObject, options.BotonVolver);
		Button("Play", menu, () => load.LoadByIndex(1));
		Button("Options", menu, () => options.GetComponent<Canvas>().enabled = true);
		Button("Quit", menu, load.SalirDelJuego);
	}

	/// <summary>From the left: a low ceiling, the player's start, items 1 and 2, the rock, items 3 and 4, the valve,
	/// the sign, the door, the lever, two fireballs, and the enemy by the ground's right edge (x 40).</summary>
	static void MainScene()
	{
		// The ground is 60 wide at x 10, so it spans x -20 to 40, with its top at y 0.
		Box("Ground", 10, -0.5f, 60, 1, 9);
		// The ceiling spans x -9 to -5, and its bottom is at y 1.1. It is on the ground layer as
		// well.
		Box("Ceiling", -7, 1.35f, 4, 0.5f, 9);

		// The box is 1 high and centred at 0.5, so the player's feet rest on the ground's top at y
		// 0.
		var player = Box("Player", 0, 0.5f, 0.8f, 1, 8);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<AudioSource>();
		var controller = player.AddComponent<CharacterController2D>();
		// Wire sets these private fields by reflection. The cast is needed because the field holds
		// a LayerMask, not an int.
		Wire(controller, "m_WhatIsGround", (LayerMask)LayerMask.GetMask("Ground"));
		// GroundCheck sits at the player's feet and CeilingCheck at the head, at -0.5 and +0.5
		// from the player's centre.
		Wire(controller, "m_GroundCheck", Obj("GroundCheck", 0, -0.5f, player).transform);
		Wire(controller, "m_CeilingCheck", Obj("CeilingCheck", 0, 0.5f, player).transform);
		var movement = player.AddComponent<PlayerMovement>();
		movement.controller = controller;
		movement.animator = player.AddComponent<Animator>();
		movement.Pies = Obj("Pies", 0, -0.5f, player).transform;
		movement.JumpSound = new AudioClip { name = "JumpSound" };
		movement.Shine = new AudioClip { name = "Shine" };
		movement.Water = new AudioClip { name = "Water" };
		foreach (var icon in new[] { "Thought", "Item1", "Item2", "Item3", "Item4" }) Sprite(icon, player, true, 0, 1.5f);
		Obj("Main Camera", 0, 1).AddComponent<CameraController>().player = player;

		movement.BGM = Obj("Music").AddComponent<MixerControl>();
		// The mixer exposes Vol_01 to Vol_10 and masterVolume, each starting at 0 dB.
		movement.BGM.myAudioMixer = new AudioMixer(Enumerable.Range(1, 10).Select(i => $"Vol_{i:00}").Append("masterVolume").ToArray());
		movement.fondo = Obj("Fondo").AddComponent<Fondo>();
		movement.fondo.fondoNegro1 = Sprite("FondoNegro1", null, true, 0, 5);
		movement.fondo.fondoNegro2 = Sprite("FondoNegro2", null, true, 20, 5);
		movement.piedra = Obj("Piedra").AddComponent<Piedra>();
		// The rock is 1 wide and 10 high at x 9, so it spans x 8.5 to 9.5 and y 0 to 10. As a
		// solid box on layer 0, it walls the path between items 2 and 3.
		movement.piedra.piedraNormal = Box("PiedraNormal", 9, 5, 1, 10);
		movement.piedra.piedraNormal.AddComponent<SpriteRenderer>();
		var broken = movement.piedra.piedraDestruida = Box("PiedraDestruida", 9, 5, 1, 10);
		broken.AddComponent<SpriteRenderer>();
		broken.AddComponent<Animator>();
		// The broken rock overlaps the whole one and stays inactive until a script shows it.
		broken.SetActive(false);

		float[] itemX = { 3, 6, 12, 15 };
		for (int i = 0; i < 4; i++)
		{
			// Each item's tag equals its name, Trigger1 to Trigger4, at x 3, 6, 12 and 15.
			var item = Box($"Trigger{i + 1}", itemX[i], 0.5f, 0.5f, 1, 0, true);
			item.tag = item.name;
			item.AddComponent<SpriteRenderer>();
		}
		Box("Valvula", 18, 0.5f, 0.5f, 1, 0, true).tag = "Valvula";
		movement.padreFlor = Sprite("Flores", null, true, 18, 1.5f);
		// The flowers above the valve stay inactive until a script shows them.
		movement.padreFlor.SetActive(false);
		var sign = Box("Sign", 21, 1, 2, 2, 0, true);
		// The key hint and the message start hidden: the renderers are disabled, but the objects
		// are active.
		Sprite("TeclaX", sign, false, 0, 1.5f);
		Sprite("Letrero", sign, false, 0, 2.5f);
		sign.AddComponent<Sign>();
		var door = Box("Door", 25, 1, 2, 2, 0, true);
		Sprite("TeclaX_", door, false, 0, 1.5f);
		Sprite("Aviso", door, false, 0, 2.5f);
		door.AddComponent<Door>();
		// The lever has no collider, so it takes no part in the physics.
		var lever = Obj("Lever", 27, 0.5f);
		lever.AddComponent<Animator>();
		Obj("Palanca").AddComponent<Palanca>().palanca = lever;

		// The fireballs are solid, not triggers: 0.4 across at y 0.2, so they rest on the ground
		// at x 28 and 31.
		foreach (float x in new[] { 28f, 31f }) Box("Fireball", x, 0.2f, 0.4f, 0.4f, 11).tag = "Fireball";
		// The enemy is 0.8 by 0.5, centred at y 0.25, so it stands on the ground at x 34.
		var enemy = Box("Enemy", 34, 0.25f, 0.8f, 0.5f, 10);
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<Rigidbody2D>();
		var enemy1 = enemy.AddComponent<Enemy1>();
		enemy1.Malo = Obj("Malo", 0, 0, enemy).transform;
		// Pies sits at the enemy's lower right edge, 0.3 forward and 0.24 down.
		enemy1.Pies = Obj("Pies", 0.3f, -0.24f, enemy).transform;
		Sprite("Healthbar", enemy, false, 0, 0.5f);

		var control = Obj("GameControl").AddComponent<GameControl>();
		var canvas = control.Lienzo = Obj("Lienzo");
		canvas.AddComponent<Canvas>();
		control.GameOverText = Label("GameOverText", canvas, "Game Over");
		control.YouWinText = Label("YouWinText", canvas, "You Win");
		control.RestartText = Label("RestartText", canvas, "Press space to restart");
		// The canvas and all three labels start inactive, so showing a label also needs its canvas
		// to be activated.
		foreach (var g in new[] { canvas, control.GameOverText, control.YouWinText, control.RestartText }) g.SetActive(false);

		var pause = Settings<Pausa>("Pausa");
		// The muteki toggle has no group, so each click flips it; it starts off.
		pause.muteki = Obj("muteki", 0, 0, pause.gameObject).AddComponent<Toggle>();
		Button("Continue", pause.gameObject, pause.BotonContinuar);
		Button("Restart", pause.gameObject, pause.BotonReiniciar);
		Button("MainMenu", pause.gameObject, pause.BotonMenuPrincipal);
	}
}
