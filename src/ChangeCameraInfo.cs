/*
 * Describes a camera switch request: each instance carries the target camera and a flag, while the
 * static CurrentCamera, changed only through SetCurrentCamera, starts as FirstPerson, the enum's
 * zero value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeCameraInfo
{
    public enum CameraType
    {
        FirstPerson,
        ThirdPerson,
        Finish
    }

    public ChangeCameraInfo(CameraType camera, bool setOnIfAnotherCameraIsOn = false)
    {
        Camera = camera;
        SetOnIfAnotherCameraIsOn = setOnIfAnotherCameraIsOn;
    }

    public CameraType Camera { get; }
    public static CameraType CurrentCamera { get; private set; }
    public bool SetOnIfAnotherCameraIsOn { get; }

    public static void SetCurrentCamera(CameraType camera)
    {
        CurrentCamera = camera;
    }
}
