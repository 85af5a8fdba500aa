/*
 * Drags this object with the mouse at a fixed camera depth, hiding the cursor while the button is
 * held.
 */
using UnityEngine;

[System.Serializable]
public partial class TestTouch : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // Keeping the click-to-object offset stops the object from jumping so that its pivot sits
        // under the cursor.
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Screen.showCursor = false;
    }

    public virtual void OnMouseDrag()
    {
        // Reusing the depth from the press holds the object's distance from the camera.
        curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        transform.position = curPosition;
    }

    public virtual void OnMouseUp()
    {
        Screen.showCursor = true;
    }

}
