/*
 * Turns the object toward the camera in LateUpdate, after other movement. Perspective mode faces
 * the camera's position, while orthographic mode matches the camera's view direction. The mode's
 * method is chosen once in Start.
 */
using System;
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public enum Types { Perspective, Orthographic };
    public Types type;
    private Camera _camera;
    private Action billboardRotation;

    void Start()
    {
        _camera = Camera.main;

        switch (type)
        {
            case Types.Perspective:
                billboardRotation = PerspectiveRotation;
                break;
            case Types.Orthographic:
                billboardRotation = OrthographicRotation;
                break;
        }
    }

    void LateUpdate()
    {
        billboardRotation();
    }
    void PerspectiveRotation()
    {
        transform.LookAt(_camera.transform);
        // LookAt points local forward at the camera. The 180° turn then makes local -Z, the
        // visible side of a Unity quad, face the camera.
        transform.Rotate(0, 180, 0);
    }
    void OrthographicRotation()
    {
        // Aiming along the camera's forward axis gives every billboard the same rotation, wherever
        // it is on screen.
        transform.LookAt(transform.position - _camera.transform.forward);
        transform.Rotate(0, 180, 0);
    }
}
