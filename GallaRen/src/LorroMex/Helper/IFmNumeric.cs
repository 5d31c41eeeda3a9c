/*
 * Generic arithmetic over value type T: the constants _0 and _1, plus add, subtract, multiply and
 * divide.
 */
using System;
namespace LorroMex.Helper
{
    public interface IFmNumeric<T> where T : struct, IComparable<T>
    {
        T _0 { get; }
        T _1 { get; }
        T Add(T a, T b);
        T Substract(T a, T b);
        T Multiply(T a, T b);
        T Divide(T a, T b);
    }
}
