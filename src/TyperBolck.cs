/*
 * Holds one TYPE_BLOCK value set per object; the component has no behaviour of its own.
 */
using UnityEngine;

public class TyperBolck : MonoBehaviour {
    public enum TYPE_BLOCK  {
        NODE,
        LEFT_CONNECED,
        RIGH_CONNECTED,
        TOP_CONNECTED,
        BOTTOM_CONECTED,
        LEFT_RIGHT_CONNECTED,
        TOP_BOTTOM_CONNECTED
    };
    public TYPE_BLOCK typer_block;
	// Use this for initialization
	void Start () {
		
	}
	
	
	
}
