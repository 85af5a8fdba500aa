using UnityEngine;

/// <summary>
/// TestTouch's drag state: the press point on screen, the grab offset and the current cursor point.
/// </summary>
public partial class TestTouch
{
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 curScreenPoint;
	private Vector3 curPosition;
}
