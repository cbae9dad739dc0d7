using UnityEngine;

/// <summary>
/// Added by Maker to a dropped line: the line holds still (Maker.Idle_Line) while the player draws
/// another one (GameManager.freezeWhileDrawing) and falls again (Maker.Drop_Line) after.
/// </summary>
public class FreezeMoving : MonoBehaviour
{
    private Maker maker;
    private bool frozen;

    void Awake()
    {
        maker = GetComponent<Maker>();
    }

    void FixedUpdate()
    {
        if (maker == null || GameManager.instance == null || GameManager.instance.freezeWhileDrawing == frozen)
        {
            return;
        }
        frozen = GameManager.instance.freezeWhileDrawing;
        if (frozen)
        {
            maker.Idle_Line();
        }
        else
        {
            maker.Drop_Line();
        }
    }
}
