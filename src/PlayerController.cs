/*
 * Holds the player's flying, sensitivity, camera mode and character; each setter shows only the
 * matching child object, and Awake publishes the instance through Global.playerController.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum CameraMode { FirstPerson, ThirdPerson }

    public bool bCanFly;
    // One camera object a mode, in the enum's order, and one model a character.
    public GameObject[] cameras;
    public GameObject[] characters;
    public float baseSensitivity = 1;
    public float sensitivity = 1;
    public CameraMode cameraMode;

    void Awake()
    {
        Global.playerController = this;
    }

    public void SetCameraMode(CameraMode mode)
    {
        cameraMode = mode;
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(i == (int)mode);
        }
    }

    public void SetThirdPersonCharacter(int index)
    {
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].SetActive(i == index);
        }
    }

    public void MultiplySensitivity(float value)
    {
        // Scales baseSensitivity, not the current value, so calls don't compound: base 1, then 3,
        // then 2 leaves 2.
        sensitivity = baseSensitivity * value;
    }
}
