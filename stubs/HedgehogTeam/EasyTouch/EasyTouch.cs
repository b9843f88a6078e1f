// Replacement for the EasyTouch gesture plug-in (own code, not the plug-in's): the device hands it
// raw touches and it raises the drag gestures, picking the object under the touch where it began.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public delegate void DragHandler(Gesture gesture);

        public static event DragHandler On_DragStart, On_Drag, On_DragEnd;

        /// <summary>The gesture of the touch in progress, null when there is none.</summary>
        public static Gesture current { get; private set; }
        static bool dragging;

        public static void Press(Vector2 screenPoint)
        {
            Collider2D picked = Camera.main == null ? null : Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(screenPoint));
            current = new Gesture { position = screenPoint, pickedObject = picked?.gameObject };
            dragging = false;
        }

        public static void Move(Vector2 screenPoint)
        {
            if (current == null)
                return;
            current.position = screenPoint;
            if (dragging)
                On_Drag?.Invoke(current);
            else
            {
                dragging = true;
                On_DragStart?.Invoke(current);
            }
        }

        /// <summary>A touch that never moved was no drag, so it ends none.</summary>
        public static void Release()
        {
            if (current != null && dragging)
                On_DragEnd?.Invoke(current);
            current = null;
        }
    }
}
