/*
 * Turns a drawn stroke into a physics body. UpdateLine takes pointer positions and passes each one
 * to SetPoint, but only if it is more than 0.1 units from the last kept point. SetPoint extends
 * the LineRenderer and rebuilds a PolygonCollider2D outline around the path. UpDrawLine finishes
 * the stroke: it rebuilds the outline, samples segment midpoints into centerOfMass and adjusts the
 * mass. It then makes the body Dynamic, or destroys it when the stroke holds at most one point or
 * has zero width. The clone field links the two phases: UpdateLine sets it on the first point and
 * UpDrawLine clears it, so each stroke must begin through UpdateLine.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

// Vẽ line
public class Maker : MonoBehaviour {
    public LineRenderer lineRenderer;
    public PolygonCollider2D m_polygonCollider2D;
    public Rigidbody2D m_rigidbody2D;
    /// <summary>
    /// Kept as a field so that, in UpDrawLine, the last outline vertex can reuse the angle of the
    /// previous segment.
    /// </summary>
    float colliderAngle = 0;
    public List<Vector2> newVerticies;
    /// <summary>
    /// Collider outline: one edge of the stroke in order, with the other edge prepended in reverse,
    /// so the list forms a closed polygon.
    /// </summary>
    List<Vector2> colliderPoints = new List<Vector2>();

    //Center of mass stuff
    [HideInInspector]
    public Vector2 centerOfMass = Vector2.zero;
    public GameObject massCenter;
    public bool showMassCenter;
    public int massCenterPrecision;

    // The weight of the rigidbody2d
    public bool dynamicMass;
    [Range(0, 10)]
    public float massScale;
    // Is that a statue
    public bool fixedPosition = false;
    GameObject massCenterClone;
    /// <summary>
    /// Set to this gameObject when a stroke starts; a non-null value means a stroke is in progress.
    /// </summary>
    GameObject clone;
    /// <summary>
    /// Number of midpoint samples summed into centerOfMass; UpDrawLine divides by it.
    /// </summary>
    int centerOfMassCount = 0;
    int posCount = 0;

    public void Update()
    {
        if (Input.GetMouseButtonUp(0) && newVerticies.Count > 0)
        {
            // On button release, centerOfMass is reset to the plain average of the stored points;
            // for example, (0,0), (2,0) and (2,2) give (4/3, 2/3).
            centerOfMass = Vector2.zero;
            foreach (Vector2 pointPos in newVerticies)
            {
                centerOfMass += pointPos;
            }
            centerOfMass = centerOfMass / newVerticies.Count;
        }
    }

    public void UpdateLine(Vector2 mousePos)
    {
        if (newVerticies.Count == 0)
        {
            newVerticies = new List<Vector2>();
            clone = gameObject;
            SetPoint(mousePos);
            return;
        }

        if (Vector2.Distance(newVerticies.Last(), mousePos) > .1f)
        {
            SetPoint(mousePos);
        }
    }

    void SetPoint(Vector2 point)
    {
        newVerticies.Add(point);
        posCount++;
        lineRenderer.positionCount = newVerticies.Count;
        lineRenderer.SetPosition(newVerticies.Count - 1, point);

        if (newVerticies.Count > 1)
        {
            m_polygonCollider2D.points = newVerticies.ToArray();
        }

        colliderPoints.Clear();
        // This temporary end entry, the point relative to this transform, gives the loop below one
        // extra segment; it is removed again after the loop.
        newVerticies.Add(point - (Vector2)this.transform.position);

        //for sizable linerenderer and collider start width

        for (int i = 0; i < newVerticies.Count - 1; i++)
        {
            colliderAngle = Mathf.Atan2(
            newVerticies[i].y - newVerticies[i + 1].y,
            newVerticies[i].x - newVerticies[i + 1].x);

            // Atan2 gives the direction from point i+1 back to point i, and adding 90 degrees
            // turns it into the perpendicular used to offset both edges.
            colliderAngle += Mathf.PI / 2;
            float cos = Mathf.Cos(colliderAngle);
            float sin = Mathf.Sin(colliderAngle);
            // Both Lerp ends are startWidth, so every vertex gets the full start width.
            float width = Mathf.Lerp(lineRenderer.startWidth, lineRenderer.startWidth, i / (float)Mathf.Max(1, newVerticies.Count - 2));

            colliderPoints.Add(new Vector2(newVerticies[i].x + width / 2 * cos, newVerticies[i].y + width / 2 * sin));
            // Trace for two segments: after i=0 the list is [b0, a0] and after i=1 it is [b1, b0,
            // a0, a1], which walks out along one edge and back along the other.
            colliderPoints.Insert(0, new Vector2(newVerticies[i].x - width / 2 * cos, newVerticies[i].y - width / 2 * sin));
        }

        newVerticies.RemoveAt(newVerticies.Count - 1);
        m_polygonCollider2D.points = colliderPoints.ToArray();

    }

    public void UpDrawLine(Vector2 point)
    {
        // While the game is paused, won or over, this returns before clone is cleared, so the
        // stroke stays open.
        if (GameManager.instance.stateGame == StateGame.Pause
            || GameManager.instance.stateGame == StateGame.Win
            || GameManager.instance.stateGame == StateGame.Pause
            || GameManager.instance.stateGame == StateGame.GameOver)
            return;
        if (clone != null)
        {
            colliderPoints.Clear();
            // Unlike in SetPoint, this appended entry stays in the list, so from here on the real
            // points are the first Count - 1 entries.
            newVerticies.Add(point - (Vector2)this.transform.position);

            for (int i = 0; i < newVerticies.Count - 1; i++)
            {
                // The final pass skips the angle update, so the last real point reuses the
                // previous segment's perpendicular.
                if (i < newVerticies.Count - 2)
                {
                    colliderAngle = Mathf.Atan2(
                    newVerticies[i].y - newVerticies[i + 1].y,
                    newVerticies[i].x - newVerticies[i + 1].x);

                    colliderAngle += Mathf.PI / 2;
                }

                float cos = Mathf.Cos(colliderAngle);
                float sin = Mathf.Sin(colliderAngle);
                float width = Mathf.Lerp(lineRenderer.startWidth, lineRenderer.startWidth, i / (float)Mathf.Max(1, newVerticies.Count - 2));

                colliderPoints.Add(new Vector2(newVerticies[i].x + width / 2 * cos,
                    newVerticies[i].y + width / 2 * sin));

                colliderPoints.Insert(0, new Vector2(newVerticies[i].x - width / 2 * cos,
                    newVerticies[i].y - width / 2 * sin));
            }

            m_polygonCollider2D.points = colliderPoints.ToArray();
            CalculatesPrevCenterOfMassAndMass(newVerticies.Count - 1);
            this.gameObject.layer = LayerMask.NameToLayer("Drawing");
            lineRenderer.SetVertexCount(newVerticies.Count - 1);

            for (int i = 0; i < newVerticies.Count - 1; i++)
            {
                lineRenderer.SetPosition(i, newVerticies[i]);
            }

            if (dynamicMass)
            {
                // With dynamicMass, the point count added in CalculatesPrevCenterOfMassAndMass is
                // scaled; otherwise the mass is set to massScale.
                m_rigidbody2D.mass *= massScale;
            }
            else
            {
                m_rigidbody2D.mass = massScale;
            }
            // Turns the sum of sampled midpoints into their average.
            centerOfMass /= centerOfMassCount;

            if (newVerticies.Count > 2 && lineRenderer.startWidth != 0)
            {
                m_rigidbody2D.centerOfMass = centerOfMass;
            }

            if (showMassCenter)
            {

                massCenterClone = Instantiate(massCenter, transform.position, Quaternion.identity);
                massCenterClone.transform.parent = m_rigidbody2D.transform;
                massCenterClone.transform.position = centerOfMass;
            }

            m_rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
            posCount = 0;

            // A Count of 2 or less means at most one real point, so the stroke is destroyed;
            // otherwise the drop event fires.
            if (newVerticies.Count <= 2 || lineRenderer.startWidth == 0)
            {
                Destroy(clone);
            }
            else
            {
                GameManager.instance.Event_StartDrop();
            }
        }
        // When no stroke was in progress, clone is null and the else branch makes the body Static.
        if (!fixedPosition && clone)
        {
            clone.gameObject.AddComponent<FreezeMoving>();
        }
        else
        {
            if (m_rigidbody2D != null)
            {
                m_rigidbody2D.bodyType = RigidbodyType2D.Static;
            }
        }

        clone = null;

    }

    void CalculatesPrevCenterOfMassAndMass(float pointCount)
    {
        for (int i = 0; i <= pointCount - 2; i++)
        {
            // Longer segments get more samples: the inner loop adds the segment midpoint
            // floor(samples)+1 times. For example, length 2 with precision 3 gives 7 additions.
            float samples = Vector2.Distance(newVerticies[i], newVerticies[i + 1]) * massCenterPrecision;

            for (int j = 0; j <= samples; j++)
            {
                centerOfMass += Vector2.Lerp(newVerticies[i], newVerticies[i + 1], 0.5f);
                centerOfMassCount++;
            }
        }

        if ((dynamicMass) && newVerticies.Count > 2)
        {
            // Each real point adds one unit of mass before UpDrawLine applies massScale.
            m_rigidbody2D.mass += pointCount;
        }
    }

    /// <summary>
    /// Sums the segment lengths over every entry; for example, (0,0), (3,4) and (3,5) give 5 + 1 =
    /// 6.
    /// </summary>
    float Caculates_Current_Ink_Use()
    {
        float totalDistancePosition = 0f;

        for (int i = 0; i < newVerticies.Count - 1; i++)
        {
            float pointDistance = Vector2.Distance(newVerticies[i], newVerticies[i + 1]);
            totalDistancePosition += pointDistance;
        }

        return totalDistancePosition;
    }

    public void Idle_Line()
    {
        // A Kinematic body ignores gravity and forces, so the stroke holds still until Drop_Line
        // makes it Dynamic again.
        m_rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
    }

    public void Drop_Line()
    {
        m_rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
    }



}
