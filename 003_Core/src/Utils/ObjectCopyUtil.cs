/*
 * Copies member values from one object onto another by reflection, either by matching public
 * property names or by reusing the source's own fields and settable properties on the target.
 */
using Core.Model;
using System;
using System.Reflection;

namespace Core.Utils
{
    /// <summary>
    /// 深拷贝
    /// </summary>
    public class ObjectCopyUtil
    {
        /// <summary>
        /// Returns public instance properties only, including inherited ones; static and non-public
        /// properties are left out.
        /// </summary>
        public static PropertyInfo[] GetPropertyInfos(Type type)
        {
            PropertyInfo[] plist = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            return plist;
        }

        /// <summary>
        /// Copies each public property of s's runtime type to a property of the same name on t.
        /// Null source values are skipped, so t keeps its own value there. A matching target
        /// property must be writable and accept the value's type, or SetValue throws.
        /// </summary>
        public static void CopyTo1<S, T>(S s, T t)
        {
            var sType = s.GetType();
            var plans = GetPropertyInfos(sType);
            var tType = t.GetType();
            foreach (var item in plans)
            {
                var trg = tType.GetProperty(item.Name);
                var val = item.GetValue(s, null);
                if (trg != null && val != null)
                {
                    trg.SetValue(t, val, null);
                }
            }
        }

        public static void CopyTo<S, T>(S obj, T targetDeepCopyObj)
        {
            // Uses obj's runtime members on targetDeepCopyObj, so the target must be that type or
            // a derived one. ICloneable values are cloned and all others are shared by reference.
            //得到类中的所有成员
            foreach (MemberInfo memberInfo in obj.GetType().GetMembers())
            {
                //如果 类的成员是字段 
                if (memberInfo.MemberType == MemberTypes.Field)
                {
                    FieldInfo field = (FieldInfo)memberInfo;
                    object fieldValue = field.GetValue(obj);

                    // Null is not ICloneable, so a null source value overwrites the target, unlike
                    // in CopyTo1. Strings clone to the same instance and arrays clone shallowly,
                    // so array elements stay shared.
                    if (fieldValue is ICloneable)
                    {
                        field.SetValue(targetDeepCopyObj, (fieldValue as ICloneable).Clone());
                    }
                    else
                    {
                        field.SetValue(targetDeepCopyObj, fieldValue);
                    }
                }//如果类的成员是 属性
                else if (memberInfo.MemberType == MemberTypes.Property)
                {
                    PropertyInfo property = (PropertyInfo)memberInfo;
                    // Properties without a public setter are skipped, and GetMembers returns only
                    // public members, so private fields are not copied.
                    MethodInfo method = property.GetSetMethod(false);
                    if (method != null)
                    {
                        object propertyValue = property.GetValue(obj, null);
                        if (propertyValue is ICloneable)
                        {
                            property.SetValue(targetDeepCopyObj, (propertyValue as ICloneable).Clone(), null);
                        }
                        else
                        {
                            property.SetValue(targetDeepCopyObj, propertyValue, null);
                        }
                    }
                }
            }
        }
    }
}
