/// <summary>
/// Callback type that reports a success flag together with a text result.
/// </summary>
public delegate void BoolWebCallback(bool ok, string text);
