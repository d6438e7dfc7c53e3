/// <summary>
/// How a stat widget (CStatReference, CStatAdjust, CStatSetValue) reads and writes its CStats key.
/// </summary>
public enum eSTAT_TYPES
{
	INTEGER,
	REAL_NUMBER,
	STRING,
	BOOL,
}
