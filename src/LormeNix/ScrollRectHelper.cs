/*
 * Snaps a horizontal ScrollRect to whole pages. Page n of pageCount sits at normalized position n
 * / (pageCount - 1). The drag callbacks pause snapping, OnEndDrag picks a page from the drag
 * direction, and gotoPage sets the target that Update eases toward each frame until it is within
 * 0.0001.
 */
using LormeNix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LormeNix
{
    public class ScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        const float Smooth_Time = 0.05f;
        /// <summary>
        /// Normalized target position, used only once needMove is set by gotoPage.
        /// </summary>
        private float targetPos = 1;
        private bool inDrag = false;
        private bool needMove = false;
        private int pageCount;

        public ScrollRect sRect;
        private float startPos;

        void Start()
        {
            // setPageCount can replace this child-based count.
            pageCount = sRect.content.childCount;
        }

        public void setPageCount(int count)
        {
            this.pageCount = count;
        }

        // Update is called once per frame
        void Update()
        {
            if (inDrag)
            {
                return;
            }

            if (needMove)
            {
                // Stops once the position is close enough, so Update does nothing until the next
                // gotoPage.
                if ( Mathf.Abs( sRect.horizontalNormalizedPosition - targetPos) < 0.0001)
                {
                    needMove = false;
                    return;
                }

                float velocity = 0;
                sRect.horizontalNormalizedPosition = Mathf.SmoothDamp(sRect.horizontalNormalizedPosition,
                    targetPos, ref velocity, Smooth_Time);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            inDrag = true;
            startPos = sRect.horizontalNormalizedPosition;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            var pos = sRect.horizontalNormalizedPosition;
            // Example with 4 pages: ending at 0.4 gives 1.2. Dragging toward higher positions
            // rounds up to page 2 (target 0.667); otherwise it rounds down to page 1 (target
            // 0.333).
            var normalPos = pos * (pageCount - 1);
            float targetPage = 0;
            if (pos > startPos)
            {
                targetPage = Mathf.Ceil(normalPos);
                if(targetPage > pageCount -1)
                {
                    targetPage = pageCount - 1;
                }
            }
            else
            {
                targetPage = Mathf.Floor(normalPos);
                if(targetPage < 0)
                {
                    targetPage = 0;
                }
            }
            gotoPage(targetPage);
        }

        public void gotoPage(float nextPage)
        {
            targetPos = nextPage / (pageCount - 1);
            // Also clears inDrag, which lets Update resume movement when this is called from
            // outside OnEndDrag.
            inDrag = false;
            needMove = true;
        }

        private int getCurrentPage()
        {
            // Rounds to the nearest page, and the next and previous methods clamp the result to
            // 0..pageCount-1.
            var pos = sRect.horizontalNormalizedPosition;
            var normalPos = pos * (pageCount - 1);
            return Mathf.RoundToInt( normalPos );
        }

        public void goNextPage()
        {
            var nextPage = getCurrentPage() +1;
            if (nextPage > pageCount - 1)
            {
                nextPage = pageCount - 1;
            }
            gotoPage(nextPage);
        }

        public void goPrevPage()
        {
            var nextPage = getCurrentPage() - 1;
            if (nextPage < 0)
            {
                nextPage = 0;
            }
            gotoPage(nextPage);
        }


    }
}
