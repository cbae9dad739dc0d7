using UnityEngine;

/// <summary>
/// Declares no fields; its Start and Update bodies do nothing.
/// </summary>
public class WinEffectController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
