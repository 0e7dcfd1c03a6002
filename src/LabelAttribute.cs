/*
 * A PropertyAttribute that stores whatever values are passed to it in Label.
 */
using UnityEngine;

public class LabelAttribute : PropertyAttribute
{
    public readonly object[] Label;

    public LabelAttribute(params object[] Label)
    {
        this.Label = Label;
    }
}
