/*
 * Each frame, Update reads either all touches or, when there are none, mouse button 0, and maps
 * them to Down, Drag or Up. Send flips y and calls the matching method on every listener. Touches
 * use their fingerId and the mouse uses id 0, so the id alone does not tell the mouse from a
 * finger. The last mouse position is kept so that a held button reports drags only when the
 * pointer moves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Turns touches (or, without touches, mouse button 0) into pointer events for its listeners,
    // with positions measured from the top of the screen.
    public class PointerInputController : Singleton<PointerInputController>
    {
        public interface Listener
        {
            void onPointerDown(int _id, Vector2 p_vPosition);
            void onPointerDrag(int _id, Vector2 p_vPosition);
            void onPointerUp(int _id, Vector2 p_vPosition);
        }

        private enum PointerEvent
        {
            Down,
            Drag,
            Up
        }

        private const int c_mouseId = 0;

        private List<Listener> _Listeners = new List<Listener>();
        private Vector2 _LastMousePosition;

        public void registerListener(Listener p_listener)
        {
            if (!_Listeners.Contains(p_listener))
            {
                _Listeners.Add(p_listener);
            }
        }

        private void Update()
        {
            if (Input.touchCount > 0)
            {
                // Stationary touches send nothing.
                for (int i = 0; i < Input.touchCount; ++i)
                {
                    Touch touch = Input.GetTouch(i);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            Send(PointerEvent.Down, touch.fingerId, touch.position);
                            break;
                        case TouchPhase.Moved:
                            Send(PointerEvent.Drag, touch.fingerId, touch.position);
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            Send(PointerEvent.Up, touch.fingerId, touch.position);
                            break;
                    }
                }
                // In any frame that has touches, the mouse is ignored.
                return;
            }

            Vector2 mouse = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                Send(PointerEvent.Down, c_mouseId, mouse);
            }
            else if (Input.GetMouseButton(0) && mouse != _LastMousePosition)
            {
                Send(PointerEvent.Drag, c_mouseId, mouse);
            }
            // This is not an else branch: a press and release in the same frame sends Down, then
            // Up.
            if (Input.GetMouseButtonUp(0))
            {
                Send(PointerEvent.Up, c_mouseId, mouse);
            }
            // Stored every frame, so the first drag after a press is measured against the press
            // position.
            _LastMousePosition = mouse;
        }

        private void Send(PointerEvent p_event, int p_id, Vector2 p_position)
        {
            // Unity's screen y grows upward. On a 768-pixel-high screen, y 700 becomes 68. Only
            // the local copy of the struct changes.
            p_position.y = Screen.height - p_position.y;
            // Listeners are called on a snapshot of the list.
            foreach (Listener listener in _Listeners.ToArray())
            {
                if (p_event == PointerEvent.Down)
                {
                    listener.onPointerDown(p_id, p_position);
                }
                else if (p_event == PointerEvent.Drag)
                {
                    listener.onPointerDrag(p_id, p_position);
                }
                else
                {
                    listener.onPointerUp(p_id, p_position);
                }
            }
        }
    }
}
