using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PathologicalGames;
using UnityEngine;

namespace CytaVan
{
	/// <summary>
	/// Shared helpers: coroutines that wait and then call back, pooled spawning, screen fades on a
	/// sprite, value wrapping, the reverse/XOR text coding of the save files, and platform checks.
	/// </summary>
	public static class GameUtils
	{
		public delegate void SimpleCallBack();

		public delegate void CallBackWithboolParameter(bool value);

		public delegate void CallBackWithTimeParameters(float targetTime, float expiredTime, float deltaTime);

		/// <summary>
		/// Key the save files are XORed with: it turns a reversed JSON text's leading ']' or '}'
		/// into 'o' or 'O'.
		/// </summary>
		private const char CryptKey = (char)50;

		/// <summary>
		/// The newest move of each transform; an older move on the same transform stops.
		/// </summary>
		private static readonly Dictionary<Transform, int> _moves = new Dictionary<Transform, int>();

		#region Coroutines

		public static IEnumerator Waiting(float seconds, SimpleCallBack onEnd)
		{
			return Waiting(seconds, null, onEnd);
		}

		/// <summary>
		/// Calls onStart at once and onEnd after the given game seconds.
		/// </summary>
		public static IEnumerator Waiting(float seconds, SimpleCallBack onStart, SimpleCallBack onEnd)
		{
			if (onStart != null)
				onStart();

			yield return new WaitForSeconds(seconds);

			if (onEnd != null)
				onEnd();
		}

		public static IEnumerator WaitingFrames(int frames, SimpleCallBack onEnd)
		{
			for (int i = 0; i < frames; i++)
				yield return null;

			if (onEnd != null)
				onEnd();
		}

		/// <summary>
		/// Calls onUpdate every frame with the elapsed time, which reaches exactly targetTime on
		/// the last call, then calls onEnd.
		/// </summary>
		public static IEnumerator WaitingAndUpdate(float targetTime, SimpleCallBack onStart, SimpleCallBack onEnd, CallBackWithTimeParameters onUpdate)
		{
			if (onStart != null)
				onStart();

			float expired = 0f;
			while (expired < targetTime)
			{
				yield return null;

				float delta = Time.deltaTime;
				expired = Mathf.Min(expired + delta, targetTime);
				if (onUpdate != null)
					onUpdate(targetTime, expired, delta);
			}

			if (onEnd != null)
				onEnd();
		}

		/// <summary>
		/// Slides the local position to target over time seconds (smooth eases in and out); also an
		/// extension of Transform. A newer move of the same transform takes over and this one
		/// stops without its onEnd.
		/// </summary>
		public static IEnumerator MoveObjectToPosition(this Transform obj, float time, Vector3 target, SimpleCallBack onStart = null, SimpleCallBack onEnd = null, bool smooth = false)
		{
			if (obj == null)
				yield break;

			int id;
			_moves.TryGetValue(obj, out id);
			id++;
			_moves[obj] = id;

			if (onStart != null)
				onStart();

			Vector3 from = obj.localPosition;
			float expired = 0f;
			while (expired < time)
			{
				yield return null;

				if (obj == null || !IsCurrentMove(obj, id))
					yield break;

				expired += Time.deltaTime;
				float t = Mathf.Clamp01(expired / time);
				if (smooth)
					t = Mathf.SmoothStep(0f, 1f, t);
				obj.localPosition = Vector3.Lerp(from, target, t);
			}

			if (obj == null || !IsCurrentMove(obj, id))
				yield break;

			obj.localPosition = target;
			_moves.Remove(obj);

			if (onEnd != null)
				onEnd();
		}

		static bool IsCurrentMove(Transform obj, int id)
		{
			int current;
			return _moves.TryGetValue(obj, out current) && current == id;
		}

		#endregion

		#region Fades

		/// <summary>
		/// Tweens the sprite's colour to color over time seconds.
		/// </summary>
		public static void FadeTexture(tk2dSprite fadeTexture, Color color, float time, SimpleCallBack onComplete)
		{
			if (fadeTexture == null)
			{
				MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::FadeTexture fadeTexture is NULL");
				return;
			}

			HOTween.Kill(fadeTexture);
			HOTween.To(fadeTexture, time, new TweenParms().Prop("color", color).OnComplete(() =>
			{
				if (onComplete != null)
					onComplete();
			}));
		}

