/*
 * Contract for a component that exposes a single read-write DateTime named date.
 */
using System;

public interface IDatePicker
{
	DateTime date { get; set; }
}
