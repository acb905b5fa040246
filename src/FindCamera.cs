using UnityEngine;

/// <summary>
/// On the background object: points its BackGround children at the current main camera.
/// </summary>
public class FindCamera : MonoBehaviour
{
    public void FindCameraInChil()
    {
        foreach (BackGround backGround in GetComponentsInChildren<BackGround>())
        {
            backGround.FindCamera();
        }
    }
}