		/// <summary>
		/// Fades the sprite from clear to color over fadeIn, calls onMiddle while the screen is
		/// covered, then fades back to clear over fadeOut and calls onEnd.
		/// </summary>
		public static void FadeTextureInOut(tk2dSprite fadeTexture, Color color, float fadeIn, float fadeOut, SimpleCallBack onMiddle, SimpleCallBack onEnd = null)
		{
			if (fadeTexture == null)
			{
				MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::FadeTextureInOut fadeTexture is NULL");
				return;
			}

			Color clear = color;
			clear.a = 0f;

			HOTween.Kill(fadeTexture);
			fadeTexture.color = clear;
			FadeTexture(fadeTexture, color, fadeIn, () =>
			{
				if (onMiddle != null)
					onMiddle();

				FadeTexture(fadeTexture, clear, fadeOut, onEnd);
			});
		}

		/// <summary>
		/// Fades to black, switches from the first camera to the second and fades back in.
		/// </summary>
		public static void SwitchCamera(Camera firstCamera, Camera secondCamera, tk2dSprite fadeTexture, float timeEnterFade, float timeExitFade)
		{
			FadeTextureInOut(fadeTexture, Color.black, timeEnterFade, timeExitFade, () =>
			{
				if (firstCamera != null)
					firstCamera.enabled = false;
				if (secondCamera != null)
					secondCamera.enabled = true;
			});
		}

		#endregion

		#region Pools

		/// <summary>
		/// Spawns the named prefab from the named pool. With a parent, position and rotation are
		/// local to it. Returns null when the pool does not exist.
		/// </summary>
		public static Transform SpawnItem(string prefabName, string poolName, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			if (!PoolManager.Pools.ContainsKey(poolName))
			{
				MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::SpawnItem pool " + poolName + " not found for " + prefabName);
				return null;
			}

			Transform item = PoolManager.Pools[poolName].Spawn(prefabName, position, rotation);
			if (item != null && parent != null)
			{
				item.SetParent(parent, false);
				item.localPosition = position;
				item.localRotation = rotation;
			}
			return item;
		}

		/// <summary>
		/// Returns the item to its pool after delay seconds.
		/// </summary>
		public static void DeSpawnItem(string prefabName, string poolName, Transform item, float delay)
		{
			if (item == null)
				return;

			if (!PoolManager.Pools.ContainsKey(poolName))
			{
				MonoLog.LogError(MonoLog.Channel.Core, "GameUtils::DeSpawnItem pool " + poolName + " not found for " + prefabName);
				return;
			}

			PoolManager.Pools[poolName].Despawn(item, delay);
		}

		#endregion

		#region Values

		/// <summary>
		/// Maps value into [start, end]: Loop repeats, PingPong goes back and forth, any other mode
		/// clamps.
		/// </summary>
		public static float WrapValue(float value, float start, float end, WrapMode wrapMode)
		{
			float length = end - start;
			switch (wrapMode)
			{
				case WrapMode.Loop:
					return start + Mathf.Repeat(value - start, length);
				case WrapMode.PingPong:
					return start + Mathf.PingPong(value - start, length);
				default:
					return Mathf.Clamp(value, start, end);
			}
		}

		public static void ArrayShuffle<T>(T[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = array[i];
				array[i] = array[j];
				array[j] = tmp;
			}
		}

		/// <summary>
		/// The first date from start on (start included) that falls on day.
		/// </summary>
		public static DateTime GetNextWeekday(DateTime start, DayOfWeek day)
		{
			int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
			return start.AddDays(daysToAdd);
		}

		/// <summary>
		/// Reverses the text, and with xor also XORs every character with the key. Both steps undo
		/// themselves, so the same call encodes and decodes.
		/// </summary>
		public static string ReverseArrayManual(string text, bool xor)
		{
			char[] chars = text.ToCharArray();
			Array.Reverse(chars);
			if (xor)
			{
				for (int i = 0; i < chars.Length; i++)
					chars[i] = (char)(chars[i] ^ CryptKey);
			}
			return new string(chars);
		}

		#endregion

		#region Platform

		public static bool IsAmazon()
		{
			return false;
		}

		public static bool IsIphone4
		{
			get { return false; }
		}

		public static bool IsIphone5
		{
			get { return false; }
		}

		#endregion
	}
}
