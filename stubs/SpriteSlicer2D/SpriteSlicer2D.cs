// Stand-in for the SpriteSlicer2D asset: cuts sprites that have a polygon collider and a body into pieces along a line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SpriteSlicer2D
{
    /// <summary>Splits each sprite the segment fully crosses in two; the lists then hold one info and one cut per sprite.</summary>
    public static void SliceAllSprites(Vector3 worldStartPoint, Vector3 worldEndPoint, bool destroySlicedObjects,
        ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo, ref List<VectorCut> vectorCuts)
    {
        Reset(ref slicedObjectInfo, ref vectorCuts);
        List<GameObject> targets = Engine.FindObjectsOfType<PolygonCollider2D>().Select(c => c.gameObject).Distinct().Where(IsSliceable).ToList();
        foreach (GameObject target in targets)
        {
            GameObject[] halves = Slice(target, worldStartPoint, worldEndPoint, out Vector2 enter, out Vector2 exit);
            if (halves == null)
            {
                continue;
            }
            var info = new SpriteSlicer2DSliceInfo { SlicedObject = target, SliceEnterWorldPosition = enter, SliceExitWorldPosition = exit };
            info.ChildObjects.AddRange(halves);
            slicedObjectInfo.Add(info);
            vectorCuts.Add(new VectorCut(enter, exit));
            Retire(target, destroySlicedObjects);
        }
    }

    /// <summary>Cuts the sprite numCuts times through its centre and pushes the pieces outward (lists empty if unsliceable).</summary>
    public static void ExplodeSprite(GameObject sprite, int numCuts, float explosionForce, bool destroySlicedObjects,
        ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo, ref List<VectorCut> vectorCuts)
    {
        Reset(ref slicedObjectInfo, ref vectorCuts);
        if (sprite == null || !IsSliceable(sprite))
        {
            return;
        }
        Vector2[] outline = sprite.GetComponent<PolygonCollider2D>().WorldOutline();
        Vector2 centre = Centroid(outline);
        float reach = outline.Max(p => Vector2.Distance(p, centre)) * 2f + 1f;
        float step = 180f / Mathf.Max(numCuts, 1), start = Random.Range(0f, 180f);
        var pieces = new List<GameObject> { sprite };
        SpriteSlicer2DSliceInfo info = null;
        for (int i = 0; i < numCuts; i++)
        {
            float angle = (start + step * (i + Random.Range(-0.25f, 0.25f))) * Mathf.Deg2Rad;
            Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * reach;
            Vector2 a = centre - dir, b = centre + dir, first = b, last = a;
            foreach (GameObject piece in pieces.ToList())
            {
                GameObject[] halves = Slice(piece, a, b, out Vector2 enter, out Vector2 exit);
                if (halves == null)
                {
                    continue;
                }
                pieces.Remove(piece);
                pieces.AddRange(halves);
                if (piece != sprite)
                {
                    Object.DestroyImmediate(piece);
                }
                info = info ?? new SpriteSlicer2DSliceInfo { SlicedObject = sprite, SliceEnterWorldPosition = enter, SliceExitWorldPosition = exit };
                first = Vector2.Dot(enter - a, dir) < Vector2.Dot(first - a, dir) ? enter : first;
                last = Vector2.Dot(exit - a, dir) > Vector2.Dot(last - a, dir) ? exit : last;
            }
            if (Vector2.Dot(last - first, dir) > 0)
            {
                vectorCuts.Add(new VectorCut(first, last));
            }
        }
        if (info == null)
        {
            return;
        }
        for (int k = 0; k < pieces.Count; k++)
        {
            pieces[k].name = sprite.name + "_piece" + (k + 1);
            Vector2 push = Centroid(pieces[k].GetComponent<PolygonCollider2D>().WorldOutline()) - centre;
            if (push.magnitude < 1e-4f)
            {
                float spin = Random.Range(0f, 2f * Mathf.PI);
                push = new Vector2(Mathf.Cos(spin), Mathf.Sin(spin));
            }
            pieces[k].GetComponent<Rigidbody2D>().AddForce(push.normalized * explosionForce);
        }
        info.ChildObjects.AddRange(pieces);
        slicedObjectInfo.Add(info);
        Retire(sprite, destroySlicedObjects);
    }

    static void Reset(ref List<SpriteSlicer2DSliceInfo> infos, ref List<VectorCut> cuts)
    {
        infos = infos ?? new List<SpriteSlicer2DSliceInfo>();
        cuts = cuts ?? new List<VectorCut>();
        infos.Clear();
        cuts.Clear();
    }

    /// <summary>The sliced original is hidden at once (so it is not sliced again this frame) and destroyed if asked.</summary>
    static void Retire(GameObject original, bool destroy)
    {
        original.SetActive(false);
        if (destroy)
        {
            Object.Destroy(original);
        }
    }

    /// <summary>An active object with an enabled PolygonCollider2D, a Rigidbody2D and a SpriteRenderer.</summary>
    static bool IsSliceable(GameObject g)
    {
        PolygonCollider2D col = g.GetComponent<PolygonCollider2D>();
        return g.activeInHierarchy && col != null && col.enabled && col.points != null && col.points.Length >= 3
            && g.GetComponent<Rigidbody2D>() != null && g.GetComponent<SpriteRenderer>() != null;
    }

    /// <summary>The two pieces of g cut by a→b, or null unless the segment enters and leaves the collider.</summary>
    static GameObject[] Slice(GameObject g, Vector2 a, Vector2 b, out Vector2 enter, out Vector2 exit)
    {
        PolygonCollider2D col = g.GetComponent<PolygonCollider2D>();
        Vector2[] world = col.WorldOutline();
        enter = exit = a;
        if (col.OverlapPoint(a) || col.OverlapPoint(b))
        {
            return null;
        }
        float tMin = float.MaxValue, tMax = float.MinValue;
        for (int i = 0, j = world.Length - 1; i < world.Length; j = i++)
        {
            if (Crosses(a, b, world[j], world[i], out float t))
            {
                tMin = Mathf.Min(tMin, t);
                tMax = Mathf.Max(tMax, t);
            }
        }
        if (tMax - tMin < 1e-5f)
        {
            return null;
        }
        enter = a + (b - a) * tMin;
        exit = a + (b - a) * tMax;
        List<Vector2> left = Clip(world, col.points, a, b, 1f), right = Clip(world, col.points, a, b, -1f);
        float leftArea = Area(left), rightArea = Area(right);
        if (left.Count < 3 || right.Count < 3 || leftArea < 1e-6f || rightArea < 1e-6f)
        {
            return null;
        }
        float mass = g.GetComponent<Rigidbody2D>().mass, total = leftArea + rightArea;
        return new[] { MakePiece(g, left, mass * leftArea / total, "_piece1"), MakePiece(g, right, mass * rightArea / total, "_piece2") };
    }

    /// <summary>A copy of g (components, children, field values) at the same place, with its own outline and mass.</summary>
    static GameObject MakePiece(GameObject g, List<Vector2> points, float mass, string suffix)
    {
        GameObject piece = Object.Instantiate(g, g.transform.parent);
        piece.name = g.name + suffix;
        piece.GetComponent<PolygonCollider2D>().points = points.ToArray();
        piece.GetComponent<Rigidbody2D>().mass = mass;
        return piece;
    }

    /// <summary>Sutherland–Hodgman on one side of the line, judged in world space, built from the local points.</summary>
    static List<Vector2> Clip(Vector2[] world, Vector2[] local, Vector2 a, Vector2 b, float sign)
    {
        var result = new List<Vector2>();
        Vector2 d = b - a;
        for (int i = 0, j = world.Length - 1; i < world.Length; j = i++)
        {
            float sp = sign * Cross(d, world[j] - a), sc = sign * Cross(d, world[i] - a);
            if ((sp > 0 && sc < 0) || (sp < 0 && sc > 0))
            {
                result.Add(local[j] + (local[i] - local[j]) * (sp / (sp - sc)));
            }
            if (sc >= 0)
            {
                result.Add(local[i]);
            }
        }
        return result;
    }

    static bool Crosses(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out float t)
    {
        Vector2 r = b - a, s = d - c, ac = c - a;
        float den = Cross(r, s), u = Cross(ac, r) / den;
        t = Cross(ac, s) / den;
        return Mathf.Abs(den) > 1e-7f && t >= 0 && t <= 1 && u >= 0 && u <= 1;
    }

    static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }

    static float Area(List<Vector2> poly)
    {
        float sum = 0;
        for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
        {
            sum += Cross(poly[j], poly[i]);
        }
        return Mathf.Abs(sum) / 2f;
    }

    static Vector2 Centroid(Vector2[] poly)
    {
        return poly.Aggregate(Vector2.zero, (s, p) => s + p) / poly.Length;
    }
}
