/*
 * Property attribute holding a separator title, left empty by the parameterless constructor.
 */
using UnityEngine;

public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute()
    {
        title = string.Empty;
    }

    public SeparatorAttribute(string _title)
    {
        title = _title;
    }
}
