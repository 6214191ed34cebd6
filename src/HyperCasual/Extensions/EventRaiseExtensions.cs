/*
 * Raises an event on behalf of its sender; an event with no subscribers is skipped.
 */
using System;

namespace HyperCasual.Extensions
{
    public static class EventRaiseExtensions
    {
        public static void Raise(this object sender, EventHandler handler)
        {
            sender.Raise(handler, EventArgs.Empty);
        }

        public static void Raise(this object sender, EventHandler handler, EventArgs args)
        {
            if (handler != null)
                handler(sender, args);
        }

        public static void Raise<T>(this object sender, EventHandler<T> handler, T args)
        {
            if (handler != null)
                handler(sender, args);
        }
    }
}
