/*
 * Scrolls a UI rect sideways by one unit per frame and loops it between -800 and 800, so a
 * background strip wraps around. Left-moving rects run toward -800 and jump back to 800;
 * right-moving rects do the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGmaskOffset : MonoBehaviour
{
    public OffsetDirection offsetDir;
    public bool outSide;
    public enum OffsetDirection
    {
        Left,
        Right
    }

    RectTransform rectTrans;
    Vector2 resetPos;

    void Start()
    {
        rectTrans = GetComponent<RectTransform>();

        // Outside rects start at the far edge (800 for Left, -800 for Right); all others start at
        // 0.
        if (outSide)
        {
            if (offsetDir == OffsetDirection.Left)
            {
                resetPos.x = 800.0f;
            }
            else if (offsetDir == OffsetDirection.Right)
            {
                resetPos.x = -800.0f;
            }
        }
    }

    void Update()
    {
        if(offsetDir == OffsetDirection.Left)
        {
            Vector2 _tmpPosition = rectTrans.offsetMin;
            if(_tmpPosition.x <= -799.0f)
            {
                resetPos.x = 800.0f;
                // Setting offsetMin and offsetMax to the same value moves the rect while it keeps
                // the size of its anchor area; y stays 0.
                rectTrans.offsetMin = resetPos;
                rectTrans.offsetMax = resetPos;
            }
            else
            {
                resetPos.x -= 1.0f;
                rectTrans.offsetMin = resetPos;
                rectTrans.offsetMax = resetPos;
            }
        }
        else if(offsetDir == OffsetDirection.Right)
        {
            if (rectTrans.offsetMin.x >= 799.0f)
            {
                resetPos.x = -800.0f;
                rectTrans.offsetMin = resetPos;
                rectTrans.offsetMax = resetPos;
            }
            else
            {
                resetPos.x += 1.0f;
                rectTrans.offsetMin = resetPos;
                rectTrans.offsetMax = resetPos;
            }
        }
    }
}
