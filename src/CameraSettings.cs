/*
 * Holds each animal's camera angle, distance and height as inspector values, which plain getters
 * read back.
 */
using UnityEngine;

// 동물마다 카메라 설정 (prefab 에서 지정)
public class CameraSettings : MonoBehaviour
{
    public float cameraAngle;
    public float cameraDistance;
    public float cameraHeight;

    public float getCameraAngle()
    {
        return cameraAngle;
    }

    public float getCameraDistance()
    {
        return cameraDistance;
    }

    public float getCameraHeight()
    {
        return cameraHeight;
    }
}
