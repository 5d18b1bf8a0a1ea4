// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Text, Selectable, Button, Slider,
// ColorBlock; UnityEngine.CanvasGroup) and its events (UnityEngine.Events): the members the game's scripts and
// the host call. A graphic's shown alpha moves to its target over a cross-fade's duration; nothing
// is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        float fromAlpha = 1f, toAlpha = 1f, fadeStart, fadeDuration;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The alpha shown now, part way through a cross-fade.</summary>
        public float alpha
        {
            get
            {
                if (fadeDuration <= 0 || Time.time >= fadeStart + fadeDuration) return toAlpha;
                return fromAlpha + (toAlpha - fromAlpha) * (Time.time - fadeStart) / fadeDuration;
            }
        }

        /// <summary>On an inactive object the fade ends at once, as in the engine.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = this.alpha;
            toAlpha = alpha;
            fadeStart = Time.time;
            fadeDuration = gameObject.activeInHierarchy ? duration : 0;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        public float fillAmount = 1f;

        /// <summary>The placeholder sprites have no pixels, so the native size is none.</summary>
        public void SetNativeSize() { rectTransform.sizeDelta = Vector2.zero; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct ColorBlock
    {
        public Color disabledColor;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint }

        public Transition transition = Transition.ColorTint;
        public ColorBlock colors;
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue = 0f;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Kept between min and max; a change is sent to onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
