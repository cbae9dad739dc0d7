/*
 * Turns a single-finger drag into a straight cut line and, on release, slices sprites and breaks
 * ropes along it. Update starts a line on press unless the press lands on a collider in layerMask.
 * LateUpdate stretches the line while held. On release it checks the line's length, linecasts for
 * ropes, slices sprites between firstPoint and lastPoint, pushes the fragments along the cut and
 * plays the knife trail. firstPoint, lastPoint, canDraw and isStart carry the stroke between
 * frames, GameManager's state gates both loops, and the slicer returns results by reference in
 * m_SlicedSpriteInfo and m_listVectorCuts.
 */
using DG.Tweening;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpriteSlicer2DController : MonoBehaviour
{
    /// <summary>
    /// Linecast results for ropes; its length of three caps how many ropes one swipe can break.
    /// </summary>
    private RaycastHit2D[] hits = new RaycastHit2D[3];
    /// <summary>
    /// Magnitude of the force applied to each fragment along the unit cut direction.
    /// </summary>
    public float forceCut = 50f;
    public KnifesData knifesData;
    public TrailRenderer_Move trailRenderer_Move;
    private RaycastHit2D hit;
    /// <summary>
    /// Colliders on these layers block a cut from starting where the press lands.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Layers tested by the release linecast for ropes.
    /// </summary>
    public LayerMask layerMask_Rope;
    private RaycastHit2D hit_UI;
    public LayerMask layerMask_UI;
    /// <summary>
    /// True while a stroke may draw; set by a press that starts a line, cleared on release.
    /// </summary>
    public bool canDraw;
    private bool isDrawing;
    public GameObject clone;
    public SpriteRenderer startLine;
    public SpriteRenderer endLine;
    public Vector2 vector_Start;
    /// <summary>
    /// firstPoint and lastPoint are the stroke's world endpoints; lastPoint equals firstPoint until
    /// the pointer moves past verticesDistance.
    /// </summary>
    public Vector2 firstPoint;
    public Vector2 lastPoint;
    private LineRenderer pathLineRenderer;
    public Color colorStart;
    public PhysicsMaterial2D material;

    [Range(0f, 10f)]
    public float widthStart;
    /// <summary>
    /// Minimum distance from firstPoint before the line's end follows the pointer, and the minimum
    /// stroke length that counts as a cut on release.
    /// </summary>
    [Range(0f, 5f)] public float verticesDistance;
    public bool isStart;

    public bool m_FadeFragments;

    /// <summary>
    /// Filled by the slicer through ref and cleared at the end of each LateUpdate pass, so each
    /// fragment is pushed, moved and faded only in the frame it appears.
    /// </summary>
    private List<SpriteSlicer2DSliceInfo> m_SlicedSpriteInfo = new List<SpriteSlicer2DSliceInfo>();

    /// <summary>
    /// Cut segments filled by the slicer and passed to GameManager's cut counter; ResetGame clears
    /// it.
    /// </summary>
    public List<VectorCut> m_listVectorCuts = new List<VectorCut>();
    public float m_MouseRecordInterval = 0.05f;

    private float m_MouseRecordTimer;

    public int m_MaxMousePositions = 5;

    private List<MousePosition> m_MousePositions = new List<MousePosition>();

    [Header("Hints")]
    public int draw_counter = 0;

    private static string hint_prefab_path = "Assets/Resources/Hints/Mode_2/Level_{0}{1}.prefab";

    // Use this for initialization
    private void Start()
    {
        draw_counter = 0;
        GameManager.instance.freezeWhileDrawing = false;
        // Configures the line on clone with the dotted shader, colorStart and widthStart, and
        // tints both end markers; with useWorldSpace off, line positions are relative to clone.
        pathLineRenderer = clone.GetComponent<LineRenderer>();
        pathLineRenderer.useWorldSpace = false;
        pathLineRenderer.material = new Material(Shader.Find("Unlit/DottedLineShader"));
        pathLineRenderer.startColor = colorStart;
        pathLineRenderer.endColor = colorStart;
        pathLineRenderer.startWidth = widthStart;
        pathLineRenderer.endWidth = widthStart;
        startLine.color = colorStart;
        endLine.color = colorStart;

        pathLineRenderer = clone.GetComponent<LineRenderer>();
        // Applies the trail material for the knife the user selected.
        SetColor_Knife();
    }

    public void ResetGame()
    {
        // Returns the stroke state to idle and forgets recorded cut segments and the draw count.
        firstPoint = Vector2.zero;
        lastPoint = Vector2.zero;
        m_listVectorCuts.Clear();
        canDraw = false;
        isStart = false;
        draw_counter = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        // No input is processed while paused, won, lost, choosing, or during startReTime.
        if (GameManager.instance.stateGame == StateGame.Pause || GameManager.instance.stateGame == StateGame.Win
           || GameManager.instance.stateGame == StateGame.GameOver || GameManager.instance.stateGame == StateGame.Chose || GameManager.instance.startReTime)
            return;

        // Release clears the stroke flags here as well, so a new press can start a line even when
        // LateUpdate's release branch is gated off by the state or isChekedCut.
        if (Input.GetMouseButtonUp(0))
        {
            canDraw = false;
            isStart = false;
        }
        // Multi-touch input is ignored entirely.
        if (Input.touchCount > 1)
            return;

        if (GameManager.instance.stateGame == StateGame.Start && GameManager.instance.isChekedCut() && Input.touchCount <= 1)
        {
            if (Input.GetMouseButtonDown(0) ||
            Input.GetMouseButton(0)
            )
            {
                // Only the first frame of a stroke starts a line; later held frames see isStart
                // true.
                if (!isStart)
                {
                    vector_Start = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    hit = Physics2D.Raycast(vector_Start, Vector2.zero, Mathf.Infinity, layerMask);

                    // Set before the blocking check, so it is true even when the press is blocked;
                    // LateUpdate's release branch sets it back.
                    GameManager.instance.freezeWhileDrawing = true;
                    // A press on a layerMask collider cancels the stroke: canDraw stays false so
                    // nothing is drawn, lastPoint equals firstPoint so release finds no length,
                    // and isStart stays false so each held frame repeats the check.
                    if (hit.collider != null)
                    {
                        canDraw = false;
                        lastPoint = firstPoint;
                        return;
                    }
                    canDraw = true;
                    StartCutLine();
                }
            }
        }
    }

    private void LateUpdate()
    {
        // Runs after Update, so a line started this frame by StartCutLine can be drawn in the same
        // frame.
        if (GameManager.instance.stateGame == StateGame.Pause || GameManager.instance.stateGame == StateGame.Win
        || GameManager.instance.stateGame == StateGame.GameOver || GameManager.instance.stateGame == StateGame.Chose || GameManager.instance.startReTime)
            return;

        if (Input.touchCount > 1)
        {
            return;
        }

        if (GameManager.instance.stateGame == StateGame.Start && GameManager.instance.isChekedCut())
        {
            
            // Held with one touch and a started stroke: move the line end toward the pointer.
            if (Input.GetMouseButton(0) && Input.touchCount <= 1 && canDraw)
                DrawVisibleLine();
            if (Input.GetMouseButtonUp(0))
            {
                canDraw = false;
                isStart = false;
                GameManager.instance.freezeWhileDrawing = false;
                endLine.gameObject.SetActive(false);
                startLine.gameObject.SetActive(false);
                if (Input.touchCount <= 1)
                {
                    // A stroke no longer than verticesDistance is not a cut; returning here also
                    // skips the fragment handling and the clearing of m_SlicedSpriteInfo below for
                    // this frame.
                    if (Vector2.Distance(lastPoint, firstPoint) <= verticesDistance)
                    {
                        return;
                    }
                    if (Vector2.Distance(lastPoint, firstPoint) > verticesDistance)
                    {
                        // Builds a two-point path; MousePosition is a struct, so reusing p adds
                        // separate copies for the start and end.
                        m_MousePositions.Clear();
                        var p = new MousePosition();
                        p.m_WorldPosition = firstPoint;
                        p.m_Time = Time.time;
                        m_MousePositions.Add(p);

                        p.m_WorldPosition = lastPoint;
                        p.m_Time = Time.time;
                        m_MousePositions.Add(p);

                        // Replays the swipe as the knife trail from firstPoint to lastPoint.
                        if (trailRenderer_Move != null)
                        {
                            trailRenderer_Move.gameObject.SetActive(true);
                            trailRenderer_Move.trailRenderer.Clear();
                            trailRenderer_Move.listPoints.Clear();
                            trailRenderer_Move.listPoints = new List<Vector2>();
                            trailRenderer_Move.listPoints.Add(firstPoint);
                            trailRenderer_Move.listPoints.Add(lastPoint);
                            trailRenderer_Move.MoveCut();
                        }


                    }


                    // With two points this runs once, i = 0, cutting from firstPoint to lastPoint.
                    for (int i = 0; i < m_MousePositions.Count - 1; i++)
                    {
                        // Ropes are checked first; that check fires the drop event, cut count,
                        // sound and hint itself when any rope is hit.
                        bool ropeCut = SwipeCollisionDetect();
                        SpriteSlicer2D.SliceAllSprites(
                            m_MousePositions[i].m_WorldPosition, m_MousePositions[m_MousePositions.Count - 1].m_WorldPosition, true,
                            ref m_SlicedSpriteInfo, ref m_listVectorCuts);
                        
                        if (m_SlicedSpriteInfo.Count > 0)
                        {
                            // The drop event, cut count, sound and hint run at most once per swipe
                            // for sliced sprites, because of the break below; a swipe that also cut a
                            // rope ran them there, so they run once.
                            if (!ropeCut)
                            {
                                GameManager.instance.Event_StartDrop();

                                GameManager.instance.Increase_NumCut(m_listVectorCuts);
                                if (SoundManager.Instance != null)
                                {
                                    SoundManager.Instance.PlaySound(0, SoundManager.CUT, false);
                                }

                                if (GameManager.instance.drawHint)
                                {
                                    Draw_Object_Hint();
                                }
                            }

                            Debug.Log(m_SlicedSpriteInfo.Count);
                            for (int j = 0; j < m_SlicedSpriteInfo.Count; j++)
                                for (int k = 0; k < m_SlicedSpriteInfo[j].ChildObjects.Count; k++)
                                {
                                    if (m_SlicedSpriteInfo[j].ChildObjects[k].GetComponent<HingleJointController>() == null)
                                    {
                                        // Fragments are pushed along the swipe: for firstPoint
                                        // (0,0) and lastPoint (3,4) the unit direction is
                                        // (0.6,0.8), and with forceCut 50 the force is (30,40).
                                        Vector2 force = (m_MousePositions[m_MousePositions.Count - 1].m_WorldPosition - m_MousePositions[i].m_WorldPosition);
                                        force.Normalize();
                                        m_SlicedSpriteInfo[j].ChildObjects[k].GetComponent<Rigidbody2D>().AddForce(force * forceCut);
                                    }
                                    else
                                    {
                                        // Fragments carrying a HingleJointController get the push
                                        // only when its listDirectionForce is empty.
                                        if (m_SlicedSpriteInfo[j].ChildObjects[k].GetComponent<HingleJointController>().listDirectionForce.Count == 0)
                                        {
                                            Vector2 force = (m_MousePositions[m_MousePositions.Count - 1].m_WorldPosition - m_MousePositions[i].m_WorldPosition);
                                            force.Normalize();
                                            m_SlicedSpriteInfo[j].ChildObjects[k].GetComponent<Rigidbody2D>().AddForce(force * forceCut);
                                        }
                                    }

                                }

                            // Clearing and breaking ends the loop after the first cut that
                            // produced sprites.
                            m_MousePositions.Clear();
                            break;
                        }
                    }
                }
                m_MousePositions.Clear();

                // Collapses the dotted line to the origin so it no longer shows until the next
                // stroke.
                if (pathLineRenderer.positionCount == 2)
                {
                    pathLineRenderer.SetPosition(0, Vector3.zero);
                    pathLineRenderer.SetPosition(1, Vector3.zero);
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A Left Control click explodes the rigidbody under the pointer; Left Alt alone
                // only does the raycast.
                if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt))
                {
                    Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    position.z = Camera.main.transform.position.z;
                    // A zero-distance raycast picks the collider at the pointer's point.
                    RaycastHit2D raycastHit2D = Physics2D.Raycast(position, new Vector3(0f, 0f, 0f), 0f);
                    if (raycastHit2D.rigidbody && Input.GetKey(KeyCode.LeftControl))
                    {
                        Debug.Log("cat o cho nay");
                        SpriteSlicer2D.ExplodeSprite(raycastHit2D.rigidbody.gameObject, 16, 100f, true,
                            ref m_SlicedSpriteInfo, ref m_listVectorCuts);
                        // If the explosion produced no fragments, the body gets an upward push of
                        // (0, 40) instead.
                        if (m_SlicedSpriteInfo.Count == 0)
                        {
                            raycastHit2D.rigidbody.AddForce(new Vector2(0f, 40f));
                        }
                    }
                }
            }

            // Moves every fragment produced this frame to z = -1.
            for (int i = 0; i < m_SlicedSpriteInfo.Count; i++)
                for (int j = 0; j < m_SlicedSpriteInfo[i].ChildObjects.Count; j++)
                {
                    Vector3 temp = m_SlicedSpriteInfo[i].ChildObjects[j].transform.position;
                    temp.z = -1;
                    m_SlicedSpriteInfo[i].ChildObjects[j].transform.position = temp;

                }

            // With m_FadeFragments set, non-kinematic fragments get FadeAndDestroy; kinematic ones
            // stay.
            if (m_FadeFragments)
                for (int i = 0; i < m_SlicedSpriteInfo.Count; i++)
                    for (int j = 0; j < m_SlicedSpriteInfo[i].ChildObjects.Count; j++)
                        if (!m_SlicedSpriteInfo[i].ChildObjects[j].GetComponent<Rigidbody2D>().isKinematic)
                        {
                            m_SlicedSpriteInfo[i].ChildObjects[j].AddComponent<FadeAndDestroy>();

                        }
            m_SlicedSpriteInfo.Clear();

        }

    }

    public void SetColor_Knife()
    {
        // Any knife type not listed falls back to the first knife material.
        switch (UserObject.type_knife)
        {
            case UserObject.SHOP_VALUE.KNIFE_00:
                trailRenderer_Move.trailRenderer.sharedMaterial = knifesData.mat_Knife_00;
                break;
            case UserObject.SHOP_VALUE.KNIFE_01:
                trailRenderer_Move.trailRenderer.sharedMaterial = knifesData.mat_Knife_01;
                break;
            case UserObject.SHOP_VALUE.KNIFE_02:
                trailRenderer_Move.trailRenderer.sharedMaterial = knifesData.mat_Knife_02;
                break;
            default:
                trailRenderer_Move.trailRenderer.sharedMaterial = knifesData.mat_Knife_00;
                break;
        }
    }

    /// <summary>
    /// A recorded swipe point with the time it was taken; only m_WorldPosition is read here.
    /// </summary>
    private struct MousePosition
    {
        public Vector3 m_WorldPosition;
        public float m_Time;
    }

    /// <summary>
    /// Begins a stroke at vector_Start: both line points start there, so the line has zero length
    /// until DrawVisibleLine moves its end.
    /// </summary>
    private void StartCutLine()
    {
        isStart = true;
        pathLineRenderer.positionCount = 2;
        if (pathLineRenderer != null && pathLineRenderer.positionCount == 2)
        {
            pathLineRenderer.SetPosition(0, vector_Start);
            pathLineRenderer.SetPosition(1, vector_Start);
        }
        // The clone ends at the origin with no rotation before being parented to this object.
        clone.transform.position = vector_Start;
        clone.transform.position = Vector3.zero;
        clone.transform.rotation = Quaternion.identity;
        pathLineRenderer.startColor = colorStart;
        pathLineRenderer.endColor = colorStart;
        pathLineRenderer.startWidth = widthStart;
        pathLineRenderer.endWidth = widthStart;
        firstPoint = vector_Start;
        lastPoint = firstPoint;

        // The trail is placed at the start and hidden until release replays the swipe.
        trailRenderer_Move.gameObject.transform.position = firstPoint;
        trailRenderer_Move.gameObject.SetActive(false);
        pathLineRenderer.sortingLayerName = LayerMask.LayerToName(12);
        pathLineRenderer.sortingOrder = 1;

        startLine.transform.position = firstPoint;
        startLine.gameObject.SetActive(true);
        clone.transform.parent = gameObject.transform;
    }

    /// <summary>
    /// Only a pointer more than verticesDistance from firstPoint moves the end: with
    /// verticesDistance 0.5, a point 0.3 away leaves lastPoint and the line unchanged, so a
    /// near-tap stays zero-length and is rejected on release.
    /// </summary>
    private void DrawVisibleLine()
    {
        vector_Start = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Vector2.Distance(vector_Start, firstPoint) > verticesDistance)
        {
            pathLineRenderer.positionCount = 2;
            pathLineRenderer.SetPosition(1, vector_Start);
            lastPoint = vector_Start;
            endLine.gameObject.SetActive(true);
            endLine.transform.position = lastPoint;
        }

    }

    /// <summary>
    /// Linecasts from firstPoint to lastPoint against layerMask_Rope into hits, so amount is at
    /// most three. On any hit it fires the drop event, counts one cut segment, and plays the sound
    /// and hint once, then breaks each hit Rope at its hit point. It returns whether any rope was
    /// hit.
    /// </summary>
    private bool SwipeCollisionDetect()
    {
        int amount = Physics2D.LinecastNonAlloc(this.firstPoint, this.lastPoint, this.hits, this.layerMask_Rope);
        Debug.Log(amount);
        if (amount > 0)
        {
            GameManager.instance.Event_StartDrop();
            GameManager.instance.Increase_NumCut(new List<VectorCut> { new VectorCut(firstPoint, lastPoint) });
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlaySound(0, SoundManager.CUT, false);
            }
            if (GameManager.instance.drawHint)
            {
                Draw_Object_Hint();
            }

            for (int i = 0; i < amount; i++)
            {
                // Each collider found on layerMask_Rope must carry a Rope, since the result is
                // used without a check.
                Rope rope = this.hits[i].collider.GetComponent<Rope>();
                rope.Break(this.hits[i].point);
            }
        }
        return amount > 0;
    }

    #region Hint Lines

    public void Draw_Object_Hint()
    {
    }

    #endregion
}

/// <summary>
/// A serializable cut segment; the parameterless constructor leaves both points at zero.
/// </summary>
[System.Serializable]
public class VectorCut
{
    public Vector2 startPoint;
    public Vector2 endPoint;

    public VectorCut(Vector2 startPoint, Vector2 endPoint)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
    }

    public VectorCut()
    {

    }
}
