using System;

namespace HyperCasual.Data
{
    /// <summary>
    /// EventArgs that carries one value of type T in the read-only Target field.
    /// </summary>
    public class ValueArgs<T> : EventArgs
    {
        public readonly T Target;

        public ValueArgs(T target)
        {
            Target = target;
        }
    }
}
