// Stands in for Unity's media: textures, sprites, renderers, meshes, audio, the animator, Debug and the cursor.
// Nothing is drawn or heard: each keeps the state its callers set, and the host's part reads it.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	/// <summary>A blank texture of the given size: images are assets, and none is loaded here.</summary>
	public partial class Texture2D : Texture
	{
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public partial class Sprite : Object
	{
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite();
	}

	public partial class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Arrays go in and come out as copies, as in Unity.</summary>
	public partial class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];

		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
		public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = (Color[])value.Clone(); }
		public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
		public int vertexCount => _vertices.Length;

		public void Clear ()
		{
			_vertices = new Vector3[0]; _uv = new Vector2[0]; _colors = new Color[0]; _triangles = new int[0];
		}
	}

	public partial class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set => sharedMesh = value; }
	}

	public partial class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays for its clip's length from Play (by Time.time), or until Stop.</summary>
	public partial class AudioSource : Behaviour
	{
		/// <summary>Every clip given to PlayClipAtPoint, in order; the host's part reads it, EngineHost.Reset clears it.</summary>
		public static readonly List<AudioClip> clipsPlayedAtPoint = new List<AudioClip>();
		static AudioSource () { EngineHost.ResetHooks += clipsPlayedAtPoint.Clear; }

		public AudioClip clip;
		bool _playing;
		float _startTime;

		public bool isPlaying => _playing && clip != null && Time.time < _startTime + clip.length;

		public void Play () { _playing = true; _startTime = Time.time; }
		public void Stop () { _playing = false; }

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { clipsPlayedAtPoint.Add(clip); }
	}

	/// <summary>Clips are assets: Play only remembers the state asked for.</summary>
	public partial class Animator : Behaviour
	{
		/// <summary>Each hash StringToHash gave, with its name.</summary>
		public static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

		/// <summary>Name of the state last played (null before any).</summary>
		public string currentState;

		public static int StringToHash (string name)
		{
			int hash = unchecked((int)2166136261);
			foreach (char c in name) hash = unchecked((hash ^ c) * 16777619);
			hashNames[hash] = name;
			return hash;
		}

		public void Play (int stateNameHash)
		{
			hashNames.TryGetValue(stateNameHash, out currentState);
		}
	}

	/// <summary>Quiet: nothing is written.</summary>
	public static partial class Debug
	{
		public static void Log (object message) { }
		public static void DrawRay (Vector3 start, Vector3 dir) { }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public enum CursorMode { Auto }

	public static partial class Cursor
	{
		/// <summary>The texture last given to SetCursor.</summary>
		public static Texture2D currentTexture;
		static Cursor () { EngineHost.ResetHooks += () => currentTexture = null; }

		public static void SetCursor (Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { currentTexture = texture; }
	}
}
