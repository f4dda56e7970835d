using System;

namespace JaldeMex.Omega.UI.Design.Operators
{
    /// <summary>
    /// Operators on any object
    /// </summary>
    public static class ObjectOperators
    {
        /// <summary>
        /// Runs the action on the object
        /// </summary>
        public static void With<T>(this T value, Action<T> action)
        {
            action(value);
        }
    }
}
