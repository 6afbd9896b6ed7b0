using System;

namespace RenveBex.Torque.Core
{
    /// <summary>
    /// Checks that the engine and its tests rely on.
    /// </summary>
    public static class Assert
    {
        /// <summary>
        /// Throws an InvalidOperationException carrying the message when the condition is false.
        /// </summary>
        public static void Fatal(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
