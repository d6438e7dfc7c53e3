using UnityEngine;

/// <summary>
/// The trail line from a breadcrumb note to the note it links to. CBreadcrumbMovement sets the
/// points, local to the line's start, then calls MarkAsChanged; drawing is the renderer's part.
/// </summary>
public class UICurvedFilledLine : UIWidget
{
	// Set for links between vertical lanes, which curve as an S.
	public bool		m_bVerticalLink;
	public Vector2	mControlPoint01;
	public Vector2	mControlPoint02;
	public Vector2	mEndPoint;
}
