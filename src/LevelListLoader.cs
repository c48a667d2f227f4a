/*
 * Builds the level selection screen: pages of up to 16 level items inside a horizontal scroll
 * content, plus one page button per page wired to the scroll helper. Start sizes the content from
 * the page count and runs loadList, which loads the level records and the current level, then
 * creates one MapItem per level. The static loader reference lets MapItem read the sprites set
 * here.
 */
using LormeNix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelListLoader : MonoBehaviour
{
    /// <summary>
    /// Replaced by the saved list on each loadList, and indexed by level number minus one.
    /// </summary>
    public static List<LevelInfo> data = new List<LevelInfo>();

    public RectTransform scrollView;
    public RectTransform contentView;

    public GameObject pageButtonPrefab;
    public GameObject pageButtonRoot;
    public GameObject PagePrefab;
    public Image LevelItemPrefab;

    public Sprite star;
    public Sprite grayStar;
    public Sprite grayLevelItem;
    public Sprite currentLevelItem;

    const int perPageItemCount = 16;
    int levelCount;
    int pageCount;

    public static LevelListLoader loader;

    private void Awake()
    {
        loader = this;
    }

    void Start()
    {
        levelCount = GlobalInfo.LevelCount;
        pageCount = Mathf.CeilToInt( levelCount / perPageItemCount);

        var rect = contentView.sizeDelta;
        // Each page is one viewport wide, so 3 pages give content three viewport widths wide.
        rect.x = pageCount * scrollView.rect.width;
        contentView.sizeDelta = rect;

        StartCoroutine(loadList());
    }

    private IEnumerator loadList()
    {
        // 清除上一轮设置的数据
        {
            var pageChilds = contentView.childCount;
            for (int i = pageChilds - 1; i >= 0; i--)
            {
                Destroy(contentView.GetChild(i).gameObject);
            }
        }

        {
            var pbChilds = pageButtonRoot.transform.childCount;
            for (int i = pbChilds - 1; i >= 0; i--)
            {
                Destroy(pageButtonRoot.transform.GetChild(i).gameObject);
            }
        }

        ScrollRectHelper srh = scrollView.GetComponent<ScrollRectHelper>();
        srh.setPageCount(pageCount);

        int pageTotal = 0;
        int btnID = 0;
        // The first page and its button are created before the loop so item 0 has a parent. After
        // that, the loop only adds a page when the current one fills.
        var page = GameObject.Instantiate(PagePrefab);
        page.transform.SetParent(this.contentView, false);

        var btnGO = GameObject.Instantiate(pageButtonPrefab);
        btnGO.transform.SetParent(pageButtonRoot.transform, false);
        btnGO.GetComponent<PageButton>().helper = srh;
        btnGO.GetComponent<PageButton>().targetPageID = btnID;

        // 第一次先加载数据
        PlayerUtils pu = new PlayerUtils();
        data = pu.Load();
        int curLevel = pu.getCurrentLevel();
        for (int i = 0; i < levelCount; i++)
        {
            // pageTotal counts the items on the current page. When it reaches 16, the 17th level
            // (i = 16) starts page two with button ID 1.
            if (pageTotal > perPageItemCount-1)
            {
                pageTotal = 0;
                btnID++;
                page = GameObject.Instantiate(PagePrefab);
                page.transform.SetParent(this.contentView,false);

                btnGO = GameObject.Instantiate(pageButtonPrefab);
                btnGO.transform.SetParent(pageButtonRoot.transform, false);
                btnGO.GetComponent<PageButton>().helper = srh;
                btnGO.GetComponent<PageButton>().targetPageID = btnID;
            }
            pageTotal++;

            var item = GameObject.Instantiate(LevelItemPrefab);
            item.transform.SetParent(page.transform, false);
            item.transform.localPosition = new Vector3(0, 0, 0);

            MapItem map = item.GetComponent<MapItem>();
            map.li = data[i];
            // curLevel is 1-based, so level index 0 is the current one when curLevel is 1.
            map.isCurrent = (i+1) == curLevel;
            map.setMapInfo();
        }
        yield return null;
    }


}
