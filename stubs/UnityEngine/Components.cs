// Stands in for the Unity engine: renderers, Animator, ParticleSystem, Camera, AudioSource and the
// static settings (Application, Screen, Time, QualitySettings). Nothing is drawn or heard; each
// keeps the state the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// The game's target.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;
	}

	/// <summary>
	/// Set by the host.
	/// </summary>
	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	/// <summary>
	/// deltaTime is the host loop's frame step, 1 / Application.targetFrameRate (60 when unset).
	/// </summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class QualitySettings
	{
		static int sLevel = 3;
		public static int antiAliasing;
		public static int GetQualityLevel() { return sLevel; }
		public static void SetQualityLevel(int index) { sLevel = index; }
	}

	public class Renderer : Component
	{
		Material mMaterial;
		[NonSerialized] bool mOwnMaterial;

		/// <summary>
		/// The first read gives this renderer its own copy of its material; setting it shares the
		/// material given.
		/// </summary>
		public Material material
		{
			get
			{
				if (!mOwnMaterial)
				{
					mMaterial = new Material { name = mMaterial != null ? mMaterial.name + " (Instance)" : "Default (Instance)", color = mMaterial != null ? mMaterial.color : Color.white };
					mOwnMaterial = true;
				}
				return mMaterial;
			}
			set
			{
				mMaterial = value;
				mOwnMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms }

	/// <summary>
	/// Keeps the state last played, its integer parameters, speed, enabled and culling mode.
	/// </summary>
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, int> mInts = new Dictionary<string, int>();
		public float speed = 1f;
		public AnimatorCullingMode cullingMode;
		public string state { get; private set; }

		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public void SetInteger(string name, int value) { mInts[name] = value; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { isPlaying = false; }
	}

	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor;
	}

	/// <summary>
	/// Keeps clip, loop, and playing, paused or stopped; a clip that does not loop stops once its
	/// length has passed.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool mPlaying, mPaused;
		float mEnd;
		public bool isPlaying { get { return mPlaying && (loop || clip == null || Time.time < mEnd); } }
		public bool isPaused { get { return mPaused; } }
		public void Play() { mPlaying = true; mPaused = false; mEnd = Time.time + (clip != null ? clip.length : 0f); }
		public void Pause() { if (mPlaying) { mPlaying = false; mPaused = true; } }
		public void Stop() { mPlaying = false; mPaused = false; }
	}
}
