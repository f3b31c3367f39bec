/*
 * Creates a T by reflection through its constructor that takes one P1.
 */
using System;

public static class Generic 
{
    public static T Construct<T, P1>(P1 p1)
    {
        return (T)typeof(T).GetConstructor(new Type[] { typeof(P1) }).Invoke(new object[] { p1 });
    }
}
