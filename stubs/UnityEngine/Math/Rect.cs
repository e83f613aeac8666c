// Stand-in for UnityEngine: Rect, real maths.

namespace UnityEngine
{
    /// <summary>
    /// Read-only here; Unity's Rect lets position and size be set.
    /// </summary>
    public struct Rect
    {
        private float m_X;
        private float m_Y;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public float x
        {
            get { return m_X; }
        }

        public float y
        {
            get { return m_Y; }
        }

        public float width
        {
            get { return m_Width; }
        }

        public float height
        {
            get { return m_Height; }
        }
    }
}
