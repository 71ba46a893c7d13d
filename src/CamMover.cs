/*
 * Orbits the camera around the world origin from mouse drags, one-finger swipes and two-finger
 * pinches. Update turns each frame's input into a move vector that Move applies. The vector's x
 * turns the orbit, its y raises or lowers the camera and its z zooms, and each is scaled by screen
 * size. Move clamps the radius and height, then aims the camera back at the origin.
 */
using UnityEngine;

public class CamMover : MonoBehaviour
{
    private float radius = 50.0f;
    private float height = 30.0f;
    private float angle;
    private Vector3 origin;
    private Vector3 previousMousePos;
    private float screenWidth;
    private float screenHeight;

    // Start is called before the first frame update
    void Start()
    {
        radius = 50;
        angle = 0;

        origin = new Vector3(0.0f, 0.0f, 0.0f);

        previousMousePos = Input.mousePosition;
        screenWidth = Screen.width;
        screenHeight = Screen.height;

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 move = new Vector3(0.0f, 0.0f, 0.0f);

        if (Input.mousePresent)
        {// If we're using the mouse
            Vector3 mousePos = Input.mousePosition;

            if (Input.GetButton("Left Click"))
            {// Move with left mouse button
                move.x = (previousMousePos.x - mousePos.x);
                move.y = (previousMousePos.y - mousePos.y);

                // Dividing by screen size makes drags independent of resolution. Dragging half the
                // screen width to the left gives move.x = 0.5, which Move turns into 0.75 radians
                // of orbit.
                move.x /= screenWidth;
                move.y /= screenHeight;
            }

            // This is updated every frame, even with the button up, so a new press starts from a
            // zero delta instead of the distance the cursor moved since the last drag.
            previousMousePos = mousePos;
        }
        else
        {// Using Touches
         //Process all the touches:
            Touch[] touches = Input.touches;

            if (touches.Length == 1)
            {
                Vector3 move2 = touches[0].deltaPosition;
                move.x = move2.x / screenWidth;
                move.y = (move2.y * 2.0f) / screenHeight;
                move *= -1.5f;
            }
            else if (touches.Length == 2)
            {
                float curMag = (touches[0].position - touches[1].position).magnitude;
                float prevMag = ((touches[0].position - touches[0].deltaPosition) - (touches[1].position - touches[1].deltaPosition)).magnitude;

                // Fingers moving apart make prevMag smaller than curMag, so z goes negative and
                // the radius shrinks. Pinching the fingers together makes z positive and zooms
                // out.
                move.z = prevMag - curMag;
                move.z *= 5.0f / screenHeight;
            }
        }

        Move(move);
    }

    private void Move(Vector3 val)
    {
        Vector3 newPos = transform.position;

        radius += val.z * 7.0f;
        radius = Mathf.Clamp(radius, 20.0f, 70.0f);

        angle += val.x * 1.5f;

        newPos.x = Mathf.Cos(angle) * radius;
        newPos.z = Mathf.Sin(angle) * radius;

        newPos.y += val.y * 6.0f;

        newPos.y += val.z;
        newPos.y = Mathf.Clamp(newPos.y, 10.0f, 40.0f);

        transform.position = newPos;
        transform.LookAt(origin);
    }
}
