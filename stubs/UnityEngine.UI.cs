// Stands in for Unity's uGUI (UnityEngine.UI), RectTransform, EventSystems, UnityEvent, and the empty UnityEngine.SceneManagement namespace. Values are kept; the host and tests call the event handlers as Unity's EventSystem would.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		/// <summary>
		/// Treats the pivot as centred and the anchors as together, so the rect is just sizeDelta
		/// centred on the origin; Unity's rect also depends on pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}

// The game only names this namespace in a using; a type must exist for it to be seen.
namespace UnityEngine.SceneManagement
{
	internal static class Empty { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public InputButton button;
		public Vector2 position;
		public Vector2 delta;
		public GameObject pointerPress;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Sets the colour at once.
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			// Unity fades the canvas renderer's colour over the duration and leaves this field
			// alone; the stub writes the field itself and ignores duration and ignoreTimeScale.
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		}

		/// <summary>
		/// Image does not override this, so sizeDelta never changes here; Unity's Image resizes its
		/// RectTransform to the sprite's pixel size.
		/// </summary>
		public virtual void SetNativeSize() { }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		Sprite overrideSpriteValue;
		float fill = 1f;

		public Sprite overrideSprite
		{
			get { return overrideSpriteValue != null ? overrideSpriteValue : sprite; }
			set { overrideSpriteValue = value; }
		}

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;

		// Estimated: half the font size per character.
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock c = new ColorBlock();
				c.normalColor = new Color(1f, 1f, 1f, 1f);
				c.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
				c.pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
				c.disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
				c.colorMultiplier = 1f;
				c.fadeDuration = 0.1f;
				return c;
			}
		}
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
		public Sprite disabledSprite;
	}

	[Serializable]
	public class AnimationTriggers
	{
		public string normalTrigger = "Normal";
		public string highlightedTrigger = "Highlighted";
		public string pressedTrigger = "Pressed";
		public string disabledTrigger = "Disabled";
	}

	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public bool interactable = true;
		public Transition transition = Transition.ColorTint;
		public Graphic targetGraphic;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public SpriteState spriteState;
		public AnimationTriggers animationTriggers = new AnimationTriggers();

		public Image image
		{
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
