using DraneTro.Arch.View;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.game.views.game
{
    /// <summary>
    /// On-screen stick: the drag offset from its centre, clamped to the radius, is passed on as a
    /// position from -1 to 1 on each axis; releasing it passes zero.
    /// </summary>
    public class GameJoystickView : UIView<IGameJoystickViewModel>, IGameJoystickView, IDragHandler, IEndDragHandler
    {
        public RectTransform m_stick;
        public float m_radius = 100;

        public void SetVisible(bool visible) => gameObject.SetActive(visible);

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - (Vector2)rectTransform.position;
            Move(offset.magnitude > m_radius ? offset * (m_radius / offset.magnitude) : offset);
        }

        public void OnEndDrag(PointerEventData eventData) => Move(Vector2.zero);

        void Move(Vector2 offset)
        {
            m_stick.anchoredPosition = offset;
            model.onPosition(offset * (1 / m_radius));
        }
    }
}
