/*
 * Contract for a component that exposes a single read-write TimeSpan named time.
 */
using System;

public interface ITimePicker
{
	TimeSpan time { get; set; }
}
