/*
 * Callback type that reports a success flag together with the Unity WWW request it concerns.
 */
using UnityEngine;

public delegate void BoolWWWCallback(bool ok, WWW www);
