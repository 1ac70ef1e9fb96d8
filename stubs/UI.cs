// Stand-in for Unity's UI and event-system packages (UnityEngine.UI, UnityEngine.EventSystems):
// Text, Image, Button and the pointer-hover interfaces, with their state only.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			// Sets alpha at once and ignores the duration; Unity fades the rendered alpha over
			// time and leaves color unchanged.
			color.a = alpha;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			private Action listeners;

			public void AddListener(Action call)
			{
				listeners += call;
			}

			public void RemoveAllListeners()
			{
				listeners = null;
			}

			public void Invoke()
			{
				if (listeners != null)
					listeners();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
