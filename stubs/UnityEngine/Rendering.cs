// Stand-in for UnityEngine's rendering and GUI: renderers, materials, cameras, text and screen settings keep what is set; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader(string name) { this.name = name; }

		/// <summary>
		/// Any name gives a shader here, made on first request and cached after that. Unity returns
		/// null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s) || s == null)
				shaders[name] = s = new Shader(name);
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader;

		// Unity 3 builds a material from shader source; the shader takes the name the source declares.
		public Material(string contents)
		{
			Match m = Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"");
			shader = Shader.Find(m.Success ? m.Groups[1].Value : "");
		}
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }

		/// <summary>
		/// Allocates nothing and always reports success, and Release does nothing. In Unity, Create
		/// builds the texture's GPU resources and Release frees them.
		/// </summary>
		public bool Create() { return true; }
		public void Release() { }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0)
					return new Bounds();
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices)
					b.Encapsulate(v);
				return b;
			}
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		Material[] instances;

		public bool enabled = true;

		public Material[] sharedMaterials
		{
			set
			{
				shared = value == null ? new Material[0] : (Material[])value.Clone();
				instances = null;
			}
		}

		// Reading gives this renderer its own copies (named "... (Instance)"); a material set here is used as it is.
		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}
		public Material[] materials
		{
			get
			{
				if (instances == null)
				{
					instances = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
					shared = (Material[])instances.Clone();
				}
				return (Material[])instances.Clone();
			}
			set
			{
				sharedMaterials = value;
				instances = (Material[])shared.Clone();
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				TextMesh text = owner.GetComponent<TextMesh>();
				MeshFilter filter = owner.GetComponent<MeshFilter>();
				if (text != null)
					text.Extent(out min, out max);
				else if (filter != null && filter.mesh != null && filter.mesh.vertices.Length > 0)
				{
					Bounds local = filter.mesh.bounds;
					min = local.min;
					max = local.max;
				}
				else
				{
					min = Vector3.one * -0.5f;
					max = Vector3.one * 0.5f;
				}
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 0; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
				return world;
			}
		}

		internal override Component CloneFor(GameObject target)
		{
			Renderer copy = (Renderer)base.CloneFor(target);
			copy.shared = (Material[])shared.Clone();
			copy.instances = null;
			return copy;
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public bool useWorldSpace = true;
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}
		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		internal override Component CloneFor(GameObject target)
		{
			LineRenderer copy = (LineRenderer)base.CloneFor(target);
			copy.positions = (Vector3[])positions.Clone();
			return copy;
		}
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
		public int fontSize;
		public float lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;

		// Rough local box of the text: a line is fontSize/10 units high (16 when unset) and a character 0.55 of that wide.
		internal void Extent(out Vector3 min, out Vector3 max)
		{
			string[] lines = (text ?? "").Split('\n');
			float lineHeight = (fontSize > 0 ? fontSize : 16) * 0.1f * characterSize;
			float w = lines.Max(l => l.Length) * lineHeight * 0.55f;
			float h = lineHeight * (1f + (lines.Length - 1) * lineSpacing);
			int a = (int)anchor;
			float x = a % 3 == 0 ? 0f : a % 3 == 1 ? -w / 2f : -w;
			float y = a / 3 == 0 ? -h : a / 3 == 1 ? -h / 2f : 0f;
			min = new Vector3(x, y, 0f);
			max = new Vector3(x + w, y + h, 0f);
		}
	}

	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text = "";
	}

	public sealed class Camera : Behaviour
	{

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 100f;
		public float nearClipPlane = 0.3f;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.destroyed || !go.activeSelf || go.tag != "MainCamera")
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		// Only set while a camera renders, which never happens here.
		public static Camera current { get; }

		public float pixelWidth { get { return rect.width * (targetTexture != null ? targetTexture.width : Screen.width); } }
		public float pixelHeight { get { return rect.height * (targetTexture != null ? targetTexture.height : Screen.height); } }
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public float aspect
		{
			get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
		}

		// Pinhole projection along the camera's forward axis; viewport z is the distance in front of the camera.
		float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			return new Vector3(0.5f + p.x / (h * aspect) * 0.5f, 0.5f + p.y / h * 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * p;
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		static readonly int[,] sizes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };

		/// <summary>
		/// Screen size starts at a fixed 1280 by 720 whatever the display, where Unity reports the
		/// real window size.
		/// </summary>
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen;
		public static bool showCursor = true;
		public static Resolution currentResolution { get; private set; } = new Resolution { width = 1280, height = 720, refreshRate = 60 };

		/// <summary>
		/// Gives a fixed list of common sizes plus the current one, sorted by width then height.
		/// Unity lists the modes the monitor supports.
		/// </summary>
		public static Resolution[] resolutions
		{
			get
			{
				var list = new List<Resolution>();
				for (int i = 0; i < sizes.GetLength(0); i++)
					list.Add(new Resolution { width = sizes[i, 0], height = sizes[i, 1], refreshRate = 60 });
				if (!list.Any(r => r.width == width && r.height == height))
					list.Add(new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate });
				return list.OrderBy(r => r.width).ThenBy(r => r.height).ToArray();
			}
		}

		/// <summary>
		/// Size, fullscreen flag and current resolution all change at once. Unity applies a
		/// resolution switch only when the current frame ends, so its Screen.width keeps the old
		/// value until then. In windowed mode Unity's currentResolution also stays the desktop's,
		/// while here it always takes the requested size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate > 0 ? preferredRefreshRate : 60 };
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing;
		public static int vSyncCount = 1;

		// No renderer here: the quality level changes nothing.
		public static void SetQualityLevel(int index) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Graphics
	{
		/// <summary>
		/// Leaves dest unchanged, where Unity copies source into dest through the material's
		/// shader.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}
}
