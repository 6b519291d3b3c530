/*
 * Inspector field attribute with an optional enum name, left null by the parameterless
 * constructor.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
    public string enumName;

    public EnumFlagsAttribute() { }

    public EnumFlagsAttribute(string name)
    {
        this.enumName = name;
    }
}
