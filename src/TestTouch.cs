using UnityEngine;

[global::System.Serializable]
public partial class TestTouch : global::UnityEngine.MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Unity calls this only when the object has a collider under the cursor.
    /// </summary>
    public virtual void OnMouseDown()
    {
        screenPoint = global::UnityEngine.Camera.main.WorldToScreenPoint(this.gameObject.transform.position);
        // Offset keeps the grab point under the cursor, so the object does not jump to centre on
        // the mouse; the cursor is unprojected at the object's own depth.
        offset = this.gameObject.transform.position - UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, screenPoint.z));
        UnityEngine.Screen.showCursor = false;
        return;
    }

    public virtual void OnMouseDrag()
    {
        // Reusing the depth captured on press keeps the object at its original distance from the
        // camera while dragging.
        curScreenPoint = new UnityEngine.Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, screenPoint.z);
        curPosition = UnityEngine.Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        ((UnityEngine.Component)this).transform.position = curPosition;
        return;
    }

    public virtual void OnMouseUp()
    {
        UnityEngine.Screen.showCursor = true;
        return;
    }

}
