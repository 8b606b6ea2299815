/*
 * An immutable subtitle cue: an index, a start and end time, its span and its text. Index 0 marks
 * a blank cue, which always has empty text.
 */
using UnityEngine;
using System;

public class SubtitleBlock
{
    public SubtitleBlock(int index, double from, double to, string text)
    {
        Index = index;
        From = from;
        To = to;
        // Length is the span: a cue from 1.5 to 4.0 has Length 2.5.
        Length = to - from;
        Text = (index == 0) ? string.Empty : text;
    }
	
	private static SubtitleBlock _blank;
	public static SubtitleBlock Blank
	{
        // Created on first use and then reused, so every caller gets the same blank instance.
        get { return _blank ?? (_blank = new SubtitleBlock(0, 0, 0, string.Empty)); }
	}
	
	public int Index { get; private set; }
	public double Length { get; private set; }
	public double From { get; private set; }
	public double To { get; private set; }
    public string Text { get; private set; }
}
