using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// Builds a scene by name, as Unity deserialises a scene file: Engine.SceneBuilder points here.
	/// </summary>
	public static class SceneRegistry
	{
		public const string Home = "Home";
		public const string Intro = "Intro";
		public const string LevelSelect = "Level Select";
		public const string Tutorial = "Level Tutorial";

		public static void Build(string name)
		{
			if (name == Home)
				HomeScene.Build();
			else if (name == Intro)
				IntroScene.Build();
			else if (name == SevenConstants.MAP_TOWN)
				TownScene.Build();
			else if (name == LevelSelect)
				LevelSelectScene.Build();
			else if (name == Tutorial)
				TutorialScene.Build();
			else if (StageLevels().Contains(name))
				StageScene.Build(name);
			else
				Engine.Print("[scene] unknown " + name);
		}

		/// <summary>
		/// Every level of the level list (src/Data/levels.txt), in order.
		/// </summary>
		public static List<string> Levels()
		{
			List<string> levels = new List<string>();
			string text = Engine.ReadData("Data/levels.txt");
			if (text == null)
				return levels;
			foreach (string line in text.Split('\n'))
			{
				string level = line.Trim();
				if (level.Length > 0 && !level.StartsWith("#"))
					levels.Add(level);
			}
			return levels;
		}

		/// <summary>
		/// The stage levels: every listed level except the tutorial.
		/// </summary>
		public static List<string> StageLevels()
		{
			List<string> levels = Levels();
			levels.Remove(Tutorial);
			return levels;
		}

		/// <summary>
		/// Every scene the host can build, for help texts.
		/// </summary>
		public static List<string> SceneNames()
		{
			List<string> names = new List<string> { Home, Intro, SevenConstants.MAP_TOWN, LevelSelect, Tutorial };
			names.AddRange(StageLevels());
			return names;
		}

		// ------------------------------------------------------------------ building helpers
		// Small pieces the scene builders share: what a scene file holds for a label, a button, a
		// sound manager... Art and sounds are blank placeholders with readable names.

		/// <summary>A new object under parent (a root object when parent is null).</summary>
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			return go;
		}

		/// <summary>An NGUI label object.</summary>
		public static UILabel Label(GameObject parent, string name, string text)
		{
			UILabel label = Child(parent, name).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		/// <summary>An NGUI sprite object.</summary>
		public static UISprite Sprite(GameObject parent, string name, string spriteName)
		{
			UISprite sprite = Child(parent, name).AddComponent<UISprite>();
			sprite.spriteName = spriteName;
			return sprite;
		}

		/// <summary>
		/// An NGUI button: UIButton, a click sound (DSPlaySound on click) and a child "Label". Its
		/// handler, wired in the scene's inspector, is called with `send` on the handler's object.
		/// </summary>
		public static GameObject Button(GameObject parent, string name, string text)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UIButton>();
			DSPlaySound click = go.AddComponent<DSPlaySound>();
			click.trigger = DSPlaySound.Trigger.OnClick;
			click.type = DSPlaySound.Type.ButtonClick;
			Label(go, "Label", text);
			return go;
		}

		/// <summary>A uGUI text object.</summary>
		public static UnityEngine.UI.Text Text(GameObject parent, string name, string text)
		{
			UnityEngine.UI.Text t = Child(parent, name).AddComponent<UnityEngine.UI.Text>();
			t.text = text;
			return t;
		}

		/// <summary>A uGUI image object.</summary>
		public static UnityEngine.UI.Image Image(GameObject parent, string name, Color color)
		{
			UnityEngine.UI.Image image = Child(parent, name).AddComponent<UnityEngine.UI.Image>();
			image.color = color;
			return image;
		}

		/// <summary>A placeholder sound clip.</summary>
		public static AudioClip Clip(string name)
		{
			return new AudioClip(name);
		}

		/// <summary>"SoundManager" with its click, error and power-up clips.</summary>
		public static SoundManager AddSoundManager()
		{
			SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
			sound.buttonClickClip = Clip("click");
			sound.buttonErrorClickClip = Clip("error");
			sound.powerUpClip = Clip("powerup");
			return sound;
		}

		/// <summary>
		/// "TransitionManager" with its loading cover: the black overlay, the loading group and the
		/// logo and wing images. The cover is up when the scene starts (the previous scene closed it)
		/// and TransitionManager opens it half a second in.
		/// </summary>
		public static TransitionManager AddTransitionManager()
		{
			GameObject root = new GameObject("TransitionManager");
			TransitionManager transition = root.AddComponent<TransitionManager>();
			GameObject canvas = Child(root, "Transition Canvas");
			transition.ImageOverlay = Image(canvas, "imgTransitionOverlay", Color.black);
			GameObject group = Child(canvas, "Loading Group");
			transition.loadingGroup = group.AddComponent<RectTransform>();
			group.transform.localPosition = new Vector3(0f, -280f, 0f);
			transition.imageLogo = Image(group, "imgLogo", Color.white);
			transition.imageWingL = Image(group, "imgWingL", Color.white);
			transition.imageWingR = Image(group, "imgWingR", Color.white);
			return transition;
		}
	}
}
