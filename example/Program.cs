// The engine's part, played by a console program because Unity can't run here: it builds the
// scene in code as a loaded scene would be, runs its frames and passes typed input on to the
// scripts. It does the host's part and no more; README lists the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds every object made for the scene and every component added through Add. Find, Script,
/// Frames and Run all search these lists in creation order, so the first match wins.
/// </summary>
public class Scene
{
	private readonly List<GameObject> objects = new List<GameObject>();
	private readonly List<Component> scripts = new List<Component>();
	/// <summary>
	/// Objects that have been sent Start. An object is added in the first frame it is active and is
	/// never removed, so turning it off and on again does not repeat Start.
	/// </summary>
	private readonly HashSet<GameObject> started = new HashSet<GameObject>();

	public Scene()
	{
		Camera.main = Add<Camera>(Make("Main Camera"));
		Camera drawingCamera = Add<Camera>(Make("Drawing Camera"));
		// The drawing camera starts disabled, with a background of exact black. The OverScreen
		// tests expect exactly this black to come out as bgColor in the captured drawing.
		drawingCamera.enabled = false;
		drawingCamera.backgroundColor = new Color(0f, 0f, 0f);
		Light light = Add<Light>(Make("Directional Light"));
		GameObject homePanel = Make("HomePanel");
		GameObject gamePanel = Make("GamePanel");
		GameObject overPanel = Make("OverPanel");
		GameObject spinnesPanel = Make("SpinnesPanel");

		SpinnerScreen spinnerScreen = Add<SpinnerScreen>(spinnesPanel);
		spinnerScreen.HomePanel = homePanel;
		spinnerScreen.SpinnesPanel = spinnesPanel;
		spinnerScreen.GamePanel = gamePanel;
		spinnerScreen.shadowToggle = Add<Toggle>(Make("ShadowToggle"));
		spinnerScreen.d_Light = light;
		spinnerScreen.SpinnerObj = Models("SpinnerObj");

		GameObject spinner = Models("Spinner");
		Add<SpinManager>(spinner);
		// Both trails sit on the spinner itself. Show prints only the first one's emitting state.
		Add<Lines>(spinner).trails = new[] { Add<TrailRenderer>(spinner), Add<TrailRenderer>(spinner) };
		GamePlayScreen gamePlayScreen = Add<GamePlayScreen>(gamePanel);
		gamePlayScreen.SpinnerObj = spinner;
		gamePlayScreen.speedText = Add<Text>(Make("SpeedText"));

		Add<RotateNFlip>(Make("Flip"));

		OverScreen overScreen = Add<OverScreen>(overPanel);
		overScreen.HomePanel = homePanel;
		overScreen.OverPanel = overPanel;
		overScreen.GamePanel = gamePanel;
		overScreen.drawing = Add<Image>(Make("Drawing"));
		overScreen.camera = drawingCamera;
		overScreen.blackColor = new Color(0f, 0f, 0f);
		overScreen.bgColor = new Color(1f, 1f, 1f);

		// Every object was made inactive, so the AddComponent calls above sent no OnEnable while
		// fields were still unset. Activating here, after all wiring, sends OnEnable with the
		// fields filled in. GamePanel, OverPanel and SpinnesPanel stay off until a command turns
		// them on.
		foreach (string name in new[] { "Main Camera", "Drawing Camera", "Directional Light", "Spinner", "Flip", "HomePanel" })
		{
			Find(name).SetActive(true);
		}
	}

	/// <summary>
	/// The object has no components yet, so the OnDisable sent by SetActive(false) reaches no
	/// script.
	/// </summary>
	private GameObject Make(string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		objects.Add(gameObject);
		return gameObject;
	}

	/// <summary>
	/// Gives a holder four inactive children named Model0 to Model3. The screens show one of them
	/// at a time, chosen by index.
	/// </summary>
	private GameObject Models(string name)
	{
		GameObject holder = Make(name);
		for (int i = 0; i < 4; i++)
		{
			Make("Model" + i).transform.SetParent(holder.transform);
		}
		return holder;
	}

	/// <summary>
	/// Only components added here can be found by Script, or by type name in Run.
	/// </summary>
	private T Add<T>(GameObject gameObject) where T : Component, new()
	{
		T script = gameObject.AddComponent<T>();
		scripts.Add(script);
		return script;
	}

	/// <summary>
	/// Returns null when no object has that name, and Run then tries a script type name instead.
	/// </summary>
	public GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

	/// <summary>
	/// Throws when no component of that type was added. Show uses it on the scene's single Text,
	/// Image, Light and Toggle.
	/// </summary>
	public T Script<T>() => scripts.OfType<T>().First();

