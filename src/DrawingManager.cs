using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draw mode: a drag of the pointer draws a line (a Maker made from linePrefab) that costs ink by its
/// length, and the release drops it. Lines start only while the round is in the Start state and no
/// replay runs; SetDisActive_Pen ends the line being drawn, ResetGame removes every line.
/// </summary>
public class DrawingManager : MonoBehaviour
{
    public GameObject linePrefab;
    /// <summary>Ink units charged per world unit of line; the level's Ink_Sum is in the same units.</summary>
    public float inkPerUnit = 1f;
    /// <summary>Same step as Maker.UpdateLine: closer points are not added to the line.</summary>
    public float minDistance = 0.1f;

    private List<GameObject> lines = new List<GameObject>();
    private Maker maker;
    private Vector2 lastPoint;

    void Update()
    {
        GameManager game = GameManager.instance;
        if (game == null)
        {
            return;
        }
        bool canDraw = game.stateGame == StateGame.Start && !game.startReTime;
        if (maker != null && !canDraw)
        {
            SetDisActive_Pen();
        }
        if (maker == null && canDraw && InkLeft() && Input.GetMouseButtonDown(0))
        {
            StartLine(PointerWorld());
        }
        if (maker == null)
        {
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            EndLine(PointerWorld());
            return;
        }
        Vector2 point = PointerWorld();
        float length = Vector2.Distance(lastPoint, point);
        if (length > minDistance)
        {
            maker.UpdateLine(point);
            lastPoint = point;
            game.Decrease_Ink(length * inkPerUnit);
            if (maker != null && !InkLeft())
            {
                EndLine(point);
            }
        }
    }

    /// <summary>
    /// The ink bar is empty once it and the booster reserve are used up; a line then ends as if
    /// released.
    /// </summary>
    bool InkLeft()
    {
        return GameManager.instance.uIManager.slider_Ink.value > GameManager.instance.uIManager.slider_Ink.minValue;
    }

    Vector2 PointerWorld()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    /// <summary>
    /// The line sits at the origin with no rotation, so Maker's local points are world points.
    /// </summary>
    void StartLine(Vector2 point)
    {
        GameObject line = Instantiate(linePrefab, Vector3.zero, Quaternion.identity);
        lines.Add(line);
        maker = line.GetComponent<Maker>();
        maker.newVerticies = new List<Vector2>();
        maker.UpdateLine(point);
        lastPoint = point;
        GameManager.instance.freezeWhileDrawing = true;
    }

    /// <summary>
    /// Maker.UpDrawLine drops the line (or removes it when too short) and starts the round.
    /// </summary>
    void EndLine(Vector2 point)
    {
        Maker line = maker;
        maker = null;
        GameManager.instance.freezeWhileDrawing = false;
        line.UpDrawLine(point);
    }

    /// <summary>
    /// Ends the line being drawn: it is removed, not dropped. New lines wait for the Start state.
    /// </summary>
    public void SetDisActive_Pen()
    {
        if (maker != null)
        {
            Destroy(maker.gameObject);
            maker = null;
        }
        if (GameManager.instance != null)
        {
            GameManager.instance.freezeWhileDrawing = false;
        }
    }

    public void ResetGame()
    {
        SetDisActive_Pen();
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
        lines.Clear();
    }
}
