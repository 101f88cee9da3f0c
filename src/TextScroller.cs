/*
 * Shows one help page at a time in three text fields, and ScrollPage steps through the list,
 * wrapping past either end. The counter reads one-based, for example 2/5.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[System.Serializable]
public struct HelpPage
{
    public string title;
    [TextArea(9, 9)] public string text;
}

public class TextScroller : MonoBehaviour
{
    [Header("Setup")]
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text helpText;
    [SerializeField] private TMP_Text pageText;

    [Header("Help")]
    [SerializeField, NonReorderable] private List<HelpPage> helpPages = new List<HelpPage>();

    private int currentPage;
    private int pageCount { get { return helpPages.Count; } }

    private void Awake()
    {
        currentPage = 0;

        SetPage(currentPage);
    }

    public void ScrollPage(bool forward)
    {
        currentPage += forward ? 1 : -1;

        // With 3 pages, forward from index 2 wraps to 0 and back from 0 wraps to 2.
        if (currentPage >= pageCount) { currentPage = 0; }
        if (currentPage < 0) { currentPage = pageCount - 1; }

        SetPage(currentPage);
    }

    private void SetPage(int pageIndex)
    {
        // An empty list leaves all three texts unchanged.
        if (helpPages.Count <= 0) { return; }
        // The clamp keeps any index passed in within the list.
        pageIndex = Mathf.Clamp(pageIndex, 0, pageCount - 1);

        HelpPage newPage = helpPages[pageIndex];

        titleText.text = newPage.title;
        helpText.text = newPage.text;
        pageText.text = $"{pageIndex + 1}/{pageCount}";
    }
}
