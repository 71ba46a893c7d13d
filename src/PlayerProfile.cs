/*
 * An asset shared by the managers, holding health, bolts, batteries and camera-shake trauma.
 * AddCamShakeTrauma accumulates trauma with no cap, and SetCamShakeTrauma overwrites it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player Profile", menuName = "GGJ/Player/Player Profile")]
public class PlayerProfile : ScriptableObject
{
    [Header("Health")]
    public int currentHealth;

    [Header("Resources")]
    public int bolts;
    public int batteries;
    
    [Header("Cam Shake")]
    public float camShakeTrauma;

    public void AddCamShakeTrauma(float val)
    {
        camShakeTrauma += val;
    }

    public void SetCamShakeTrauma(float val)
    {
        camShakeTrauma = val;
    }
}
