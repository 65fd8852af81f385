/*
 * Packs one to nine separate arguments into a new object array in argument order. Each overload
 * sizes its array to its own argument count. For example, CreateObjectArray(a, b, c) returns {a,
 * b, c} with Length 3. Values are stored as given: nulls stay null, value types are boxed, and
 * reference types are placed by reference. Every call allocates a fresh array.
 */
namespace CustomBrushes
{
    public class ObjArray
    {
        /// <summary>
        /// Yields a one-element array.
        /// </summary>
        public static object[] CreateObjectArray(object o1)
        {
            object[] ar = new object[1];
            ar[0] = o1;
            return ar;
        }
        /// <summary>
        /// Yields a two-element array: o1 at index 0, o2 at index 1.
        /// </summary>
        public static object[] CreateObjectArray(object o1, object o2)
        {
            object[] ar = new object[2];
            ar[0] = o1;
            ar[1] = o2;
            return ar;

        }

        public static object[] CreateObjectArray(object o1, object o2, object o3)
        {
            object[] ar = new object[3];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            return ar;
        }
        /// <summary>
        /// The four-argument form fills indices 0 through 3.
        /// </summary>
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4)
        {
            object[] ar = new object[4];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            return ar;
        }
        /// <summary>
        /// The five-argument form fills indices 0 through 4.
        /// </summary>
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4, object o5)
        {
            object[] ar = new object[5];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            ar[4] = o5;
            return ar;
        }
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4, object o5, object o6)
        {
            object[] ar = new object[6];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            ar[4] = o5;
            ar[5] = o6;
            return ar;
        }
        /// <summary>
        /// The seven-argument form fills indices 0 through 6.
        /// </summary>
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4, object o5, object o6, object o7)
        {
            object[] ar = new object[7];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            ar[4] = o5;
            ar[5] = o6;
            ar[6] = o7;
            return ar;
        }
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4, object o5, object o6, object o7, object o8)
        {
            object[] ar = new object[8];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            ar[4] = o5;
            ar[5] = o6;
            ar[6] = o7;
            ar[7] = o8;
            return ar;
        }
        /// <summary>
        /// The largest overload takes nine arguments. Passing more objects needs a caller-built
        /// array.
        /// </summary>
        public static object[] CreateObjectArray(object o1, object o2, object o3, object o4, object o5, object o6, object o7, object o8, object o9)
        {
            object[] ar = new object[9];
            ar[0] = o1;
            ar[1] = o2;
            ar[2] = o3;
            ar[3] = o4;
            ar[4] = o5;
            ar[5] = o6;
            ar[6] = o7;
            ar[7] = o8;
            ar[8] = o9;
            return ar;
        }
    }
}
