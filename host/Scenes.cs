/*
 * Builds the objects of the three scenes that Game loads by name. Register hands each builder to
 * the engine, and Load runs one while Wake is held back, so every field set here is in place
 * before any Awake. Start builds the camera, the menu scripts and two prefabs handed to UnDestroy.
 * Level1 builds the playfield, two blades, five life icons and launchable items, and End builds
 * only a camera and one script. Item builds an item prefab and gives it child prefabs found by
 * reflecting on its script's GameObject fields. Fill gives each empty public asset field a
 * placeholder.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the objects of the scenes Start, Level1 and End with the inspector values that the scripts read. Art and
/// sound are blank placeholders named after the field they fill.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are the six ordinary fruit for the spawner's first six slots.
	/// </summary>
	public static readonly string[] fruitNames = { "apple00", "banana00", "kiwi00", "pear00", "waterMelon00", "lemon00" };

	public static void Register()
	{
		Engine.Register("Start", BuildStart);
		Engine.Register("Level1", BuildLevel1);
		Engine.Register("End", BuildEnd);
	}

	static void BuildStart()
	{
		Camera();
		// Prefab makes a template that is not live, so it is neither updated nor found until
		// something instantiates it.
		GameObject data = Engine.Prefab("GameData");
		Fill(data.AddComponent<gameData>());
		AudioSource music = data.AddComponent<AudioSource>();
		music.loop = true;
		music.playOnAwake = false;
		GameObject helper = Engine.Prefab("TextureToFile");
		TextureToFile textureToFile = Fill(helper.AddComponent<TextureToFile>());
		// Fill leaves colour fields alone, so TextureToFile's two colours are set here by hand.
		textureToFile.clearColor = Color.white;
		textureToFile.lessColor = new Color(0.5f, 0.5f, 0.5f);
		new GameObject("UnDestroy").AddComponent<UnDestroy>().DontDestroy = new[] { data, helper };
		GameObject menu = new GameObject("Menu");
		Fill(menu.AddComponent<mainMenu>());
		Fill(menu.AddComponent<help>());
		Fill(menu.AddComponent<gameSet>());
		Fill(menu.AddComponent<ranking>());
	}

	static void BuildLevel1()
	{
		Camera();
		GameObject background = new GameObject("background");
		// mousePos is given this object, and its renderer bounds are this size times localScale.
		background.AddComponent<MeshRenderer>().size = new Vector3(16f, 9f, 0f);
		GameObject script = new GameObject("GameObjectScript");
		Fill(script.AddComponent<showButton>());
		showScore score = Fill(script.AddComponent<showScore>());
		gameMode mode = Fill(script.AddComponent<gameMode>());
		createFruit create = script.AddComponent<createFruit>();
		mousePos mouse = script.AddComponent<mousePos>();
		AudioSource lifeSound = script.AddComponent<AudioSource>();
		lifeSound.clip = new AudioClip("lifeSound", 1f);
		lifeSound.playOnAwake = false;
		mouse.background = background;
		// Each blade's collider starts disabled, so Triggers ignores it until a script enables it.
		// Its z size of 10, like an item's, makes the two overlap in depth while their z differ by
		// less than 10.
		for (int i = 0; i < 2; i++)
		{
			GameObject blade = new GameObject("knifeLight" + (i + 1));
			blade.tag = "knife";
			blade.AddComponent<trackPos>();
			blade.AddComponent<CapsuleCollider>().enabled = false;
			blade.GetComponent<CapsuleCollider>().size = new Vector3(0.5f, 0.5f, 10f);
			blade.AddComponent<TrailRenderer>();
			blade.AddComponent<Animation>();
			mouse.knifeLight[i] = blade;
		}
		for (int i = 0; i < 5; i++)
		{
			GameObject life = new GameObject("life" + (i + 1));
			// Life icons start inactive, so Wake skips them and they get no Awake or messages
			// until activated.
			life.active = false;
			showTexture icon = Fill(life.AddComponent<showTexture>());
			icon.isLife = true;
			icon.xOffset = i + 1;
			icon.myColor = Color.white;
			mode.knife[i] = life;
		}
		mode.Sphere2 = new GameObject("Sphere2");
		mode.Sphere2.active = false;
		// Sphere2 has a body without gravity, so it moves only by its velocity.
		mode.Sphere2.AddComponent<Rigidbody>().useGravity = false;
		for (int i = 0; i < fruitNames.Length; i++)
		{
			create.fruit[i] = Item<hitFruit>(fruitNames[i]);
		}
		create.fruit[createFruit.goldApple] = Item<hitFruit>("goldApple00");
		create.fruit[createFruit.hamster] = Item<hamster>("hamster00");
		GameObject ghost = Item<ghostHead>("ghostHead");
		ghost.AddComponent<MeshRenderer>();
		// The ghost head gets a copy of slots 0 to 5, the six fruit set just above, taken before
		// the ghost fills its own slot.
		ghost.GetComponent<ghostHead>().fruit = create.fruit[0..6];
		create.fruit[createFruit.ghostWaterMelon] = ghost;
		score.addOrDecObject = Engine.Prefab("addOrDec");
		score.addOrDecObject.AddComponent<GUITexture>();
		score.addOrDecObject.AddComponent<AudioSource>().clip = new AudioClip("addOrDecSound", 1f);
	}

	static void BuildEnd()
	{
		Camera();
		Fill(new GameObject("End").AddComponent<end>());
	}

	static void Camera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>();
	}

	/// <summary>An item the spawner launches: Rigidbody, collider and script, with halves, splashes and the red cross.</summary>
	static GameObject Item<T>(string name) where T : MonoBehaviour
	{
		GameObject item = Engine.Prefab(name);
		// With mass 0.2, an impulse of 1 adds 5 to an item's velocity.
		item.AddComponent<Rigidbody>().mass = 0.2f;
		item.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 10f);
		T script = Fill(item.AddComponent<T>());
		// Every public GameObject field of the script except smileSoundObject gets its own
		// template, named item_field. xRed gets a red showTexture, fields starting with splash get
		// a mesh renderer, and the rest get a body.
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType != typeof(GameObject) || field.Name == "smileSoundObject")
			{
				continue;
			}
			GameObject piece = Engine.Prefab(name + "_" + field.Name);
			if (field.Name == "xRed")
			{
				Fill(piece.AddComponent<showTexture>()).myColor = Color.red;
			}
			else if (field.Name.StartsWith("splash"))
			{
				piece.AddComponent<MeshRenderer>();
			}
			else
			{
				piece.AddComponent<Rigidbody>();
			}
			field.SetValue(script, piece);
		}
		return item;
	}

	/// <summary>Gives each empty art, font, sound and style field of the script a blank placeholder named after the field.</summary>
	static T Fill<T>(T script)
	{
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			// Set arrays are still visited because their slots are filled in place; other fields
			// that are already set are kept.
			if (field.GetValue(script) != null && !field.FieldType.IsArray)
			{
				continue;
			}
			if (field.FieldType == typeof(Texture2D) || field.FieldType == typeof(Texture))
			{
				field.SetValue(script, Blank(field.Name));
			}
			else if (field.FieldType == typeof(Texture2D[]))
			{
				// The array must already be allocated, as its length decides how many placeholders
				// it gets. Three slots in a field named frame become frame0 to frame2.
				Texture2D[] textures = (Texture2D[])field.GetValue(script);
				for (int i = 0; i < textures.Length; i++)
				{
					textures[i] = Blank(field.Name + i);
				}
			}
			else if (field.FieldType == typeof(Font))
			{
				field.SetValue(script, new Font(field.Name));
			}
			else if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(script, new AudioClip(field.Name, 1f));
			}
			else if (field.FieldType == typeof(GUIStyle))
			{
				// A style gets the field's name and a blank background named the same, and Show
				// prints that name after the rect.
				GUIStyle style = new GUIStyle { name = field.Name };
				style.normal.background = Blank(field.Name);
				field.SetValue(script, style);
			}
		}
		return script;
	}

	static Texture2D Blank(string name)
	{
		// Every placeholder is 64 by 64 pixels.
		return new Texture2D(64, 64) { name = name };
	}
}
