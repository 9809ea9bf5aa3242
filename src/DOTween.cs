/// <summary>
/// Declares ease directions and a no-argument delegate used as an end callback.
/// </summary>
public enum EaseType
{
    None,
    In,
    Out,
    InOut
}

public delegate void OnEndCallback();
