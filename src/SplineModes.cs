/// <summary>
/// Declares spline options: how end points are set, whether orientation follows nodes or tangents,
/// and whether travel runs once or loops.
/// </summary>
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}

public enum eOrientationMode
{
	NODE,
	TANGENT
}

public enum eWrapMode
{
	ONCE,
	LOOP
}
