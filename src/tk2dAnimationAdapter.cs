/*
 * Copies its public color field onto a sibling tk2d sprite every frame, in the editor too; if no
 * sprite is found, it does nothing.
 */
using UnityEngine;


[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
    private tk2dBaseSprite   sprite;

    public Color color = Color.white;

    void Start ()
    {
        sprite = GetComponent<tk2dBaseSprite>();

        if(sprite != null)
        {
            sprite.color = color;
        }
    }

    void Update ()
    {
        if(sprite != null)
        {
            if( sprite.color != color )
            {
                sprite.color = color;
            }
        }
    }
}
