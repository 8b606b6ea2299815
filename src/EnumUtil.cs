/*
 * Extension helpers for enums: stepping to the next value with wrap-around, counting values, and
 * converting small integer types to an enum by matching a declared value, falling back to
 * default(T).
 */
using System;

public static class EnumUtil
{
    public static T Next<T>(this T src) where T : struct
    {
        // T is only constrained to struct, so the enum check happens at run time and throws for
        // any other value type.
        if (!typeof(T).IsEnum) throw new ArgumentException(String.Format("Argumnent {0} is not an Enum", typeof(T).FullName));
        T[] values = (T[])Enum.GetValues(src.GetType());
        // A value not declared in the enum gives IndexOf -1, so nextIndex is 0 and the first value
        // is returned; the last value wraps to the first too.
        int nextIndex = Array.IndexOf<T>(values, src) + 1;
        // The values come sorted by their numeric value, so "next" follows numeric order.
        return (values.Length == nextIndex) ? values[0] : values[nextIndex];
    }

    public static int Length<T>(this T src) where T : struct
    {
        if (!typeof(T).IsEnum) throw new ArgumentException(String.Format("Argumnent {0} is not an Enum", typeof(T).FullName));
        return Enum.GetValues(src.GetType()).Length;
    }

    public static T IntToEnum<T>(int i)
    {
        // Unlike Next and Length, a non-enum T returns default(T) rather than throwing.
        if (!typeof(T).IsEnum)
        {
            return default(T);
        }
        else
        {
            Array values = Enum.GetValues(typeof(T));
            foreach (int value in values)
            {
                if (value == i)
                {
                    return (T)(object)value;
                }
            }
            // Nothing matched, so the zero value comes back: for EFishColor, IntToEnum(5) gives
            // Purple but IntToEnum(9) gives LightBlue.
            return default(T);
        }
    }

    public static T ToEnum<T>(this int i)   //在原有类型基础上添加了ToEnum<T>方法
    {
        return IntToEnum<T>(i);
    }

    /// <summary>
    /// Each overload widens its argument to int and delegates to IntToEnum.
    /// </summary>
    public static T ToEnum<T>(this short i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this ushort i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this byte i)
    {
        return IntToEnum<T>(i);
    }

    public static T ToEnum<T>(this sbyte i)
    {
        return IntToEnum<T>(i);
    }
}
