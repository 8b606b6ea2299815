/*
 * The explicit values start at 1, so a zero tag matches no node kind.
 */
namespace SimpleJSON
{
    /// <summary>
    /// 二进制序列化时的节点类型标记
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    }
}
