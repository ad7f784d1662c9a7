// 替身：SQLite4Unity3d 的 SQLite.cs 不在仓库中，包源也没有。这里只有 SystemWindowsFontDetails 用到的三个标记特性。
using System;

namespace SQLite4Unity3d
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    /// <summary>
    /// Unlike sqlite-net's, this derives from Attribute, not IndexedAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UniqueAttribute : Attribute
    {
    }
}
