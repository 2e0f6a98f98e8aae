using System;

/// <summary>
/// Small conversions the pages share, such as turning the values a grid returns into text.
/// </summary>
public class GeneralFunctions
{
    /// <summary>The value as text; null and DBNull become an empty string.</summary>
    public string ObjectToString(object value)
    {
        return Convert.ToString(value);
    }
}
