/*
 * Compares objects by identity only, ignoring any Equals override; null hashes to 0, and two nulls
 * are equal.
 */
using System.Collections.Generic;
namespace rensatro.Services.Utils
{
    public sealed class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            return x == y;
        }
        public override int GetHashCode(object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // The runtime identity hash stays stable for an object even when its own GetHashCode
            // changes.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
