/*
 * Base class whose virtual fill, color and opacity setters do nothing until a subclass overrides
 * them.
 */
using DG.Tweening;
using UnityEngine;

public class FillAnimationControl : MonoBehaviour
{

    public virtual void SetFill(int val) {

    }

    public virtual void SetColor(Color[] val)
    {

    }

    public virtual void SetOpacity(float val)
    {

    }

}
