/*
 * Shakes the camera using the trauma value stored in the shared PlayerProfile. Each frame, trauma
 * is capped at 1 and decays by one per second. While it stays positive, the camera takes this
 * object's rotation plus Perlin-noise offsets, so offsets never build up across frames. When
 * trauma runs out, the camera snaps back to this object's position and rotation.
 */
using UnityEngine;

public class CamShakeManager : MonoBehaviour
{
    [Header("References")]
    public PlayerProfile playerProfile;
    public Transform cam;

    [Header("Cam Shake Params")]
    [Range(0, 10)]
    public float camShakeIntensity = 10;

    [Range(0, 100)]
    public float camShakeFrequency = 10;

    // Start is called before the first frame update
    void Start()
    {
        playerProfile.camShakeTrauma = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerProfile.camShakeTrauma > 0)
        {
            if (playerProfile.camShakeTrauma > 1)
            {
                playerProfile.camShakeTrauma = 1;
            }

            playerProfile.camShakeTrauma -= Time.deltaTime;

            if (playerProfile.camShakeTrauma > 0)
            {
                float time = Time.time;
                // The square root makes the shake fade slowly at first. Trauma of 0.25 still gives
                // half the intensity, which is at most 5 degrees per axis at the default intensity
                // of 10.
                float val = Mathf.Sqrt(playerProfile.camShakeTrauma) * camShakeIntensity;

                Vector3 euler = transform.eulerAngles;
                euler.x += (Mathf.PerlinNoise(time * camShakeFrequency, 0)) * val;
                euler.y += (Mathf.PerlinNoise(time * camShakeFrequency, 100)) * val;
                euler.z += (Mathf.PerlinNoise(time * camShakeFrequency, 200)) * val;

                cam.transform.eulerAngles = euler;
            }
            else
            {
                cam.transform.position = transform.position;
                cam.transform.rotation = transform.rotation;
            }
        }
    }
}
