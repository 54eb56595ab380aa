// Stand-in for the Unity engine's services (not Unity): log, PlayerPrefs kept in memory, time,
// WWW over System.Net.Http, and the player loop that a host drives. Gizmos draw nothing, Physics
// has no colliders and AndroidJavaClass only prints the call.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static string GetString(string key, string defaultValue)
		{
			return prefs.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
	}

	/// <summary>The player loop: each frame loads a pending scene, then runs Start, Update and the coroutines.</summary>
	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 60f;

		internal static int frameCount;

		/// <summary>Runs that many frames of 1/60 s. The host's only call into the engine.</summary>
		public static void Run(int pFrames)
		{
			for (int frame = 0; frame < pFrames; frame++)
			{
				frameCount++;
				SceneManagement.SceneManager.LoadPending();
				Time.deltaTime = FrameTime * Time.timeScale;
				Time.timeSinceLevelLoad += Time.deltaTime;
				MonoBehaviour.all.RemoveAll(mb => mb.destroyed);
				for (bool any = true; any;)
				{
					any = false;
					foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
					{
						if (!mb.started && mb.IsLive)
						{
							mb.started = any = true;
							mb.Send("Start");
						}
					}
				}
				foreach (MonoBehaviour mb in MonoBehaviour.all.ToArray())
				{
					if (mb.started && mb.IsLive)
					{
						mb.Send("Update");
					}
				}
				foreach (Coroutine coroutine in Coroutine.running.ToArray())
				{
					if (coroutine.startFrame != frameCount)
					{
						coroutine.Step();
					}
				}
				Coroutine.running.RemoveAll(c => c.done);
			}
		}
	}

	/// <summary>An HTTP GET done at once when it is made.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; } = string.Empty;

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}

		public void Dispose()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public enum TextAnchor
	{
		UpperCenter,
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>There are no colliders here, so a ray hits nothing.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public class AndroidJavaClass : IDisposable
	{
		readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	/// <summary>
	/// Loads a scene at the start of the next frame: every object not kept by DontDestroyOnLoad is
	/// destroyed, and sceneLoaded hands the new scene to the host to fill. Build index 1 is "Menu".
	/// </summary>
	public static class SceneManager
	{
		public const string MenuScene = "Menu";

		public static event Action<Scene> sceneLoaded;

		static Scene active;
		static Scene? pending;

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = new Scene { name = sceneBuildIndex == 1 ? MenuScene : "Scene" + sceneBuildIndex, buildIndex = sceneBuildIndex };
		}

		public static void LoadScene(string sceneName)
		{
			pending = new Scene { name = sceneName, buildIndex = sceneName == MenuScene ? 1 : 2 };
		}

		internal static void LoadPending()
		{
			if (pending == null)
			{
				return;
			}
			active = pending.Value;
			pending = null;
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.transform.parent == null && !go.keepOnLoad)
				{
					go.Destroy();
				}
			}
			Time.timeSinceLevelLoad = 0f;
			if (sceneLoaded != null)
			{
				sceneLoaded(active);
			}
		}
	}
}
