// Stands in for the console's pad SDK (nn.hid: no pad is connected unless a host says so) and for the
// AssetBundle Manager (AssetBundles: operations run as coroutines and hand back the objects a host
// registers under a bundle and asset name).
using System;
using System.Collections;
using System.Collections.Generic;

namespace nn.hid
{
	[Flags]
	public enum NpadButton : long
	{
		A = 1 << 0, B = 1 << 1, X = 1 << 2, Y = 1 << 3, L = 1 << 6, R = 1 << 7, Plus = 1 << 10, Minus = 1 << 11,
		Left = 1 << 12, Up = 1 << 13, Right = 1 << 14, Down = 1 << 15,
		LeftSL = 1 << 24, LeftSR = 1 << 25, RightSL = 1 << 26, RightSR = 1 << 27,
	}

	[Flags]
	public enum NpadStyle { None = 0, FullKey = 1 << 0, Handheld = 1 << 1, JoyDual = 1 << 2, JoyLeft = 1 << 3, JoyRight = 1 << 4 }

	public enum NpadId { No1 = 0, No2 = 1, No3 = 2, No4 = 3, Handheld = 0x20 }

	/// <summary>Buttons held now and the ones held at the previous read; Down/Up are the differences.</summary>
	public struct NpadState
	{
		public NpadButton buttons, previousButtons;
		public bool GetButton(NpadButton button) { return (buttons & button) != 0; }
		public bool GetButtonDown(NpadButton button) { return (buttons & button) != 0 && (previousButtons & button) == 0; }
		public bool GetButtonUp(NpadButton button) { return (buttons & button) == 0 && (previousButtons & button) != 0; }
		public override string ToString() { return buttons.ToString(); }
	}

	public static class Npad
	{
		internal static readonly Dictionary<NpadId, NpadStyle> s_Styles = new Dictionary<NpadId, NpadStyle>();
		/// <summary>Host: connect a pad of the given style at npadId (None disconnects it).</summary>
		public static void SetStyle(NpadId npadId, NpadStyle style) { s_Styles[npadId] = style; }
		public static NpadStyle GetStyleSet(NpadId npadId) { return s_Styles.TryGetValue(npadId, out var s) ? s : NpadStyle.None; }
	}
}

namespace AssetBundles
{
	/// <summary>Yielded from a coroutine: keeps it waiting until the operation is done.</summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current { get { return null; } }
		public bool MoveNext() { return !IsDone(); }
		public void Reset() { }
		public abstract bool IsDone();
	}

	/// <summary>Done from the frame after it was made.</summary>
	public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
	{
		readonly int m_Frame = UnityEngine.Time.frameCount;
		public override bool IsDone() { return UnityEngine.Time.frameCount > m_Frame; }
	}

	public class AssetBundleLoadAssetOperation : AssetBundleLoadManifestOperation
	{
		readonly UnityEngine.Object m_Asset;
		internal AssetBundleLoadAssetOperation(UnityEngine.Object asset) { m_Asset = asset; }
		public T GetAsset<T>() where T : UnityEngine.Object { return IsDone() ? m_Asset as T : null; }
	}

	public static class AssetBundleManager
	{
		internal static readonly Dictionary<(string, string), UnityEngine.Object> s_Assets = new Dictionary<(string, string), UnityEngine.Object>();

		/// <summary>Host: the object LoadAssetAsync(bundle, asset, ...) hands back.</summary>
		public static void RegisterAsset(string assetBundleName, string assetName, UnityEngine.Object asset) { s_Assets[(assetBundleName, assetName)] = asset; }

		public static AssetBundleLoadManifestOperation Initialize() { return new AssetBundleLoadManifestOperation(); }

		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			s_Assets.TryGetValue((assetBundleName, assetName), out var asset);
			if (asset == null || !type.IsInstanceOfType(asset)) UnityEngine.Debug.LogError("There is no asset with name \"" + assetName + "\" in " + assetBundleName);
			return new AssetBundleLoadAssetOperation(type.IsInstanceOfType(asset) ? asset : null);
		}

		public static void UnloadAssetBundle(string assetBundleName) { }
	}
}
