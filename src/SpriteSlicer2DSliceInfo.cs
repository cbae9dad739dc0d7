/*
 * Records one slice: the object that was cut, where the cut entered and left it in world space,
 * and the fragment objects created.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
    public GameObject SlicedObject { get; set; }
    public Vector2 SliceEnterWorldPosition { get; set; }
    public Vector2 SliceExitWorldPosition { get; set; }
    public List<GameObject> ChildObjects { get { return m_ChildObjects; } set { m_ChildObjects = value; } }

    private List<GameObject> m_ChildObjects = new List<GameObject>();
}
