// A stand-in for the Unity engine: camera, renderers, physics bodies, colliders, audio and GUI textures.
// Nothing is drawn or heard; positions, motion, overlaps and play times are real.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// <summary>Half the height of the view in world units (an orthographic camera).</summary>
		public float orthographicSize = 5f;

		/// <summary>The first live, active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Live)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.isActive && go.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		float worldWidth { get { return 2f * orthographicSize * Screen.width / Screen.height; } }

		/// <summary>Screen pixels (origin bottom-left) to world; z is the distance from the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x / Screen.width - 0.5f) * worldWidth,
				eye.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(((position.x - eye.x) / worldWidth + 0.5f) * Screen.width,
				((position.y - eye.y) / (2f * orthographicSize) + 0.5f) * Screen.height, position.z - eye.z);
		}
	}

	public sealed class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>The mesh's size in world units before localScale; the scene sets it.</summary>
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.localScale)); } }

		internal override Component Copy()
		{
			Renderer copy = (Renderer)base.Copy();
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time;
		public float startWidth;
	}

	/// <summary>The blade's trail animation; nothing is drawn, so playing it only answers whether it could start.</summary>
	public sealed class Animation : Behaviour
	{
		public bool Play()
		{
			return enabled;
		}
	}

	public enum ForceMode
	{
		Force,
		Impulse
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		/// <summary>Impulse changes the velocity by force / mass; Force by one physics step's worth of that.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Engine.FrameStep);
		}

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * dt;
			}
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// <summary>The box the collider fills, in world units before localScale; the scene sets it.</summary>
		public Vector3 size = Vector3.one;

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 reach = (Vector3.Scale(size, transform.localScale) + Vector3.Scale(other.size, other.transform.localScale)) / 2f;
			return System.Math.Abs(a.x - b.x) < reach.x && System.Math.Abs(a.y - b.y) < reach.y && System.Math.Abs(a.z - b.z) < reach.z;
		}
	}

	public sealed class BoxCollider : Collider
	{
	}

	public sealed class CapsuleCollider : Collider
	{
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Length in seconds.</summary>
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays its clip for clip.length seconds, or until stopped when it loops. Nothing is heard.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float playedTime;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = enabled && gameObject.isActive && clip != null;
			playedTime = 0f;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}

		internal void Tick(float dt)
		{
			playedTime += dt;
			if (!enabled || (!loop && playedTime >= clip.length))
			{
				isPlaying = false;
			}
		}

		internal override Component Copy()
		{
			AudioSource copy = (AudioSource)base.Copy();
			copy.isPlaying = false;
			return copy;
		}

		internal override void Awoken()
		{
			if (playOnAwake)
			{
				Play();
			}
		}
	}

	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		/// <summary>Where it is drawn, in screen pixels (origin bottom-left).</summary>
		public Rect pixelInset;
	}
}
