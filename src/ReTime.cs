using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A replay entry on a moving object: it records the object's moves during the round and, once
/// GameManager.StartReTime sets startReTime, plays them back in reverse, then reports with
/// Check_List_ReTime; the last report reloads the level. Reset_Game empties listReTime, so the entry
/// joins it again on its next Update.
/// </summary>
public class ReTime : MonoBehaviour
{
    public int maxSteps = 600;
    public int stepsPerFrame = 3;

    private List<Vector3> positions = new List<Vector3>();
    private List<Quaternion> rotations = new List<Quaternion>();
    private bool reported;

    void Update()
    {
        GameManager game = GameManager.instance;
        if (game == null)
        {
            return;
        }
        if (!game.startReTime)
        {
            reported = false;
            if (!game.listReTime.Contains(this))
            {
                game.listReTime.Add(this);
            }
            Record();
            return;
        }
        if (reported || !game.listReTime.Contains(this))
        {
            return;
        }
        for (int i = 0; i < stepsPerFrame && positions.Count > 0; i++)
        {
            int last = positions.Count - 1;
            transform.position = positions[last];
            transform.rotation = rotations[last];
            positions.RemoveAt(last);
            rotations.RemoveAt(last);
        }
        if (positions.Count == 0)
        {
            reported = true;
            game.Check_List_ReTime();
        }
    }

    void Record()
    {
        int last = positions.Count - 1;
        if (last >= 0 && positions[last] == transform.position && rotations[last] == transform.rotation)
        {
            return;
        }
        if (positions.Count >= maxSteps)
        {
            positions.RemoveAt(0);
            rotations.RemoveAt(0);
        }
        positions.Add(transform.position);
        rotations.Add(transform.rotation);
    }

    /// <summary>
    /// An object that leaves the round before a replay (hidden or destroyed) is not waited for.
    /// </summary>
    void OnDisable()
    {
        if (GameManager.instance != null && !GameManager.instance.startReTime)
        {
            GameManager.instance.listReTime.Remove(this);
        }
    }
}
