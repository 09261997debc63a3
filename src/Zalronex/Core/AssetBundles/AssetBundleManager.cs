/*
 * Wraps the global asset bundle manager with callback-based loading. Awake starts manifest
 * initialization, and load requests made before it finishes are queued on an event and replayed
 * once it does. Each operation runs as a coroutine on this component, and its callback fires after
 * the operation ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;

namespace Zalronex.Core.AssetBundles
{
	public class AssetBundleManager : Singleton<AssetBundleManager>
	{
		private bool m_IsInitialized = false;

		/// <summary>
		/// Holds loads requested before initialization. It is cleared right after firing, so each
		/// waiting request is replayed once.
		/// </summary>
		private Event OnInitialized = new Event();

		protected override void Awake()
		{
			base.Awake();

			AssetBundleLoadManifestOperation op = global::AssetBundles.AssetBundleManager.Initialize();
			CompleteOperation(op, (AssetBundleLoadOperation r) =>
			{
				m_IsInitialized = true;
				OnInitialized.Invoke();
				OnInitialized.Clear();
			});
		}

		public void LoadAssetComponent<T>(string assetBundleName, string assetName, System.Action<T> callback) where T : Behaviour
		{
			LoadAsset(assetBundleName, assetName, (GameObject go) =>
			{
				// The asset is loaded as a GameObject, and its component of type T is what the
				// callback receives.
				callback(go.GetComponent<T>());
			});
		}

		public void LoadAsset<T>(string assetBundleName, string assetName, System.Action<T> callback) where T : UnityEngine.Object
		{
			if (!m_IsInitialized)
			{
				OnInitialized.Bind(() =>
				{
					LoadAsset(assetBundleName, assetName, callback);
				});

				return;
			}

			AssetBundleLoadAssetOperation req = global::AssetBundles.AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(T));
			CompleteOperation(req, (AssetBundleLoadOperation r) =>
			{
				// The result is read with GetAsset<T> only after the coroutine has finished.
				callback((r as AssetBundleLoadAssetOperation).GetAsset<T>());
			});
		}

		public void UnloadAssetBundle(string assetBundleName)
		{
			global::AssetBundles.AssetBundleManager.UnloadAssetBundle(assetBundleName);
		}

		private void CompleteOperation(AssetBundleLoadOperation operation, System.Action<AssetBundleLoadOperation> callback)
		{
			StartCoroutine(Co_CompleteOperation(operation, callback));
		}

		private IEnumerator Co_CompleteOperation(AssetBundleLoadOperation operation, System.Action<AssetBundleLoadOperation> callback)
		{
			// A null operation skips the wait, and the callback still runs with null.
			if (operation != null)
			{
				// Yielding a nested coroutine resumes here only after the operation's enumerator
				// ends.
				yield return StartCoroutine(operation);
			}

			callback.SafeInvoke(operation);
		}
	}
}
