// Stand-in of the Unity engine's UI, events and scene management, not the real ones.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Called by Application.LoadLevel once the old scene's objects are gone, so the host builds the named scene.</summary>
        public static System.Action<string> sceneLoaded;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : MonoBehaviour { public string text = ""; }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class ScrollRect : MonoBehaviour { public float verticalNormalizedPosition; }
    /// <summary>
    /// This Scrollbar has no members, unlike Unity's, which has value, size and an onValueChanged
    /// event.
    /// </summary>
    public class Scrollbar : MonoBehaviour { }
}
