// Stand-in for Unity 4's animation, sound, particles, cameras and drawing (not the real engine): nothing is drawn or heard, the state is kept; written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's animation, audio, particle, camera, material, texture and mesh classes by
	/// keeping only their state. Animation and AudioSource advance their time when the engine steps
	/// them, and animation events reach the object as messages. Renderers and mesh filters copy a
	/// shared material or mesh on first access.
	/// </summary>
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	// Plays the clips it was given for their length and sends their events as messages to its object.
	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		WrapMode mode = WrapMode.Default;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value && this[value.name] == null) AddClip(value, value.name);
			}
		}

		public bool playAutomatically { get; set; } = true;

		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public int GetClipCount() { return states.Count; }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState(clip, newName, clip.wrapMode != WrapMode.Default ? clip.wrapMode : mode));
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return defaultClip ? Play(defaultClip.name, mode) : false; }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// Others stop; an already playing state goes on from where it is, a stopped one from its time.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Console.Error.WriteLine("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			// The mode is ignored and every other state stops, because this stub has no layers; in
			// Unity, StopSameLayer stops only the states on the same layer.
			foreach (AnimationState s in states) if (s != state) s.Halt();
			state.Start();
			return true;
		}

		/// <summary>
		/// The fade length is ignored, so the state starts at once and the others stop at once,
		/// where Unity fades them over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			// The weight is set at once rather than faded over fadeLength as Unity does.
			AnimationState state = this[animation];
			if (state == null) return;
			state.Start();
			state.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in states) s.Halt(); }

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.Halt();
		}

		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.time = 0f;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		/// <summary>
		/// Does nothing here; Unity applies the current states' poses to the object.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void OnEngineEnable()
		{
			if (playAutomatically && defaultClip) Play();
		}

		internal override void CopyState() { states = states.ConvertAll(s => s.Copy()); }

		internal static void StepAll(float dt)
		{
			foreach (Animation a in Engine.Live<Animation>())
			{
				if (!a.live) continue;
				foreach (AnimationState s in a.states.ToArray()) if (s.enabled) s.Step(a, dt);
			}
		}
	}

	public sealed class AnimationState
	{
		float t;
		bool fresh;

		internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode)
		{
			this.clip = clip;
			this.name = name;
			this.wrapMode = wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip ? clip.length : 0f; } }
		public float time { get { return t; } set { t = value; fresh = true; } }

		public float normalizedTime
		{
			get { return length > 0f ? t / length : 0f; }
			set { time = value * length; }
		}

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

		internal void Start()
		{
			if (!enabled) fresh = true;
			enabled = true;
			weight = 1f;
		}

		internal void Halt()
		{
			enabled = false;
			t = 0f;
		}

		bool Loops { get { return (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) && length > 0f; } }

		// Advances the time, sends the events passed over (in order) and ends a clip that does not loop.
		internal void Step(Animation owner, float dt)
		{
			float from = t, to = t + dt * speed;
			bool inclusive = fresh;
			fresh = false;
			t = to;
			List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
			if (clip)
			{
				float lo = Math.Min(from, to), hi = Math.Max(from, to);
				foreach (AnimationEvent e in clip.events)
				{
					if (Loops)
					{
						double first = Math.Max(0.0, Math.Ceiling((lo - e.time) / length)), last = Math.Floor((hi - e.time) / length);
						for (double k = first; k <= last && k - first < 1000; k++) Add(due, e, (float)(e.time + k * length), lo, hi, from, inclusive);
					}
					else Add(due, e, e.time, lo, hi, from, inclusive);
				}
			}
			due.Sort((a, b) => speed >= 0f ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> d in due)
			{
				if (!enabled || t != to) return;
				if (!owner || !owner.live) return;
				d.Value.animationState = this;
				Engine.SendEvent(owner.gameObject, d.Value);
			}
			if (!enabled || t != to || Loops || wrapMode == WrapMode.ClampForever) return;
			if ((speed >= 0f && t >= length) || (speed < 0f && t <= 0f)) Halt();
		}

		static void Add(List<KeyValuePair<float, AnimationEvent>> due, AnimationEvent e, float at, float lo, float hi, float from, bool inclusive)
		{
			if (at < lo || at > hi) return;
			if (at == from && !inclusive) return;
			due.Add(new KeyValuePair<float, AnimationEvent>(at, e));
		}
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> list = new List<AnimationEvent>();

		// Host side: Unity computes the length from the curves; here the example sets it.
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float frameRate { get; set; } = 60f;

		public AnimationEvent[] events
		{
			get { return list.ToArray(); }
			set { list.Clear(); list.AddRange(value); list.Sort((a, b) => a.time.CompareTo(b.time)); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			list.Add(evt);
			list.Sort((a, b) => a.time.CompareTo(b.time));
		}

		internal override void CopyState() { list = new List<AnimationEvent>(list); }
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public AnimationState animationState { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		bool playing, paused;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return playing; } }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public int priority { get; set; } = 128;
		public float panLevel { get; set; } = 1f;

		// Host side: the last clip given to PlayOneShot.
		public AudioClip lastOneShot { get; private set; }

		public void Play()
		{
			if (!clip) return;
			if (!on || !gameObject.activeInHierarchy) { Console.Error.WriteLine("Can not play a disabled audio source"); return; }
			if (!paused) time = 0f;
			paused = false;
			playing = true;
		}

		/// <summary>
		/// The delay is ignored and the clip starts at once, where Unity postpones it.
		/// </summary>
		public void Play(ulong delay) { Play(); }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// Only records the clip: volumeScale is ignored, and nothing plays or changes isPlaying or
		/// time.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }

		public void Stop() { playing = paused = false; time = 0f; }

		public void Pause()
		{
			if (!playing) return;
			playing = false;
			paused = true;
		}

		internal override void OnEngineEnable()
		{
			if (playOnAwake && clip) Play();
		}

		internal override void OnEngineDisable() { Stop(); }

		// Scaled time: a clip that does not loop ends after its length.
		internal static void StepAll(float dt)
		{
			foreach (AudioSource s in Engine.Live<AudioSource>())
			{
				if (!s.playing || !s.live) continue;
				float length = s.clip ? s.clip.length : 0f;
				s.time += dt;
				if (s.time < length) continue;
				if (s.loop && length > 0f) s.time %= length;
				else s.Stop();
			}
		}
	}

	public sealed class AudioClip : Object
	{
		// Host side: settable, 1 s unless the example says otherwise.
		public float length { get; set; } = 1f;
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// Counts what it was asked to emit.
	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public int particleCount { get; private set; }

		/// <summary>
		/// Always emits minEmission particles, where Unity picks a random count between minEmission
		/// and maxEmission.
		/// </summary>
		public void Emit() { Emit((int)minEmission); }
		public void Emit(int count) { if (count > 0) particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public sealed class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.gameObject.tag == "MainCamera") return c;
				// This fallback differs from Unity, which gives null when no enabled camera is
				// tagged MainCamera.
				return all.Length > 0 ? all[0] : null;
			}
		}

		public static Camera mainCamera { get { return main; } }
		public static Camera[] allCameras { get { return Engine.Live<Camera>().FindAll(c => c.live).ToArray(); } }

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

		/// <summary>
		/// Does nothing; Unity clears the camera's target here.
		/// </summary>
		public void DoClear() { }
	}

	public sealed class Projector : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public Material material { get; set; }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 0.5f;
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		Material[] own = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { Slot(0, value, false); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])(value ?? new Material[0]).Clone(); own = new Material[shared.Length]; }
		}

		// This renderer's own copy, made on first use as Unity does.
		public Material material
		{
			get { return shared.Length > 0 ? Instance(0) : null; }
			set { Slot(0, value, true); }
		}

		public Material[] materials
		{
			get
			{
				Material[] list = new Material[shared.Length];
				for (int i = 0; i < list.Length; i++) list[i] = Instance(i);
				return list;
			}
			set
			{
				sharedMaterials = value;
				own = (Material[])shared.Clone();
			}
		}

		void Slot(int i, Material m, bool owned)
		{
			if (shared.Length <= i) { Array.Resize(ref shared, i + 1); Array.Resize(ref own, i + 1); }
			shared[i] = m;
			own[i] = owned ? m : null;
		}

		Material Instance(int i)
		{
			Material m = shared[i];
			if (!m || ReferenceEquals(own[i], m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			shared[i] = own[i] = copy;
			return copy;
		}

		internal override void CopyState()
		{
			shared = (Material[])shared.Clone();
			own = (Material[])own.Clone();
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader, made on first request, where Unity gives null for a shader
			// it cannot find.
			if (!known.TryGetValue(name, out s) || !s) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			Pixels()[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0) return Color.clear;
			x = Math.Min(Math.Max(x, 0), width - 1);
			y = Math.Min(Math.Max(y, 0), height - 1);
			return Pixels()[y * width + x];
		}

		public Color[] GetPixels() { return (Color[])Pixels().Clone(); }

		public void SetPixels(Color[] colors)
		{
			Color[] p = Pixels();
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}

		/// <summary>
		/// Does nothing; Unity uploads the changed pixels to the GPU here.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = null;
			return true;
		}

		// Takes the size from a PNG or JPEG header; other data gives Unity's 8x8 placeholder and false.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ImageSize(data, out w, out h);
			Resize(ok ? w : 8, ok ? h : 8);
			return ok;
		}

		Color[] Pixels()
		{
			if (pixels == null) pixels = new Color[Math.Max(0, width * height)];
			return pixels;
		}

		internal override void CopyState() { if (pixels != null) pixels = (Color[])pixels.Clone(); }

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int size = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + size;
				}
			}
			return false;
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		int[] tris = new int[0];
		Matrix4x4[] poses = new Matrix4x4[0];
		BoneWeight[] weights = new BoneWeight[0];

		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = Copy(value); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = Copy(value); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = Copy(value); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])poses.Clone(); } set { poses = Copy(value); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = Copy(value); } }
		public int vertexCount { get { return v.Length; } }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public void Clear()
		{
			v = new Vector3[0]; n = new Vector3[0]; uvs = new Vector2[0];
			tris = new int[0]; weights = new BoneWeight[0];
		}

		/// <summary>
		/// Does nothing, since this stub keeps no bounds; Unity recomputes them from the vertices.
		/// </summary>
		public void RecalculateBounds() { }

		public void RecalculateNormals()
		{
			Vector3[] sum = new Vector3[v.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a >= v.Length || b >= v.Length || c >= v.Length) continue;
				Vector3 f = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
				sum[a] += f; sum[b] += f; sum[c] += f;
			}
			for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
			n = sum;
		}

		internal override void CopyState()
		{
			v = Copy(v); n = Copy(n); uvs = Copy(uvs); tris = Copy(tris); poses = Copy(poses); weights = Copy(weights);
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh shared, own;

		public Mesh sharedMesh { get { return shared; } set { shared = value; own = null; } }

		// This filter's own copy, made on first use (an empty mesh when none was given), as Unity does.
		public Mesh mesh
		{
			get
			{
				if (own && ReferenceEquals(own, shared)) return own;
				own = shared ? (Mesh)shared.CloneObject() : new Mesh();
				own.name = shared ? shared.name + " Instance" : "";
				shared = own;
				return own;
			}
			set { shared = own = value; }
		}
	}
}
