/*
 * Any body with a Rigidbody2D that hits this box is made Dynamic, so the spring's upward force can
 * move it, then handed to the spring controller.
 */
using Spine.Unity;
using UnityEngine;

public class Item_Springs_Box : MonoBehaviour
{
    public Item_Springs_Controller springs_Controller;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Rigidbody2D rg2D = collision.gameObject.GetComponent<Rigidbody2D>();
        if (rg2D != null)
        {
            rg2D.bodyType = RigidbodyType2D.Dynamic;
            springs_Controller.UseAnimSprings(rg2D);
        }
    }
}
