// Stand-in for the Unity engine (not rebuilt here): meshes, renderers, materials, textures,
// animations and the camera. Nothing is drawn; the objects only hold what the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		Mesh meshOwn;
		/// <summary>Made on first use.</summary>
		public Mesh mesh { get { if (meshOwn == null) meshOwn = new Mesh(); return meshOwn; } }
		internal override Component Clone()
		{
			MeshFilter copy = (MeshFilter)base.Clone();
			if (meshOwn != null) copy.meshOwn = new Mesh { vertices = (Vector3[])meshOwn.vertices.Clone(), uv = (Vector2[])meshOwn.uv.Clone(), triangles = meshOwn.triangles, normals = meshOwn.normals };
			return copy;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>Only the main texture ("_MainTex") has an offset here.</summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
	}

	public class TextMesh : Component { }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public WrapMode wrapMode;
	}

	public class Animation : Component
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		/// <summary>The state of the named clip, or null when there is no such clip.</summary>
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName }; }
		public bool Play(string animation) { if (!states.ContainsKey(animation)) return false; playing = animation; return true; }
		internal override Component Clone()
		{
			Animation copy = (Animation)base.Clone();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states) copy.states[s.Key] = new AnimationState { name = s.Value.name, wrapMode = s.Value.wrapMode };
			return copy;
		}
	}

	public enum WrapMode { Default = 0, Loop = 2 }

	/// <summary>An orthographic camera; the host sets its size and the screen's size in pixels.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;
		public int pixelWidth = 640;
		public int pixelHeight = 960;

		/// <summary>The first camera in the scene.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.scene) { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
				return null;
			}
		}

		/// <summary>A ray along the camera's view from the screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * pixelWidth / pixelHeight;
			Vector3 offset = new Vector3((position.x / pixelWidth * 2 - 1) * halfWidth, (position.y / pixelHeight * 2 - 1) * halfHeight, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}
	}
}
