/*
 * UI image that shows the icon for one high-level action on the active InputController, refreshed
 * whenever InputManager switches controllers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
	public class InputView : MonoBehaviour
	{
		[SerializeField] private EHLInputActions m_ActionToShow;

		[SerializeField] private Image m_Image;

		private InputManager m_InputManager;

		private Zalronex.Core.EventBinder m_EventBinder = new Zalronex.Core.EventBinder();


		public InputView()
		{
		}


		void Start()
		{
			m_InputManager = Zalronex.Core.Singleton<InputManager>.GetInstance();
			m_EventBinder.Bind<InputController>(m_InputManager.OnActiveControllerChanged, HandleActiveControllerChangd);
			// Applies the current controller at once, because the event fires only on later
			// changes.
			HandleActiveControllerChangd(m_InputManager.ActiveInputController);
		}

		private void HandleActiveControllerChangd(InputController newController)
		{
			// The image is hidden when there is no controller or no matching sprite.
			if (newController == null)
			{
				m_Image.enabled = false;
				return;
			}

			Sprite icon = m_InputManager.GetIconForInput(m_ActionToShow);
			if (icon == null)
			{
				m_Image.enabled = false;
			}
			else
			{
				m_Image.enabled = true;
				m_Image.sprite = icon;
			}
		}

		void OnDestroy()
		{
			m_EventBinder.UnBindAll();
		}
	}
}
