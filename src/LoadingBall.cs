/*
 * Animates a loading indicator with DOTween. Awake starts an endless yoyo scale on the parent and
 * an endless spin on graphicParent, Update squeezes graphic's x scale each frame, and OnDisable
 * kills the tweens on all three targets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBall : MonoBehaviour
{
    public RectTransform graphic, graphicParent;

    public void Awake()
    {
        // Scales to 1.1 times the current x scale over one second and back, forever; the x scale
        // is used for every axis.
        transform.parent.DOScale(transform.parent.localScale.x * 1.1f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
        // Adds -360 degrees around z every 2 seconds and restarts each loop.
        graphicParent.DORotate(Vector3.forward * -360, 2f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Restart);
    }

    public void Update()
    {
        // The angle grows by 180 degrees per second, so the x scale runs 1 to -1 and back to 1
        // every 2 seconds, mirroring the graphic as it passes through zero.
        graphic.localScale = new Vector3(Mathf.Cos(Mathf.Deg2Rad * Time.time * 90 * 2), 1f, 1f);
    }

    public void Kill()
    {
    }

    public void OnDisable()
    {
        graphic.transform.parent.DOKill(true);
        graphic.DOKill(true);
        transform.parent.DOKill(true);
    }
}
