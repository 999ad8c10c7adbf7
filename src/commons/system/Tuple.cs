/*
 * Immutable value types that group two, three or four values of independent types as readonly
 * fields. Assigning a tuple copies its fields, but reference-type items still point to the same
 * objects.
 */
namespace commons.system
{
    // struct are immutable so threadsafe
    public struct Tuple<T1, T2>
    {
        public readonly T1 Item1;
        public readonly T2 Item2;
        public Tuple(T1 o1, T2 o2)
        {
            Item1 = o1;
            Item2 = o2;
        }
    }
    public struct Tuple<T1, T2, T3>
    {
        public readonly T1 Item1;
        public readonly T2 Item2;
        public readonly T3 Item3;

        public Tuple(T1 o1, T2 o2, T3 o3)
        {
            Item1 = o1;
            Item2 = o2;
            Item3 = o3;
        }
    }
    public struct Tuple<T1, T2, T3, T4>
    {
        public readonly T1 Item1;
        public readonly T2 Item2;
        public readonly T3 Item3;
        public readonly T4 Item4;

        public Tuple(T1 o1, T2 o2, T3 o3, T4 o4)
        {
            Item1 = o1;
            Item2 = o2;
            Item3 = o3;
            Item4 = o4;
        }
    }
}