	/// <summary>
	/// Each active object gets Start once before its first frame, then FixedUpdate and Update. A
	/// touch or a mouse click lasts one frame.
	/// </summary>
	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// The active set is taken once per frame. An object a script activates mid-frame runs
			// from the next frame, and one deactivated mid-frame still gets this frame's calls.
			GameObject[] active = objects.Where(o => o.activeSelf).ToArray();
			// started.Add returns true only the first time, so this picks the objects never
			// started. All Starts finish before any FixedUpdate, so the instance fields set in
			// Start exist for every Update of that frame.
			foreach (GameObject gameObject in active.Where(started.Add))
			{
				gameObject.SendMessage("Start");
			}
			foreach (string message in new[] { "FixedUpdate", "Update" })
			{
				foreach (GameObject gameObject in active)
				{
					gameObject.SendMessage(message);
				}
			}
			// Touches and mouse button flags are cleared after each frame, while held key, tilt
			// and mouse position stay until a command replaces them. Between frames the flags stay
			// set, so a direct method call still sees them.
			Input.touches = new Touch[0];
			Input.mouseDown = Input.mouseUp = false;
		}
	}

	public void Run(string line)
	{
		// Words are split on runs of spaces. F reads word i as a float, or 0 when it is missing,
		// so "touch began 100 900" has zero delta and deltaTime.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => w.Length > i ? float.Parse(w[i]) : 0f;
		// A named object wins over a script of the same type name. The method needs as many
		// parameters as there are words after the first two. A line that matches a built-in
		// command below is never sent to a method.
		object target = w.Length > 1 ? (object)Find(w[0]) ?? scripts.FirstOrDefault(s => s.GetType().Name == w[0]) : null;
		MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == w[1] && m.GetParameters().Length == w.Length - 2);
		if (w.Length == 2 && w[0] == "frames")
		{
			Frames(int.Parse(w[1]));
		}
		else if (w.Length >= 4 && w[0] == "touch" && Enum.TryParse(w[1], true, out TouchPhase phase))
		{
			// A single touch replaces any earlier one. For example, "touch moved 500 900 5 30 0.1"
			// gives position (500, 900), delta (5, 30) and deltaTime 0.1, and the phase name is
			// matched without regard to case.
			Input.touches = new[] { new Touch { phase = phase, position = new Vector2(F(2), F(3)), deltaPosition = new Vector2(F(4), F(5)), deltaTime = F(6) } };
		}
		else if (w.Length == 4 && w[0] == "mouse")
		{
			// Any word other than down or up clears both button flags and only moves the pointer.
			Input.mouseDown = w[1] == "down";
			Input.mouseUp = w[1] == "up";
			Input.mousePosition = new Vector3(F(2), F(3));
		}
		else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], true, out KeyCode key))
		{
			// The key stays held across frames, and "key none" releases it because GetKey never
			// reports None.
			Input.heldKey = key;
		}
		else if (w.Length == 3 && w[0] == "tilt")
		{
			// The tilt keeps its x and y until the next tilt command, with z at 0.
			Input.acceleration = new Vector3(F(1), F(2));
		}
		else if (line == "show")
		{
			Show();
		}
		else if (method != null)
		{
			// A one-argument method gets the third word converted to its parameter type.
			// "SpinnerScreen OnTogelShadow false" passes the bool false, and "GamePanel SetActive
			// true" turns the panel on along with its OnEnable.
			object[] args = method.GetParameters().Select(p => Convert.ChangeType(w[2], p.ParameterType)).ToArray();
			// An enumerator result is stepped to its end at once without looking at what it
			// yields, so every wait inside it finishes within this command.
			if (method.Invoke(target, args) is IEnumerator coroutine)
			{
				while (coroutine.MoveNext())
				{
				}
			}
		}
		else
		{
			Console.WriteLine("unknown: " + line);
		}
	}

	/// <summary>
	/// The names of the holder's children that are shown.
	/// </summary>
	public string Shown(string holder)
	{
		// Throws if no object has that name. Only direct children are listed, joined by spaces,
		// and an empty string means none is shown.
		Transform parent = Find(holder).transform;
		return string.Join(" ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).Where(o => o.activeSelf).Select(o => o.name));
	}

	private void Show()
	{
		Transform spinner = Find("Spinner").transform;
		Transform flip = Find("Flip").transform;
		Sprite sprite = Script<Image>().sprite;
		// Lists the four panels in a fixed order, keeping only the active ones.
		Console.WriteLine("panels: " + string.Join(" ", new[] { "HomePanel", "SpinnesPanel", "GamePanel", "OverPanel" }.Where(p => Find(p).activeSelf)));
		Console.WriteLine("picker: " + Shown("SpinnerObj") + "; game: " + Shown("Spinner") + "; speed: " + Script<Text>().text);
		Console.WriteLine($"spinner: rotation {spinner.eulerAngles.y:0.#} position {spinner.position.x:0.###} {spinner.position.z:0.###}");
		Console.WriteLine($"flip: rotation {flip.eulerAngles.x:0.#} height {flip.position.y:0.##}");
		// The trail state is that of the first TrailRenderer added, one of the spinner's two.
		Console.WriteLine($"shadows: {Script<Light>().shadows} toggle {Script<Toggle>().isOn}; trails emit: {Script<TrailRenderer>().emitting}");
		Console.WriteLine("drawing: " + (sprite == null ? "none" : sprite.texture.width + "x" + sprite.texture.height));
		// Lists the data folder's file names, sorted, such as saved drawings and playerprefs.txt
		// once prefs are saved.
		Console.WriteLine("saved: " + string.Join(" ", Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName).Order()));
	}

	public static void Main(string[] args)
	{
		// The data folder is the first argument, or "save" under the current directory, made
		// absolute and created so PlayerPrefs and saved images can be written there.
		Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
		Directory.CreateDirectory(Application.persistentDataPath);
		Application.identifier = "com.example.spinner";
		Application.productName = "Spinner";
		Scene scene = new Scene();
		string line;
		// Reads commands until end of input. Each line is trimmed, so "show" with stray spaces
		// still matches.
		while ((line = Console.ReadLine()) != null)
		{
			// As in Unity, an exception in a script is reported and the game goes on.
			try
			{
				scene.Run(line.Trim());
			}
			catch (Exception e)
			{
				// Reflection wraps an exception thrown inside a script, so GetBaseException
				// reaches the message the script itself threw.
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}
}
