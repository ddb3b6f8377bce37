// Stand-in for the Unity engine (not Unity's code): assets. Resources loads from every folder named
// Resources under Assets/ (PNG -> Texture2D/Sprite through StbImageSharp, .txt/.bytes -> TextAsset,
// .wav -> AudioClip, .asset -> a ScriptableObject whose serialized fields the file holds as JSON);
// textures keep real pixels; a silent audio device; legacy Animation driving fields through curves;
// Animator parameters; particle systems that play for their duration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction { }

	public static class Resources
	{
		static Dictionary<string, List<string>> index;
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		static Dictionary<string, List<string>> Index
		{
			get {
				if (index != null) return index;
				index = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
				string assets = Application.dataPath;
				if (!Directory.Exists(assets)) return index;
				foreach (string dir in Directory.EnumerateDirectories(assets, "Resources", SearchOption.AllDirectories))
					foreach (string file in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)) {
						string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
						rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
						if (!index.TryGetValue(rel, out var list)) index[rel] = list = new List<string>();
						list.Add(file);
					}
				return index;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Trim('/');
			if (cache.TryGetValue((path, systemTypeInstance), out Object o) && o) return o;
			if (!Index.TryGetValue(path, out var files)) return null;
			foreach (string file in files)
				if ((o = Read(file, systemTypeInstance)) != null) return cache[(path, systemTypeInstance)] = o;
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.Trim('/');
			prefix = prefix.Length == 0 ? "" : prefix + "/";
			return Index.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).OrderBy(k => k, StringComparer.Ordinal)
				.Select(k => Load(k, typeof(T))).OfType<T>().ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var key in cache.Where(p => p.Value == (object)assetToUnload).Select(p => p.Key).ToArray()) cache.Remove(key);
		}
		public static AsyncOperation UnloadUnusedAssets() { cache.Clear(); return new AsyncOperation(); }

		static Object Read(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".png":
				case ".jpg":
					if (type == typeof(Sprite)) {
						var tex = (Texture2D)Read(file, typeof(Texture2D));
						return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
					}
					if (!type.IsAssignableFrom(typeof(Texture2D))) return null;
					var t = new Texture2D(1, 1) { name = name };
					t.LoadImage(File.ReadAllBytes(file));
					return t;
				case ".txt":
				case ".bytes":
				case ".json":
					return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
				case ".wav":
					return type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromWav(name, File.ReadAllBytes(file)) : null;
				case ".asset":
					if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(file))) {
						var so = (ScriptableObject)FromJson(doc.RootElement, type);
						so.name = name;
						return so;
					}
			}
			return null;
		}

		/// <summary>Fills a value of the given type from JSON the way Unity serializes fields.</summary>
		static object FromJson(JsonElement e, Type type)
		{
			if (type == typeof(float)) return e.GetSingle();
			if (type == typeof(int)) return e.GetInt32();
			if (type == typeof(bool)) return e.GetBoolean();
			if (type == typeof(string)) return e.GetString();
			if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
			if (type.IsArray) {
				Type et = type.GetElementType();
				JsonElement[] items = e.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(FromJson(items[i], et), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(FromJson(item, type.GetGenericArguments()[0]));
				return list;
			}
			// Fields that hold a reference to another engine object stay null in this stub, unlike
			// Unity, which links them to the asset they reference.
			if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			object o = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in Cloner.SerializedFields(type))
				if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, FromJson(v, f.FieldType));
			return o;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public float mipMapBias;
	}

	/// <summary>Pixels are kept bottom row first, as Unity's texture coordinates have y up.</summary>
	public class Texture2D : Texture
	{
		int m_Width, m_Height;
		Color32[] m_Pixels;
		bool isReadable = true;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// The format and mip-chain arguments are ignored in this stub, and the pixels are always
		/// kept as Color32, unlike Unity, which builds the texture in the given format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = Enumerable.Repeat(new Color32(205, 205, 205, 255), width * height).ToArray();
		}

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		/// <summary>Decodes PNG or JPG bytes into this texture, resizing it to the image.</summary>
		public bool LoadImage(byte[] data, bool markNonReadable = false)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			m_Width = img.Width;
			m_Height = img.Height;
			m_Pixels = new Color32[m_Width * m_Height];
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++) {
					int s = ((m_Height - 1 - y) * m_Width + x) * 4;
					m_Pixels[y * m_Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
				}
			isReadable = !markNonReadable;
			return true;
		}

		int Wrap(int v, int size) { return wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(v, 0, size - 1) : ((v % size) + size) % size; }

		public Color GetPixel(int x, int y)
		{
			if (!isReadable) throw new UnityException("Texture '" + name + "' is not readable");
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}

		/// <summary>Bilinear sample at normalized coordinates, texel centres at (i + 0.5) / size.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * m_Width - 0.5f, y = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public enum SpriteMeshType { FullRect, Tight }

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect, pivot, pixels per unit, extrude and mesh type are dropped in this stub, so the
		/// sprite always covers its whole texture, unlike Unity, which keeps them on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
		{
			return new Sprite { texture = texture, name = texture ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Holds the shader properties set on it; Instantiate gives a copy with its own properties.</summary>
	public class Material : Object, ICloneableAsset
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { name = shader ? shader.name : ""; }
		void ICloneableAsset.OnCloned() { props = new Dictionary<string, object>(props); }

		T Get<T>(string name) { return props.TryGetValue(name, out object v) ? (T)v : default(T); }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public void SetInt(string name, int value) { props[name] = value; }
		public int GetInt(string name) { return Get<int>(name); }
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetTextureScale(string name, Vector2 value) { props[name + "_ST.scale"] = value; }
		public void SetTextureOffset(string name, Vector2 value) { props[name + "_ST.offset"] = value; }
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

		/// <summary>
		/// The channel count and the stream flag are not kept in this stub, unlike Unity, whose
		/// clip reports its channels.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}

		/// <summary>Reads the format and data size of a PCM WAV file.</summary>
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			int channels = 1, rate = 0, bits = 16, data = 0;
			for (int p = 12; p + 8 <= wav.Length; ) {
				string id = Encoding.ASCII.GetString(wav, p, 4);
				int size = BitConverter.ToInt32(wav, p + 4);
				if (id == "fmt ") {
					channels = BitConverter.ToInt16(wav, p + 10);
					rate = BitConverter.ToInt32(wav, p + 12);
					bits = BitConverter.ToInt16(wav, p + 22);
				} else if (id == "data") data = size;
				p += 8 + size + (size & 1);
			}
			return Create(name, data / Math.Max(1, channels * bits / 8), channels, rate, false);
		}
	}

	/// <summary>A silent device: a clip plays for its length (for ever when looping) and no sound is made.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend;
		public bool loop;
		bool m_Playing;
		float m_Start;
		public void Play() { m_Playing = true; m_Start = Time.time; }
		public void Stop() { m_Playing = false; }
		public bool isPlaying
		{
			get { return m_Playing && clip && (loop || Time.time - m_Start < clip.length / Math.Max(Math.Abs(pitch), 0.01f)); }
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0, 0) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Cubic Hermite between the keys around time; the end values outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>A legacy clip: float curves that drive a field or property of a component on a path below the animated object.</summary>
	public class AnimationClip : Object
	{
		internal readonly List<(string path, Type type, string property, AnimationCurve curve)> m_Curves = new List<(string, Type, string, AnimationCurve)>();
		public float length { get { return m_Curves.Count == 0 ? 0 : m_Curves.Max(c => c.curve.keys.Length == 0 ? 0 : c.curve.keys[c.curve.keys.Length - 1].time); } }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { m_Curves.Add((relativePath, type, propertyName, curve)); }

		internal void SampleAnimation(GameObject go, float time)
		{
			foreach (var c in m_Curves) {
				Transform t = c.path.Length == 0 ? go.transform : go.transform.Find(c.path);
				Component target = t ? t.GetComponent(c.type) : null;
				if (!target) continue;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				float v = c.curve.Evaluate(time);
				FieldInfo f = c.type.GetField(c.property, flags);
				if (f != null) f.SetValue(target, v);
				else c.type.GetProperty(c.property, flags)?.SetValue(target, v);
			}
		}
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;
		internal bool m_Playing;
		public string name;
		public float time;
		public float speed = 1f;
		public float length { get { return m_Clip.length; } }
	}

	/// <summary>Plays clips once; each frame, after coroutines, it advances the playing states and applies their curves.</summary>
	public class Animation : Behaviour
	{
		static readonly List<Animation> playing = new List<Animation>();
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name] { get { return m_States.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { m_States[newName] = new AnimationState { m_Clip = clip, name = newName }; }
		public bool isPlaying { get { return m_States.Values.Any(s => s.m_Playing); } }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in m_States.Values) other.m_Playing = false;
			if (s.speed >= 0 && s.time >= s.length) s.time = 0;
			s.m_Playing = true;
			if (!playing.Contains(this)) playing.Add(this);
			return true;
		}
		public bool Play() { return clip && Play(clip.name); }
		public void Rewind(string name) { if (this[name] != null) this[name].time = 0; }

		internal static void Tick()
		{
			foreach (Animation a in playing.ToArray()) {
				if (!a || !a.isActiveAndEnabled || !a.isPlaying) { playing.Remove(a); continue; }
				foreach (AnimationState s in a.m_States.Values.Where(s => s.m_Playing)) {
					s.time += Time.deltaTime * s.speed;
					bool done = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
					s.time = Mathf.Clamp(s.time, 0, s.length);
					s.m_Clip.SampleAnimation(a.gameObject, s.time);
					if (done) s.m_Playing = false;
				}
			}
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out object v) && (bool)v; }
		/// <summary>A trigger stays set until a transition consumes it; nothing here consumes it.</summary>
		public void SetTrigger(string name) { m_Parameters[name] = true; }
	}

	/// <summary>Plays (without drawing) for its duration; playOnAwake starts it when the object first becomes active.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool playOnAwake = true;
		bool m_Playing;
		float m_Start;
		void Awake() { if (playOnAwake) Play(); }
		public void Play() { m_Playing = true; m_Start = Time.time; }
		public bool isPlaying { get { return m_Playing && Time.time - m_Start < duration; } }
	}
}
