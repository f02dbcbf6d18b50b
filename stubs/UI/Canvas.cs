// Stand-in for UnityEngine.Canvas (the UI module's canvas): camera, scale factor and root canvas, held values only.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        Camera m_Camera;
        float m_ScaleFactor = 1f;
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public float scaleFactor { get => m_ScaleFactor; set => m_ScaleFactor = value; }
        /// <summary>The canvas nearest the root among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Canvas>() is Canvas c) root = c;
                return root;
            }
        }
    }
}
