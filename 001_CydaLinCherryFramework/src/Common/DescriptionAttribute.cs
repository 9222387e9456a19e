/*
 * Marks a property with a name and a required flag, and reads that mark back from a reflection
 * member as a DescriptionData copy. GetDescriptionData asks for non-inherited DescriptionAttribute
 * instances and returns null when the member has none.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CydaLin.Cherry.Framework.Common
{
    /// <summary>
    /// AllowMultiple is false, so a property carries at most one, which First then takes.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property,
        AllowMultiple = false)]
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool IsRequired { get; set; }
    }

    public class DescriptionData
    {
        public string Name { get; set; }

        public bool IsRequired { get; set; }
    }

    public static class DescriptionExtensions
    {
        public static DescriptionData GetDescriptionData(
            this ICustomAttributeProvider provider)
        {
            DescriptionAttribute[] attrs = 
                (DescriptionAttribute[])provider.GetCustomAttributes(
                    typeof(DescriptionAttribute),
                    false);

            // An unmarked member yields null rather than an empty DescriptionData, so callers must
            // check for null.
            if (attrs.Length == 0)
            {
                return null;
            }

            DescriptionAttribute attr = attrs.First();

            if (attr == null)
            {
                return null;
            }

            // The values are copied into DescriptionData, so callers hold the name and flag
            // without a reference to the attribute.
            return new DescriptionData()
            {
                Name = attr.Name,
                IsRequired = attr.IsRequired
            };
        }
    }
}
