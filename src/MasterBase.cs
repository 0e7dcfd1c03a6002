/*
 * Base for CSV row records: Load writes each column value into the same-named property by
 * reflection, parsing it as int or double or keeping it as a string.
 */
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

public class MasterBase
{
    public void Load(Dictionary<string, string> param)
    {
        foreach (var key in param.Keys)
        {
            SetField(key, param[key]);
        }
    }

    private void SetField(string key, string value)
    {
        // Names must match a public or non-public instance property exactly; with no match
        // GetProperty returns null and the type check throws.
        var memberInfo = this.GetType().GetProperty(key, (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
        // Properties of any other type are left unchanged.
        if (memberInfo.PropertyType == typeof(int))
        {
            // Numbers are read in the invariant culture, as the CSV writes them, whatever the device
            // locale; bad text throws.
            memberInfo.SetValue(this, int.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (memberInfo.PropertyType == typeof(string))
        {
            memberInfo.SetValue(this, value, null);
        }
        else if (memberInfo.PropertyType == typeof(double))
        {
            memberInfo.SetValue(this, double.Parse(value, CultureInfo.InvariantCulture), null);
        }
    }
}
