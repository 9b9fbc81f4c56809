/*
 * Builds a horizontally scrolling chapter list. Start takes the chapters from LevelManager, sizes
 * the scroll content from their count, spawns one element per chapter spaced one cell apart, and
 * wires each click to open that chapter's level list by its 1-based ordinal. It then scrolls to
 * the current chapter. The back button calls GoBack, and its listeners are removed on destroy.
 */
using System.Collections.Generic;
using DG.Tweening;
using Dispatch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 章节列表界面
/// </summary>
public class ChapterListController : SceneBaseController
{
    #region 常量配置
    [SerializeField] protected Button backButton;
    [SerializeField] protected ScrollRect scrollRect;
    [SerializeField] protected ChapterElement chapterPrefab;

    /// <summary>
    /// 章节之间的间隔
    /// </summary>
    float spacing = 110f;
    #endregion

    #region 缓存池
    /// <summary>
    /// 所有的章节板块
    /// </summary>
    private List<ChapterElement> allElements;
    #endregion

    #region 信息变量
    /// <summary>
    /// 滑动视野的横向大小(宽度)
    /// </summary>
    float viewSize;

    /// <summary>
    /// 单个章节方块的大小
    /// </summary>
    float itemSize;

    /// <summary>
    /// 章节数量
    /// </summary>
    int totalCount;
    #endregion

    #region 生命周期
    private void OnDestroy()
    {
        backButton.onClick.RemoveAllListeners();
    }

    // Start is called before the first frame update
    void Start()
    {
        //绑定退出按钮
        backButton.onClick.AddListener(OnBackClicked);


        itemSize = chapterPrefab.myTransform.sizeDelta.x;//单个章节的宽度

        //生成遍历的顺序表
        List<ChapterInfo> _serialList = LevelManager.Instance.GetAllChapters();

        totalCount = _serialList.Count;


        // Distance between the first and last element positions; e.g. 5 chapters, itemSize 200,
        // spacing 110 gives 4 × 310 = 1240.
        viewSize = (totalCount - 1) * GetCellWidth();//总宽度
        // Content width adds one and a half item widths beyond viewSize.
        scrollRect.content.sizeDelta = new Vector2((viewSize + itemSize * 1.5f), scrollRect.content.sizeDelta.y);

        //放置滑动板块
        allElements = new List<ChapterElement>();
        for (int i = 0; i < totalCount; i++)
        {
            ChapterElement _e = Instantiate(chapterPrefab);
            _e.myTransform.SetParent(scrollRect.content, false);
            // Positions start at -(viewSize + itemSize) / 2 and step one cell each; with the
            // numbers above, the first sits at -720 and the last at 520.
            _e.myTransform.anchoredPosition =
                new Vector2(i * GetCellWidth() - (viewSize + itemSize) * 0.5f, _e.myTransform.anchoredPosition.y);
            _e.SetInfo(_serialList[i]);

            // A per-iteration copy, because the lambda would otherwise capture the shared loop
            // variable i.
            int _ordinal = i + 1;
            _e.RegisterClickListener(() => OnElementClicked(_ordinal));

            allElements.Add(_e);
        }

        //滑到当前章节
        ScrollToLevel(GameRecord.CurrentChapterOrdinal);
    }

    /// <summary>
    /// 滑动到目标章节
    /// </summary>
    private void ScrollToLevel(int chapterOrdinal)
    {
        Vector2 _v = scrollRect.content.anchoredPosition;
        // Ordinal 1 gives viewSize / 2, and each later chapter shifts the content left one cell;
        // ordinal 3 above gives 620 - 620 = 0.
        _v.x = viewSize * 0.5f - (chapterOrdinal - 1) * GetCellWidth();
        scrollRect.content.anchoredPosition = _v;
    }

    /// <summary>
    /// 返回单个章节所占据的空间的宽度
    /// </summary>
    private float GetCellWidth()
    {
        return itemSize + spacing;
    }
    #endregion

    #region 响应事件
    private void OnElementClicked(int chapterOrdinal)
    {
        SceneNavigator.GotoLevelList(chapterOrdinal);
    }

    private void OnBackClicked()
    {
        GoBack();
    }

    #endregion
}
