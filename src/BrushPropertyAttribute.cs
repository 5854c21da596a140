/*
 * A Unity property attribute carrying two drawer flags, hideAlias off and showMaster on by
 * default.
 */
using UnityEngine;

public sealed class BrushPropertyAttribute : PropertyAttribute
{
    public bool hideAlias = false;

    public bool showMaster = true;

    public BrushPropertyAttribute(bool hideAlias = false, bool showMaster = true)
    {
        this.hideAlias = hideAlias;
        this.showMaster = showMaster;
    }
}
