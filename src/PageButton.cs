/*
 * Jumps the linked ScrollRectHelper to this button's page index.
 */
using LormeNix;
using UnityEngine;

public class PageButton : MonoBehaviour
{
    public ScrollRectHelper helper;
    public int targetPageID;

    public void showPage()
    {
        helper.gotoPage(targetPageID);
    }
}
