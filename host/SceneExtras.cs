using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Zalronex.HexTactics.View;
using Zalronex.View;
using Object = UnityEngine.Object;

namespace HexTactics.Host
{
	/// <summary>
	/// Scene-only components that no code adds, placed where the scenes' objects call for them: the menus' button
	/// sounds, the campaign pages' drag and swipe, the blinking loading text; in a world scene the camera's
	/// platform fit and image effects and the pads' debug readout.
	/// </summary>
	public static class SceneExtras
	{
		/// <summary>GlobalScene, once its UI root holds every panel.</summary>
		public static void DecorateMenuButtons(Transform uiRoot)
		{
			var events = Object.FindObjectOfType<EventSystem>();
			foreach (var button in uiRoot.GetComponentsInChildren<Button>(true))
			{
				SceneKit.Add<ButtonSounds>(button.gameObject).eventSystem = events;
			}

			// A horizontal drag moves the campaign's pages along, a quick swipe turns the page.
			var campaign = uiRoot.GetComponentInChildren<CampaignPanelUI>(true);
			var swipe = SceneKit.Add<SwipeController>(campaign.gameObject);
			SceneKit.Set(swipe, "m_UIObjectToMoveOnStickyTouch", SceneKit.Add<RectTransform>(campaign.transform.Find("Pages").gameObject));
			SceneKit.Set(swipe, "m_OnSwipeLeftEvent", SceneKit.Call(campaign.SlidePageLeft));
			SceneKit.Set(swipe, "m_OnSwipeRightEvent", SceneKit.Call(campaign.SlidePageRight));
			SceneKit.Set(swipe, "m_OnSwipeUpEvent", new UnityEvent());
			SceneKit.Set(swipe, "m_OnSwipeDownEvent", new UnityEvent());

			var loading = GlobalScene.Txt(uiRoot.Find(nameof(EPanelId.BlackOutUIPanel)), "Loading", "LOADING");
			var blink = new Gradient();
			blink.SetKeys(new[] { new GradientColorKey(Color.white, 0f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(0.2f, 0.5f), new GradientAlphaKey(1f, 1f) });
			SceneKit.Set(SceneKit.Add<Blinker>(loading.gameObject), "m_BlinkGradient", blink);
		}

		/// <summary>A world scene, once its camera is placed.</summary>
		public static void DecorateWorld(Camera camera)
		{
			foreach (var t in new[] { typeof(Bloom), typeof(BloomOptimized), typeof(Antialiasing), typeof(DisableImageEffectsOnMobile), typeof(PlatformSpecificCamera) })
			{
				camera.gameObject.AddComponent(t);
			}

			var readout = GlobalScene.Txt(null, "GameStatsDebug", "");
			SceneKit.Set(SceneKit.Add<GameStatsDebugWidget>(readout.gameObject), "m_TextObj", readout);
			readout.gameObject.AddComponent(GlobalScene.Internal("PlatformVisibilitySwitcher"));
		}
	}
}
