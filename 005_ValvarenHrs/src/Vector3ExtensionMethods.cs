/*
 * Tests whether any element of a sequence equals a vector within a tolerance, returning at the
 * first match; an empty sequence yields false.
 */
using System;

namespace Valvaren.Hrs
{
    public static class Vector3ExtensionMethods
    {
        public static bool Contains(this System.Collections.Generic.IEnumerable<Vector3> collection, Vector3 vector, double tolerance)
        {
            foreach (var item in collection)
            {
                if (item.Equals(vector, tolerance))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
