// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): no renderer;
// the raycaster reports the object that the host says the pointer is on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 40;

        /// <summary>
        /// No font renderer here: a CJK character is fontSize wide, any other half that.
        /// </summary>
        public float preferredWidth => text.Sum(c => c >= 0x2E80 ? fontSize : fontSize / 2f);
    }

    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList)
        {
            if (Input.s_Over != null)
            {
                resultAppendList.Add(new EventSystems.RaycastResult { gameObject = Input.s_Over });
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }
        public EventSystem() => current = this;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
