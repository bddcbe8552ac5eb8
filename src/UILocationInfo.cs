/*
 * Holds tweening settings for one UI element: in and out positions with iPad variants, a screen
 * anchor, a delay, easing types and a duration, plus an isOut flag that Start sets true.
 */
using UnityEngine;
using ZoomTweenerNamespace;
public class UILocationInfo : MonoBehaviour
{
    public Vector3 Pos_IN = Vector3.zero;
    public Vector3 Pos_OUT = Vector3.zero;
    public Vector3 Pos_IN_IPAD = Vector3.zero;
    public Vector3 Pos_OUT_IPAD = Vector3.zero;
    public Anchor anchor = Anchor.Center;

    public float delay = 0.0f;
    public EZAnimation.EASING_TYPE InAnimationType = EZAnimation.EASING_TYPE.Spring;
    public EZAnimation.EASING_TYPE OutAnimationType = EZAnimation.EASING_TYPE.Spring;
    public float animDuration = 0.5f;
    public bool isOut { get; set; }
    // Use this for initialization
    public void Start()
    {
        isOut = true;
    }

    /// <summary>
    /// Values 1 to 9 run row by row, top to bottom and left to right, across a three by three grid.
    /// </summary>
    public enum Anchor
    {
        TopLeft = 1,
        /// <summary>
        /// 顶部中间
        /// </summary>
        TopCenter = 2,
        /// <summary>
        /// 右顶部
        /// </summary>
        TopRight = 3,
        CenterLeft = 4,
        Center = 5,
        CenterRight = 6,
        BottomLeft = 7,
        BottomCenter = 8,
        BottomRight = 9,
    };
}
