/*
 * A shopping screen that pages through one category's products within a chosen price band.
 * _setData takes the category, resets the page when the category changes and calls SetPricePoint.
 * SetPricePoint clears the pages, shows a load screen and asks Octer for products in the band's
 * range. _onOcterData splits the result into pages of eight and displays them. At most three pages
 * exist at once: the current page sits in the visible container, and its neighbours wait in a
 * preload container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIOcter : UIBase
{
    public List<OcterPage> DisplayedPages = new List<OcterPage>();  
    public List<List<OcterProduct>> PageData;
    public GameObject OcterPageTemplate;
    public RectTransform PageContainer;
    public Text PricePoint;
    public EPricePoint CurrentEPricePoint;
  
    public Button PreviousPageBtn;
    public Button NextPageBtn;
    public RectTransform PreloadContainer;

    /// <summary>
    /// This is the lowest page kept loaded: one before the current page, but never below 0. For
    /// example, current 3 gives 2 and current 0 gives 0.
    /// </summary>
    public int MinPageIndex { get { return ((_currentPageIndex - 1) >= 0) ? _currentPageIndex - 1 : 0; } }
    /// <summary>
    /// This is the highest page kept loaded: one after the current page, capped at the last page.
    /// With 3 pages and current 2 it gives 2; with no pages it gives -1.
    /// </summary>
    public int MaxPageIndex { get { return ((_currentPageIndex + 1) >= PageData.Count ) ? PageData.Count -1 : _currentPageIndex + 1; } }

    /// <summary>
    /// NextPrice and PreviousPrice step through these values as integers, so the order matters and
    /// All (3) has to stay last.
    /// </summary>
    public enum EPricePoint
    {
        Low = 0,
        Medium = 1,
        High = 2,
        All = 3,
    }

    private OcterData _data;
    private OcterCatagoryDataItem _octer;

    private OcterPage _lastPage;
    private OcterPage _currentPage;

    private string _previousCatID;
    private string _currentCatID;

    private int _currentPageIndex = 0;
    private int _priceIndex = 0;

    /// <summary>
    /// NextPrice increments while the index is below this value, so it reaches 3 (All) and then
    /// wraps to 0.
    /// </summary>
    private const int _totalPricePoints = 3;
    /// <summary>
    /// This is the page size _setupData uses to split the products.
    /// </summary>
    private const int _itemsPerPage = 8;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_SHOPPING;
    }

    /// <summary>
    /// The index is clamped to the last page, so pressing on the last page redraws the same page;
    /// with no pages it stays on the first.
    /// </summary>
    public void NextPage()
    {
        _currentPageIndex++;

        if (_currentPageIndex > PageData.Count - 1)
        {
            _currentPageIndex = Mathf.Max(PageData.Count -1, 0);
        }

       _displayProducts();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT, GetScreenName());

    }

    public void PreviousPage()
    {
        _currentPageIndex--;

        if (_currentPageIndex < 0)
        {
            _currentPageIndex = 0;
        }

        _displayProducts();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void HandleButtons()
    {
        // Previous is hidden on the first page and Next on the last. With no page data the last
        // index is -1, so Next stays visible.
        PreviousPageBtn.gameObject.SetActive(_currentPageIndex != 0);
        NextPageBtn.gameObject.SetActive(_currentPageIndex != PageData.Count - 1);
    }

    public void NextPrice()
    {
        if(_priceIndex < _totalPricePoints)
        {
            _priceIndex++;
        }
        else
        {
            _priceIndex = 0;
        }
        // Any price change returns to the first page, because the pages are rebuilt for the new
        // band.
        _currentPageIndex = 0;
        SetPricePoint((EPricePoint)_priceIndex);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PRICE_POINT, GetScreenName());
    }

    public void PreviousPrice()
    {
        if (_priceIndex > 0)
        {
            _priceIndex--;
        }
        else
        {
            _priceIndex = (int)EPricePoint.All;
        }
        _currentPageIndex = 0;
        SetPricePoint((EPricePoint)_priceIndex);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PRICE_POINT, GetScreenName());
    }

    public void SetPricePoint(EPricePoint point)
    {
        // These defaults stay only if the enum holds a value outside the four cases.
        float min = 0;
        float max = 999;
        CurrentEPricePoint = point;

        // Old pages are destroyed before the request, so nothing from the previous band remains
        // while loading.
        _clean();

        switch (CurrentEPricePoint)
        {
            case EPricePoint.Low:
                min = _octer.Low.Min;
                max = _octer.Low.Max;
                break;
            case EPricePoint.Medium:
                min = _octer.Mid.Min;
                max = _octer.Mid.Max;
                break;
            case EPricePoint.High:
                min = _octer.High.Min;
                max = _octer.High.Max;
                break;
            case EPricePoint.All:
                min = _octer.All.Min;
                max = _octer.All.Max;
                break;
        }

        _requestProducts(_octer.CatatoryID, min, max);
        // For example, a band of 10 to 50 shows "£10 to £50".
        PricePoint.text = "£" +  min.ToString() + " to " + "£" +max.ToString();
    }

    public void OnBack()
    {
        UIManager.Instance.ShowPrevious();
    }

    public void HandlePageChange()
    {
        // The previous current page becomes the last page. The page matching _currentPageIndex, if
        // one exists, becomes current.
        if (_currentPage != null)
        {
            _lastPage = _currentPage;
        }

        _currentPage = DisplayedPages.FirstOrDefault(page => page.PageIndex == _currentPageIndex);

        //Start Move Last Page

        if (_lastPage != null)
        {
            // When the index did not change, the last and current page are the same object. Moving
            // it out first and back in afterwards keeps it visible.
            _lastPage.transform.SetParent(PreloadContainer);
            // This zeroes the world position, unlike new pages, which are placed by local
            // position.
            _lastPage.transform.position = Vector3.zero;
        }

        //Start Move Current Page
        if (_currentPage != null)
        {
            _currentPage.transform.SetParent(PageContainer);
        }
    }

    public void PreloadPages()
    {
        //Clean Last pages
        foreach (OcterPage page in DisplayedPages)
        {
            // Destroys every page outside the window of neighbours. For example, current 4 keeps
            // pages 3, 4 and 5.
            if (page.PageIndex < MinPageIndex)
            {
                Destroy(page.gameObject);
            }

            if (page.PageIndex > MaxPageIndex)
            {
                Destroy(page.gameObject);
            }
        }

        // Entries are removed after the loop, because changing a list inside foreach over it
        // throws.
        DisplayedPages.RemoveAll(page => page.PageIndex < MinPageIndex);
        DisplayedPages.RemoveAll(page => page.PageIndex > MaxPageIndex);

        //Pre load next pages
        for (int i = MinPageIndex; i <= MaxPageIndex; i++)
        {
            // Only missing indices are built, so neighbours kept from the previous page are
            // reused.
            if (!DisplayedPages.Any(page => page.PageIndex == i))
            {
                // With no page data MaxPageIndex is -1, so the loop never runs and no page is
                // built.
                var p = DrawOcterPage(i, PreloadContainer);
                DisplayedPages.Add(p);
            }

        }

        

       
    }

    protected override void _onShow()
    {
        base._onShow();
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        _octer = args[0] as OcterCatagoryDataItem;

        // The preload container takes the visible container's size, so pages built there lay out
        // the same way once they are moved in.
        PreloadContainer.sizeDelta = new Vector2(PageContainer.rect.width, PageContainer.rect.height);

        // _currentCatID starts null, not empty, so the first call also copies it. The page resets
        // only when the category ID differs from the previous one.
        if(_currentCatID != string.Empty)
        {
            _previousCatID = _currentCatID;
        }

        _currentCatID = _octer.CatatoryID;

        if (_previousCatID != _currentCatID)
        {
            _currentPageIndex = 0;
        }

        // The current price band carries over to the new category, and calling this starts a fresh
        // product request.
        SetPricePoint(CurrentEPricePoint);
    }

    private void _requestProducts(string id, float min, float max)
    {
        UIManager.Instance.LoadScreen.Show();

        // The result arrives in _onOcterData, or _onFail on failure; both close the load screen.
        Octer.Instance.RequestProducts(_onOcterData, _onFail, id, min, max, null, 1000);
    }

    private void _onOcterData(OcterData data)
    {
        UIManager.Instance.LoadScreen.Hide();

        _data = data;
        _setupData();
        _displayProducts();
    }

    private void _setupData()
    {
        // Each call rebuilds PageData from the latest response.
        PageData = new List<List<OcterProduct>>();

        var products = _data.Products.ToList();

        List<OcterProduct> sublist = new List<OcterProduct>();

        for (int i = 0; i < products.Count; i++)
        {
            var product = products[i];

            // A full sublist is closed before the next product is added, and the final sublist is
            // added after the last product. For example, 17 products give pages of 8, 8 and 1, and
            // 16 give two full pages. No products give no pages.
            if (sublist.Count == _itemsPerPage)
            {
                PageData.Add(sublist);
                sublist = new List<OcterProduct>();
            }

            sublist.Add(product);
            if (i == products.Count - 1)
            {
                PageData.Add(sublist);
                sublist = new List<OcterProduct>();
            }
        }
    }



    private void _displayProducts()
    {
        // The page window is rebuilt before the visible page swaps, so the page for the new index
        // exists. The buttons update last because they read that index.
        PreloadPages();
        HandlePageChange();
        HandleButtons();
    }

    private OcterPage DrawOcterPage(int pageIndex, RectTransform container)
    {
        OcterPage page = GetNewOcterPage(pageIndex,container);

        // PageData must have an entry at pageIndex; PreloadPages passes only indices within
        // MinPageIndex..MaxPageIndex.
        page.InitData(pageIndex, PageData[pageIndex]);
        
        page.InitPage();

        return page;
    }

    private OcterPage GetNewOcterPage(int pageIndex, RectTransform container)
    {
        GameObject newPage = Instantiate(OcterPageTemplate);
        newPage.SetActive(true);
        newPage.transform.SetParent(container);
        newPage.transform.localScale = Vector3.one;
        newPage.transform.localPosition = Vector3.zero;
        var newPanel = newPage.GetComponent<OcterPage>();
        newPanel.PageIndex = pageIndex;
        return newPanel;
    }

    private void _clean()
    {
        foreach (OcterPage page in DisplayedPages)
        {
            Destroy(page.gameObject);
        }

        // The destroyed objects are removed from the scene at the end of the frame; the list is
        // replaced now.
        DisplayedPages = new List<OcterPage>();
    }

    private void _onFail()
    {
        UIManager.Instance.LoadScreen.Hide();
        // A failed request closes the load screen and opens the wishlist screen instead.
        UIManager.Instance.ShowWishList(false, false);
    }
}
