/// <summary>
/// How CStatReference rounds a REAL_NUMBER stat before showing it.
/// </summary>
public enum eRounding
{
	NONE,
	UP,
	DOWN,
	NEAREST,
}
