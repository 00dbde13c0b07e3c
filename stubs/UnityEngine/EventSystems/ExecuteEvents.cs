// Stand-in of Unity's ExecuteEvents: sends events to an object's or its nearest parent's handlers, and Tap, the host's touch on an object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static readonly EventFunction<IInitializePotentialDragHandler> initializePotentialDrag = (h, e) => h.OnInitializePotentialDrag((PointerEventData)e);
		public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
		public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
		public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);
		public static readonly EventFunction<IScrollHandler> scrollHandler = (h, e) => h.OnScroll((PointerEventData)e);

		/// <summary>A component takes events while it is active and enabled.</summary>
		static bool Receives(Component c)
		{
			if (c == null || c.gameObject == null || !c.gameObject.activeInHierarchy)
				return false;
			Behaviour b = c as Behaviour;
			return b == null || b.isActiveAndEnabled;
		}

		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> found = new List<T>();
			if (go == null || !go.activeInHierarchy)
				return found;
			foreach (Component c in go.GetComponents<Component>())
				if (c is T handler && Receives(c))
					found.Add(handler);
			return found;
		}

		/// <summary>Calls the function on every handler of type T on the object; true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the object or its nearest parent that handles it; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(root);
			if (handler != null)
				Execute(handler, eventData, callbackFunction);
			return handler;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return Handlers<T>(go).Count > 0;
		}

		/// <summary>The object or nearest parent that has a handler of type T.</summary>
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject))
					return t.gameObject;
			return null;
		}

		/// <summary>Touches the object at its place on the screen (through Camera.main when there is one).</summary>
		public static bool Tap(GameObject target)
		{
			if (target == null)
				return false;
			Vector3 world = target.transform.position;
			Camera camera = Camera.main;
			Vector3 screen = camera != null ? camera.WorldToScreenPoint(world) : world;
			return Tap(target, new Vector2(screen.x, screen.y));
		}

		/// <summary>
		/// Touches the object, pressing and releasing at the given screen position: pointer down goes to the object
		/// or its nearest handling parent, pointer up to the object that took the press, and click to that object
		/// when it is also the one that handles clicks for the touched object. False when the object is inactive or
		/// a CanvasGroup above it lets touches through.
		/// </summary>
		public static bool Tap(GameObject target, Vector2 position)
		{
			if (target == null || !target.activeInHierarchy || !CanvasGroup.Allows(target, false))
				return false;
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.pointerId = -1;
			data.position = position;
			data.pressPosition = position;
			data.delta = Vector2.zero;
			data.pointerEnter = target;
			data.eligibleForClick = true;
			data.clickCount = 1;
			data.clickTime = Time.time;

			GameObject pressed = ExecuteHierarchy(target, data, pointerDownHandler);
			if (pressed == null)
				pressed = GetEventHandler<IPointerClickHandler>(target);
			data.pointerPress = pressed;
			data.rawPointerPress = target;
			data.pointerDrag = GetEventHandler<IDragHandler>(target);
			if (data.pointerDrag != null)
				Execute(data.pointerDrag, data, initializePotentialDrag);

			if (pressed != null)
				Execute(pressed, data, pointerUpHandler);
			GameObject clickHandler = target.activeInHierarchy ? GetEventHandler<IPointerClickHandler>(target) : null;
			bool clicked = false;
			if (pressed != null && pressed == clickHandler && data.eligibleForClick)
				clicked = Execute(pressed, data, pointerClickHandler);
			data.pointerPress = null;
			data.rawPointerPress = null;
			data.pointerDrag = null;
			return pressed != null || clicked;
		}
	}
}
