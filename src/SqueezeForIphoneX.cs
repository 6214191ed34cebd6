/*
 * Multiplies the object's current local scale by scaleValue each call, so repeated calls compound.
 */
using UnityEngine;

public class SqueezeForIphoneX : MonoBehaviour
{
    public Vector2 scaleValue = Vector2.one;
    public void Squeeze()
    {
        Vector3 scale = transform.localScale;
        scale.x *= scaleValue.x;
        scale.y *= scaleValue.y;
        this.transform.localScale = scale;
    }
}
