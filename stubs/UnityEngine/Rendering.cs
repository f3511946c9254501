// Stand-in for the Unity engine, written for this project: renderers, assets, animation, audio and the camera as plain holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public bool receiveShadows = true;
		[NonSerialized] Material ownMaterial;
		/// <summary>
		/// The first read gives a new white Material here, unlike Unity, which gives a copy of the
		/// renderer's shared material.
		/// </summary>
		public Material material { get => ownMaterial ??= new Material(); set => ownMaterial = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
		public Vector2 size = new Vector2(1, 1);
		public bool flipX;
	}

	public enum LineTextureMode { Stretch, Tile }

	public class LineRenderer : Renderer
	{
		public int positionCount;
		public float startWidth = 1, endWidth = 1;
		public Color startColor = Color.white, endColor = Color.white;
		public LineTextureMode textureMode;
		Vector3[] positions = new Vector3[0];

		public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, float> values;
		Dictionary<string, float> Values => values ??= new Dictionary<string, float>();
		public void SetFloat(string name, float value) => Values[name] = value;
		public void SetInteger(string name, int value) => Values[name] = value;
		public float GetFloat(string name) => Values.TryGetValue(name, out var v) ? v : 0;
		public int GetInteger(string name) => (int)GetFloat(name);
	}

	public class AudioSource : Behaviour
	{
		// no sound here
		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>An orthographic camera looking at the XY plane.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = orthographicSize * 2 / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}
	}
}
