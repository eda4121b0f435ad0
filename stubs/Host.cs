// The host's part of Unity's player, for player/ and tests/ only (the game's scripts never see it):
// registers scenes and prefabs, loads scenes, runs frames, feeds input, describes objects and clears
// the saved state between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();

		/// <summary>Empties the scene and clears PlayerPrefs, the persistent folder, time, quality, sound and input.</summary>
		public static void Reset()
		{
			World._roots.Clear();
			World._invokes.Clear();
			World._doomed.Clear();
			World._time = 0;
			Time.fixedTime = 0;
			Time.timeScale = 1;
			PlayerPrefs._ints.Clear();
			QualitySettings._level = 0;
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Input.touches = new Touch[0];
			Input.acceleration = Vector3.zero;
			Application._nextScene = null;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent-" + Environment.ProcessId);
			if (Directory.Exists(Application.persistentDataPath))
				Directory.Delete(Application.persistentDataPath, true);
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		public static void Scene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Builds an object outside the scene, for Instantiate; a resource is also served by Resources.Load.</summary>
		public static GameObject Prefab(string name, bool resource, Action<GameObject> build)
		{
			World._prefab = true;
			try
			{
				GameObject g = new GameObject(name);
				build(g);
				if (resource)
					Resources._prefabs[name] = g;
				return g;
			}
			finally
			{
				World._prefab = false;
			}
		}

		/// <summary>Replaces the scene: the old objects are destroyed, the new ones all get their values, then wake.</summary>
		public static void Load(string name)
		{
			foreach (GameObject g in World._roots.ToList())
				World.DestroyNow(g);
			World._invokes.Clear();
			World._doomed.Clear();
			Console.WriteLine("Scene loaded: " + name);
			World._hold++;
			try
			{
				_scenes[name]();
			}
			finally
			{
				World._hold--;
			}
			foreach (GameObject g in World._roots.ToList())
				World.Wake(g);
		}

		/// <summary>One frame: fixed steps with physics, Start and Update, due invokes, animations, then destroys and scene loads.</summary>
		public static void Frame(float dt = 1f / 60)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			World._time += Time.deltaTime;
			while (Time.fixedTime + Time.fixedDeltaTime <= World._time + 1e-5)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour m in World.Live<MonoBehaviour>())
					if (m._live)
						m.Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour m in World.Live<MonoBehaviour>())
			{
				if (!m._live)
					continue;
				if (!m._started)
				{
					m._started = true;
					m.Call("Start");
				}
				m.Call("Update");
			}
			var due = World._invokes.Where(i => i.at <= World._time + 1e-5).ToList();
			World._invokes.RemoveAll(due.Contains);
			foreach (var invoke in due)
				if (invoke.target != null)
					invoke.target.Call(invoke.method);
			foreach (Animation a in World.Live<Animation>())
				a.Advance(Time.deltaTime);
			Input.touches = new Touch[0];
			World.DestroyDue();
			string next = Application._nextScene;
			Application._nextScene = null;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			if (next != null)
				Load(next);
		}

		/// <summary>The objects of the scene by that name, active or not.</summary>
		public static GameObject[] FindAll(string name) { return World.Scene(false).Where(g => g.name == name).ToArray(); }
		public static GameObject Find(string name) { return FindAll(name).FirstOrDefault(); }

		/// <summary>A tap that ends on the screen point, in one frame.</summary>
		public static void Touch(Vector2 point)
		{
			Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = point } };
			Frame();
		}

		/// <summary>A mouse click: OnMouseDown to the GUITexture under the point, else to the collider that its ray hits.</summary>
		public static void Click(Vector2 point)
		{
			GUITexture texture = World.Live<GUITexture>().LastOrDefault(t => t.pixelInset.Contains(point));
			GameObject target = texture == null ? null : texture.gameObject;
			RaycastHit hit;
			if (target == null && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit))
				target = hit.collider.gameObject;
			if (target != null)
				target.SendMessage("OnMouseDown");
			Frame();
		}

		/// <summary>A UI button: calls the public method on the object's scripts, with a whole number (or an enum's) or an object as its argument.</summary>
		public static bool Press(GameObject g, string method, string argument)
		{
			foreach (MonoBehaviour m in g._components.OfType<MonoBehaviour>())
			{
				MethodInfo info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
				if (info == null)
					continue;
				ParameterInfo[] ps = info.GetParameters();
				object[] args = ps.Select(p => Argument(p.ParameterType, argument)).ToArray();
				World.Guard(() => info.Invoke(m, args));
				Frame();
				return true;
			}
			return false;
		}

		static object Argument(Type type, string argument)
		{
			if (type == typeof(int))
				return int.Parse(argument);
			if (type.IsEnum)
				return Enum.ToObject(type, int.Parse(argument));
			return type == typeof(GameObject) ? Find(argument) : (object)Find(argument).GetComponent(type);
		}

		public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }

		/// <summary>The object and its children, a line each: active or not, position and its components' values.</summary>
		public static string Describe(GameObject g)
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject d in World.Tree(g, false))
			{
				int depth = 0;
				for (Transform t = d.transform; t != g.transform; t = t._parent)
					depth++;
				text.Append(' ', depth * 2).Append(d.name).Append(d.activeSelf ? " active " : " inactive ").Append(d.transform.position);
				foreach (Component c in d._components.Where(c => !(c is Transform)))
					text.Append(" | ").Append(Describe(c));
				text.AppendLine();
			}
			return text.ToString();
		}
		static string Describe(Component c)
		{
			List<string> parts = new List<string>();
			if (c is Behaviour && !((Behaviour)c).enabled)
				parts.Add("disabled");
			if (c.GetType().Assembly == typeof(Host).Assembly)
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					parts.Add(f.Name + "=" + Value(f.GetValue(c)));
			if (c is Animation)
				parts.Add(c.ToString());
			return c.GetType().Name + (parts.Count > 0 ? "(" + string.Join(", ", parts) + ")" : "");
		}
		static string Value(object v)
		{
			if (v == null || (v is Object && (Object)v == null))
				return "none";
			if (v is float)
				return ((float)v).ToString("0.##");
			return v is Material ? ((Material)v).color.ToString() : v.ToString();
		}

		/// <summary>The saved PlayerPrefs, time scale, quality level and the listener's pause and volume.</summary>
		public static string Prefs()
		{
			return "PlayerPrefs: " + string.Join(", ", PlayerPrefs._ints.Select(p => p.Key + "=" + p.Value))
				+ "\ntimeScale=" + Time.timeScale + " quality=" + QualitySettings.GetQualityLevel()
				+ " listener pause=" + AudioListener.pause + " volume=" + AudioListener.volume;
		}
	}
}
