/*
 * An inclusive integer interval whose empty value is the sentinel pair min = int.MaxValue, max =
 * int.MinValue. Size counts its members without overflowing, and Intersect clips one interval to
 * another.
 */
using System.Runtime.InteropServices;

internal partial struct VxrIntRange
{
    private int min;
    private int max;

    internal VxrIntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    internal VxrIntRange(VxrIntRange other)
        : this(other.Min, other.Max)
    {
    }

    internal static VxrIntRange Empty()
    {
        return new VxrIntRange(int.MaxValue, int.MinValue);
    }

    internal int Min
    {
        get { return min; }
    }

    internal int Max
    {
        get { return max; }
    }

    /// <summary>
    /// Only the exact sentinel pair counts as empty here.
    /// </summary>
    internal bool IsEmpty
    {
        get { return min == int.MaxValue && max == int.MinValue; }
    }

    internal bool IsUnboundedAbove
    {
        get { return max == int.MaxValue; }
    }

    internal bool IsUnboundedBelow
    {
        get { return min == int.MinValue; }
    }

    internal bool IsInfinite
    {
        get { return IsUnboundedBelow || IsUnboundedAbove; }
    }

    internal int Size
    {
        get
        {
            if (IsEmpty)
            {
                return 0;
            }
            // A bound at int.MinValue or int.MaxValue is treated as open, so the size saturates to
            // int.MaxValue.
            if (IsInfinite)
            {
                return int.MaxValue;
            }
            if (min >= 0)
            {
                return max - min + 1;
            }
            if (max < 0)
            {
                return -min - -max + 1;
            }
            // Mixed-sign bounds, for example -3..4, give 4 + 3 + 1 = 8. A negative result means
            // the sum wrapped, so it saturates to int.MaxValue.
            int size = max + -min + 1;
            return size < 0 ? int.MaxValue : size;
        }
    }

    internal bool IsEqualTo(VxrIntRange other)
    {
        return min == other.min && max == other.max;
    }

    internal VxrIntRange Intersect(VxrIntRange other)
    {
        if (IsEmpty || other.IsEmpty)
        {
            return Empty();
        }
        // Keeps the larger minimum and the smaller maximum, so [0,10] and [5,20] give [5,10].
        // Disjoint inputs fall through to Empty.
        int low = min;
        if (other.min > low)
        {
            low = other.min;
        }
        int high = max;
        if (other.max < high)
        {
            high = other.max;
        }
        if (low > high)
        {
            return Empty();
        }
        return new VxrIntRange(low, high);
    }
}
