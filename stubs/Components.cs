// Stand-in for Unity (UnityEngine): the transform and the plain components that the scripts in src/
// use. Nothing is drawn or heard: a sound or an animation that starts prints a line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
		}

		public Quaternion rotation
		{
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}

		public Vector3 forward => rotation * new Vector3(0, 0, 1);

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent(Transform p)
		{
			var (at, turned) = (position, rotation);
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			(position, rotation) = (at, turned);
		}

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		/// <summary>The cursor is locked at the centre, so the ray is the camera's forward one.</summary>
		public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class ParticleSystem : Component { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;

		public void Play() => Console.WriteLine($"sound: {clip?.name} ({gameObject.name})");
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound: {clip?.name} ({gameObject.name})");
	}

	public class Animation : Behaviour
	{
		public void Play() => Console.WriteLine($"animation: {gameObject.name}");
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
	}
}

namespace UnityStandardAssets.Characters.FirstPerson
{
	// Stand-ins for the first-person controller and its head bob: plain components. While the
	// controller is enabled, the example's aim turns the player's view, as its mouse look would.
	public class RigidbodyFirstPersonController : UnityEngine.MonoBehaviour { }

	public class HeadBob : UnityEngine.MonoBehaviour { }
}
