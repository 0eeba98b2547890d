// A plain stand-in for the Unity engine: the cameras, renderers and UI components that the
// scripts use, holding their values; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// A new renderer's colour here is all zero, not white as in Unity.
        /// </summary>
        public Color color;
    }

    public class Texture : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private System.Action calls;

            public void AddListener(System.Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
