/*
 * Polls a getter and reports whether its value differs from the value seen on the previous poll;
 * the first value is taken in the constructor.
 */
#region

using System;

#endregion

namespace Assets.game.scenes.helpers
{
    #region

    #endregion

    internal class PropertyTracker<T>
    {
        private readonly Func<T> m_func;
        private T m_value;

        public PropertyTracker(Func<T> func)
        {
            m_func = func;
            m_value = m_func.Invoke();
        }

        public bool Changed()
        {
            var value = m_func.Invoke();
            var changed = !AreEquals( ref value, ref m_value );
            m_value = value;
            return changed;
        }

        private static bool AreEquals(ref T a, ref T b)
        {
            // Two nulls are equal and a null against a value is not; otherwise a.Equals(b)
            // decides.
            return (object) a == null ? (object) b == null : a.Equals( b );
        }
    }
}
