/*
 * Turns a left click, or the start of a single touch, into a selection. Input over a UI element is
 * ignored. Otherwise SelectRay casts a ray from the camera through the screen point and calls
 * Select on any Selectable component of the first collider hit within 200 units.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CamSelector : MonoBehaviour
{
    [Header("References")]
    public Camera cam;

    // Update is called once per frame
    void Update()
    {
        if (Input.mousePresent)
        {// If we're using the mouse
            if (Input.GetButtonDown("Left Click"))
            {
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    return;
                }

                SelectRay(Input.mousePosition);
                return;
            }
        }
        else
        {// Using touches
            if (Input.touches.Length == 1)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }

                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    SelectRay(Input.touches[0].position);
                    return;
                }
            }
        }
    }

    public void SelectRay(Vector3 screenPos)
    {
        RaycastHit hit;

        if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, 200.0f))
        {
            Selectable selectable = hit.collider.gameObject.GetComponent<Selectable>();

            // Hits on colliders that carry no Selectable component are ignored.
            if (selectable)
            {
                selectable.Select();
            }
        }
    }
}
