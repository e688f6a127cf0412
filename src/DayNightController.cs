using UnityEngine;

public class DayNightController : MonoBehaviour
{
    // 0 is midnight, 0.5 noon.
    public float currentTimeOfDay = 0.5f;
}
