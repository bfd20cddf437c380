// Stand-in for Unity (not Unity's code): the engine's built-in components and assets that the game's scripts use.
// Nothing is drawn or heard: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 offset;
			return textureOffsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
		}
	}

	public class Texture : Object
	{
	}

	// A blank texture: art is not part of this build.
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { name = "Texture2D"; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool ownsMaterials;

		// As in Unity, reading the materials gives this renderer its own copies.
		public Material[] materials
		{
			get
			{
				if (!ownsMaterials)
				{
					Material[] own = new Material[sharedMaterials.Length];
					for (int i = 0; i < own.Length; i++)
						own[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
					sharedMaterials = own;
					ownsMaterials = true;
				}
				return sharedMaterials;
			}
			set
			{
				sharedMaterials = value;
				ownsMaterials = false;
			}
		}

		public Material material { get { return materials.Length > 0 ? materials[0] : null; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	// Bounds are an axis-aligned box of the given size around the transform's position plus center.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class CapsuleCollider : Collider
	{
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPaused = isPlaying; isPlaying = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Clear() { }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
	}

	// Seen from above: the screen spans what the camera sees on the ground plane (y = 0).
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = eye.y * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3(eye.x + (position.x / Screen.width - 0.5f) * 2f * halfWidth, 0f,
				eye.z + (position.y / Screen.height - 0.5f) * 2f * halfHeight);
		}
	}
}
