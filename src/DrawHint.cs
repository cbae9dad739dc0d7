/*
 * Replays a hint path stored in a LineRenderer. On each enable, Init_Hint copies the renderer's
 * positions into arrPoints, applies GameManager's hint colour and material to the line and to the
 * tagged start and end markers, and moves the markers to the first and last points. When
 * Delay_Draw runs as a coroutine, it rebuilds the line one point at a time through UpdateLine and
 * SetPoint, holds it, clears it, and repeats until isStopHint is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DrawHint : MonoBehaviour
{
    public LineRenderer m_lineRenderer;
    public Material m_material;
    public Color m_Color;
    public Vector2[] arrPoints;

    public List<Vector2> newVerticies;
    public float timeDelay = 1f;
    Coroutine coroutine;
    public bool isStopHint = false;
    GameObject startLine;
    GameObject endLine;
    private void OnEnable()
    {
        Init_Hint();
    }
    void Init_Hint()
    {
        isStopHint = false;
        startLine = GameObject.FindGameObjectWithTag("TAG_START");
        endLine = GameObject.FindGameObjectWithTag("END_TAG");
        m_lineRenderer = GetComponent<LineRenderer>();
        m_lineRenderer.startColor = GameManager.instance.colorHint;
        m_lineRenderer.endColor = GameManager.instance.colorHint;
        if (startLine != null)
        {
            startLine.SetActive(true);
            startLine.GetComponent<SpriteRenderer>().color = GameManager.instance.colorHint;
        }
        if (endLine != null)
        {
            endLine.SetActive(true);
            endLine.GetComponent<SpriteRenderer>().color = GameManager.instance.colorHint;
        }
        m_lineRenderer.sharedMaterial = GameManager.instance.materialHint;
        // The path has to be copied out here because Delay_Draw and Clear set positionCount to 0,
        // which drops the renderer's own positions.
        arrPoints = new Vector2[m_lineRenderer.positionCount];
        for (int i = 0; i < m_lineRenderer.positionCount; i++)
        {
            arrPoints[i] = m_lineRenderer.GetPosition(i);
        }
        if (startLine != null)
        {
            startLine.transform.position = arrPoints[0];
        }
        if (endLine != null)
        {
            endLine.transform.position = arrPoints[arrPoints.Length - 1];
        }
    }
    IEnumerator Delay_Draw() 
    {
        while(!isStopHint)
        {
            yield return new WaitForFixedUpdate();
            m_lineRenderer.positionCount = 0;
            newVerticies.Clear();
            // Each point costs two 0.02 s waits. A 50-point path therefore takes about 2 s to
            // draw, stays for timeDelay (1 s by default), then is blank for 0.5 s before the loop
            // starts again.
            for (int i = 0; i < arrPoints.Length; i++)
            {
                yield return new WaitForSeconds(0.02f);
                UpdateLine(arrPoints[i]);
                yield return new WaitForSeconds(0.02f);
            }
            yield return new WaitForSeconds(timeDelay);
            m_lineRenderer.positionCount = 0;
            newVerticies.Clear();
            yield return new WaitForSeconds(0.5f);
        }
    }
    public void Clear()
    {
        m_lineRenderer.positionCount = 0;
        newVerticies.Clear();
    }
    /// <summary>
    /// Grows positionCount by one and writes the point into the new last slot, so the renderer's
    /// positions stay in step with newVerticies.
    /// </summary>
    void SetPoint(Vector2 point)
    {
        newVerticies.Add(point);
        m_lineRenderer.positionCount = newVerticies.Count;
        m_lineRenderer.SetPosition(newVerticies.Count - 1, point);
    }
    public void UpdateLine(Vector2 mousePos)
    {
        // An empty list is replaced by a fresh one before the first point; both branches then
        // append through SetPoint.
        if (newVerticies.Count == 0)
        {
            newVerticies = new List<Vector2>();
            SetPoint(mousePos);
        }
        else
        {
            SetPoint(mousePos);
        }
    }
}
