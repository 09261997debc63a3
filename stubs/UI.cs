// Stands in for the engine's UI system (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// UnityEvent, the EventSystem with its selected object, ExecuteEvents, the standalone input module reading
// the named Submit / Cancel / axis inputs, Selectable navigation and Button; graphics as plain data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		/// <summary>A copy whose calls on objects of a copied hierarchy go to their copies, as the engine's persistent calls do.</summary>
		internal abstract UnityEventBase Copy(Dictionary<object, object> map);
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
		internal override UnityEventBase Copy(Dictionary<object, object> map)
		{
			var e = (UnityEvent)MemberwiseClone();
			e.m_Calls = m_Calls.Select(c => c.Target != null && map.TryGetValue(c.Target, out var t)
				? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), t, c.Method) : c).ToList();
			return e;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public enum MoveDirection { Left, Up, Right, Down, None }

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used { get { return m_Used; } }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public GameObject selectedObject
		{
			get { return m_EventSystem.currentSelectedGameObject; }
			set { m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// <summary>current is the last enabled EventSystem; each Update runs its enabled input module's Process.</summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		static EventSystem s_Current;
		GameObject m_Selected;
		bool m_Selecting;

		public static EventSystem current
		{
			get { return s_Current; }
			set { s_Current = value; if (value == null) s_Systems.Clear(); }
		}
		public GameObject currentSelectedGameObject { get { return m_Selected; } }
		public bool alreadySelecting { get { return m_Selecting; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
			m_Selecting = true;
			if (selected != m_Selected)
			{
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
				m_Selected = selected;
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
			}
			m_Selecting = false;
		}

		protected override void OnEnable() { base.OnEnable(); s_Systems.Add(this); s_Current = this; }
		protected override void OnDisable()
		{
			s_Systems.Remove(this);
			if (s_Current == this) s_Current = s_Systems.LastOrDefault();
			base.OnDisable();
		}

		protected virtual void Update()
		{
			if (s_Current != this) return;
			var module = GetComponents<BaseInputModule>().FirstOrDefault(m => m.IsActive());
			if (module != null) module.Process();
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
		public static readonly EventFunction<ICancelHandler> cancelHandler = (h, d) => h.OnCancel(d);
		public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove((AxisEventData)d);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

		/// <summary>Runs functor on every active, enabled component of target that handles T; true if any did.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			var handlers = target.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
			foreach (var h in handlers)
			{
				try { functor((T)(object)h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return handlers.Length > 0;
		}
	}

	public class BaseInput : UIBehaviour
	{
		public virtual bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
		public virtual float GetAxisRaw(string axisName) { return Input.GetAxisRaw(axisName); }
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		EventSystem m_EventSystem;
		BaseEventData m_BaseEventData;
		AxisEventData m_AxisEventData;

		public BaseInput input { get { return GetComponent<BaseInput>() ?? gameObject.AddComponent<BaseInput>(); } }
		protected EventSystem eventSystem { get { return m_EventSystem; } }

		protected override void OnEnable() { base.OnEnable(); m_EventSystem = GetComponent<EventSystem>(); }

		public abstract void Process();

		protected virtual BaseEventData GetBaseEventData()
		{
			if (m_BaseEventData == null) m_BaseEventData = new BaseEventData(eventSystem);
			m_BaseEventData.Reset();
			return m_BaseEventData;
		}

		protected virtual AxisEventData GetAxisEventData(float x, float y, float moveDeadZone)
		{
			if (m_AxisEventData == null) m_AxisEventData = new AxisEventData(eventSystem);
			m_AxisEventData.Reset();
			m_AxisEventData.moveVector = new Vector2(x, y);
			m_AxisEventData.moveDir = new Vector2(x, y).sqrMagnitude < moveDeadZone * moveDeadZone ? MoveDirection.None
				: Mathf.Abs(x) > Mathf.Abs(y) ? (x > 0 ? MoveDirection.Right : MoveDirection.Left)
				: (y > 0 ? MoveDirection.Up : MoveDirection.Down);
			return m_AxisEventData;
		}
	}

	/// <summary>Each Process: a move event from the axes (repeated while held, after a delay), then the submit
	/// and cancel buttons, all sent to the selected object.</summary>
	public class StandaloneInputModule : BaseInputModule
	{
		[SerializeField] string m_HorizontalAxis = "Horizontal";
		[SerializeField] string m_VerticalAxis = "Vertical";
		[SerializeField] string m_SubmitButton = "Submit";
		[SerializeField] string m_CancelButton = "Cancel";
		[SerializeField] float m_InputActionsPerSecond = 10;
		[SerializeField] float m_RepeatDelay = 0.5f;
		float m_PrevActionTime;
		Vector2 m_LastMoveVector;
		int m_ConsecutiveMoveCount;

		/// <summary>
		/// Reads no mouse or touch input, so pointer events never reach any object here, unlike the
		/// engine's module, which processes them too. Submit, cancel and move go out only while an
		/// object is selected.
		/// </summary>
		public override void Process()
		{
			if (eventSystem == null || eventSystem.currentSelectedGameObject == null) return;
			if (!SendMoveEventToSelectedObject()) SendSubmitEventToSelectedObject();
		}

		bool SendSubmitEventToSelectedObject()
		{
			var data = GetBaseEventData();
			if (input.GetButtonDown(m_SubmitButton)) ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);
			if (input.GetButtonDown(m_CancelButton)) ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.cancelHandler);
			return data.used;
		}

		bool SendMoveEventToSelectedObject()
		{
			float time = Time.unscaledTime;
			var move = new Vector2(input.GetAxisRaw(m_HorizontalAxis), input.GetAxisRaw(m_VerticalAxis));
			if (Mathf.Approximately(move.x, 0f) && Mathf.Approximately(move.y, 0f)) { m_ConsecutiveMoveCount = 0; return false; }
			bool similarDir = Vector3.Dot(move, m_LastMoveVector) > 0;
			bool allow = !similarDir || m_ConsecutiveMoveCount == 0
				|| time > m_PrevActionTime + (m_ConsecutiveMoveCount == 1 ? m_RepeatDelay : 1f / m_InputActionsPerSecond);
			if (!allow) return false;
			var data = GetAxisEventData(move.x, move.y, 0.6f);
			if (data.moveDir != MoveDirection.None)
			{
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.moveHandler);
				if (!similarDir) m_ConsecutiveMoveCount = 0;
				m_ConsecutiveMoveCount++;
				m_PrevActionTime = time;
				m_LastMoveVector = move;
			}
			else m_ConsecutiveMoveCount = 0;
			return data.used;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	/// <summary>
	/// The Graphic subclasses here draw nothing and only keep the values set on them.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		[SerializeField] FontStyle m_FontStyle;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}

	/// <summary>Only the explicit links are followed (no spatial search without a layout).</summary>
	[Serializable]
	public struct Navigation
	{
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] Navigation m_Navigation;
		[SerializeField] bool m_Interactable = true;

		public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// <summary>False when this or a CanvasGroup above it is not interactable.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>()) if (!g.interactable) return false;
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable next = null;
			switch (eventData.moveDir)
			{
				case MoveDirection.Up: next = m_Navigation.selectOnUp; break;
				case MoveDirection.Down: next = m_Navigation.selectOnDown; break;
				case MoveDirection.Left: next = m_Navigation.selectOnLeft; break;
				case MoveDirection.Right: next = m_Navigation.selectOnRight; break;
			}
			if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
		}
	}

	/// <summary>
	/// Submit only invokes onClick, with no pressed colour or sprite transition, unlike the
	/// engine's Button. Clicks by mouse or touch never reach it here.
	/// </summary>
	public class Button : Selectable, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}
}
