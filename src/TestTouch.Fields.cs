/// <summary>
/// TestTouch's drag state: the press point on screen, the grab offset and the current cursor point.
/// </summary>
public partial class TestTouch
{
	private global::UnityEngine.Vector3 screenPoint;
	private global::UnityEngine.Vector3 offset;
	private global::UnityEngine.Vector3 curScreenPoint;
	private global::UnityEngine.Vector3 curPosition;
}
