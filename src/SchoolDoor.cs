using UnityEngine;

/// <summary>
/// Drives every door animator together; _lock is only stored here for other scripts to read.
/// </summary>
public class SchoolDoor : MonoBehaviour
{
    public Animator[] Doors;
    public bool _lock;
    private void Start()
    {
        for (int i = 0; i < Doors.Length; i++)
        {
            // Starting the Open clip at 90% puts doors almost at their end pose on load instead of
            // animating.
            Doors[i].Play("Open", -1, 0.9f);
        }
    }
    public void OpenDoor(bool fast)
    {
        for (int i = 0; i < Doors.Length; i++)
        {
            Doors[i].SetBool("Open", true);
            if (fast)
            {
                Doors[i].Play("Open",-1, 0.9f);
            }
        }
    }
    public void CloseDoor(bool fast)
    {
        for (int i = 0; i < Doors.Length; i++)
        {
            Doors[i].SetBool("Open", false);
            // As in OpenDoor, a fast close jumps to 90% of Close; a slow one relies only on the bool
            // transition.
            if (fast)
            {
                Doors[i].Play("Close", -1, 0.9f);
            }
        }
    }
    public void Lock(bool x)
    {
        _lock = x;
    }
}
