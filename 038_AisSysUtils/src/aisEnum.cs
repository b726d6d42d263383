using AisModuleCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace AisSysUtils
{
    /// <summary>
    /// Чтение атрибутов членов перечислений и списки значений перечисления для выбора пользователем
    /// </summary>
    public static class aisEnum
    {
        /// <summary>
        /// Текст атрибута Description члена перечисления, без атрибута - имя члена
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var attr = GetEnumAttibute<DescriptionAttribute>(value);
            return attr != null ? attr.Description : value.ToString();
        }

        /// <summary>
        /// Первый атрибут типа T члена перечисления или null
        /// </summary>
        public static T GetEnumAttibute<T>(Enum value) where T : Attribute
        {
            var fi = member(value, typeof(T));
            return fi == null ? null : (T)fi.GetCustomAttributes(typeof(T), false).FirstOrDefault();
        }

        /// <summary>
        /// Член перечисления со значением value: из равных ему (псевдонимов) - тот, у которого есть атрибут attrType
        /// </summary>
        static FieldInfo member(Enum value, Type attrType) =>
            value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => Equals(f.GetValue(null), value))
                .OrderBy(f => f.IsDefined(attrType, false) ? 0 : 1).FirstOrDefault();

        /// <summary>
        /// Значение свойства propertyName атрибута attrType члена перечисления или null
        /// </summary>
        public static object GetEnumAttibute(Enum value, Type attrType, string propertyName)
        {
            var fi = member(value, attrType);
            var attr = fi?.GetCustomAttributes(attrType, false).FirstOrDefault();
            return attr?.GetType().GetProperty(propertyName).GetValue(attr, null);
        }

        public static List<aisListItem<T>> GetList<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct().Select(i => new aisListItem<T>(i)).ToList();
        }

        public static aisListItem<T> NewItem<T>(T value)
        {
            return new aisListItem<T>(value);
        }

        /// <summary>
        /// Тип перечисления по полному имени (сборка ищется по первой части имени)
        /// </summary>
        public static Type GetEnumType(string typeName)
        {
            return aisAppCoordinator.GetType(typeName);
        }
    }
}
