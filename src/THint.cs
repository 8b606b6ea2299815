/*
 * Value type pairing a hint's text with its display color, compared by its text.
 */
using UnityEngine;
using System;

public struct THint : IEquatable<THint>
{
    public string Text;
    public Color TextColor;

    public THint(string text, Color color)
    {
        Text = text;
        TextColor = color;
    }

    /// <summary>
    /// Color is ignored here, so two hints with equal Text are equal; this matches GetHashCode,
    /// which hashes only Text and maps null to 0.
    /// </summary>
    public bool Equals(THint other)
    {
        return other.Text == Text;
    }

    public override bool Equals(object obj)
    {
        if (obj is THint)
            return Equals((THint)obj);

        return false;
    }

    public override int GetHashCode()
    {
        return Text == null ? 0 : Text.GetHashCode();
    }
}
