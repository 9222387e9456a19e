/*
 * Builds a delimited key-value string, by default a query string, from an object's public instance
 * properties that carry a Description attribute. The attribute's Name is the key, and its
 * IsRequired flag decides whether a null value is still written.
 */
using System.Collections.Generic;
using System.Reflection;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Common;
using CydaLin.Cherry.Framework.Reflection;

namespace CydaLin.Cherry.Service
{
    public static class BundleUtils
    {
        public static string Concat<T>(T param, string concat = "=", string join = "&")
        {
            string ret = string.Empty;
            if (param == null)
                return ret;

            var props = param.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            if (props.Length == 0)
                return ret;
            foreach (var prop in props)
            {
                var attribute = prop.GetDescriptionData();
                if (attribute == null) continue;

                // Only value-type and string properties are written; other attributed properties
                // are skipped.
                if (prop.PropertyType.IsValueType || prop.PropertyType == typeof(string))
                {
                    var val = prop.FastGetValue(param);
                    // A required null still produces its key, because string.Format renders null
                    // as empty, giving e.g. "sectionid="; optional nulls are dropped.
                    if (attribute.IsRequired)
                    {
                        var partMsg = string.Format("{0}" + concat + "{1}", attribute.Name, val) + join;
                        ret += partMsg;
                    }
                    else if (val != null)
                    {
                        var partMsg = string.Format("{0}" + concat + "{1}", attribute.Name, val) + join;
                        ret += partMsg;
                    }
                }
            }
            // Removes the trailing join, and an empty result is returned as is;
            // "sectionid=42&count=20&" becomes "sectionid=42&count=20".
            if (ret.Length < join.Length)
                return ret;
            return ret.Remove(ret.Length - join.Length);
        }
    }
}
