/*
 * Turns an enum value into display text: the text of its DescriptionAttribute when the matching
 * field has one, otherwise the value's own name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Braletor.XadUtility
{
    /// <summary>
    /// 枚举工具
    /// </summary>
    public static class EnumUtility
    {
        /// <summary>
        /// 获取枚举值的描述（Description特性），没有描述时返回枚举名称
        /// </summary>
        /// <param name="value">枚举值</param>
        /// <returns></returns>
        public static string GetEnumDesc(Enum value)
        {
            // GetField gets null when ToString does not give a single member name, as with a
            // combined flags value "A, B" or an undefined number such as "5"; the null check below
            // then returns that text.
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
