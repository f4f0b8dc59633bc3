/*
 * Covers the wish list, the product info screen and the shop catalogue reached from them. Helpers
 * start a returning user with chosen products already on the wish list, open it from the main menu
 * and tap rows through each row Text's Button. _openShop goes on through product info to the shop
 * and waits for the catalogue. Shop tests read prices and pages from the OcterItem tiles under the
 * page container, and persistence is checked by restarting against the same folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Foundation = "ID_Consumable_Foundation";

    static UIManager UI { get { return UIManager.Instance; } }

    static ProductDataItem _product(string id)
    {
        // Looks the ID up among tools first, then consumables, and gives null if neither holds it;
        // the cast gives both sides of ?? the type ProductDataItem.
        return (ProductDataItem)DataManager.Instance.Tools.GetTool(id) ?? DataManager.Instance.Consumables.GetConsumable(id);
    }

    /// <summary>Starts as a returning user with these products saved on the wish list, and opens the list from the menu.</summary>
    static void _openWishList(params string[] ids)
    {
        // The callback edits the data before the start, so the products are already listed when
        // the wish list opens.
        App.StartReturningUser(data => { foreach (var id in ids) data.UpdateWishList(_product(id), true); });
        UI.ShowMainMenu(false, false);
        UI.MainMenu.ShowWishlist();
        App.Run(0.5f);
    }

    /// <summary>
    /// Every Text under the list content counts as a row, and each row's Button sits on the same
    /// GameObject as its Text.
    /// </summary>
    static Text[] _rows() { return UI.WishList.Content.GetComponentsInChildren<Text>(); }

    /// <summary>Opens the shop of the wish list's first product from its info screen and waits for the catalogue.</summary>
    static void _openShop(string id)
    {
        _openWishList(id);
        // OnPointerClick(null) triggers the row's button without a pointer event, opening product
        // info for the first product.
        _rows()[0].GetComponent<Button>().OnPointerClick(null);
        UI.OcterCategory.ShowOcterPage();
        App.Run(0.5f);
    }

    static OcterItem[] _tiles() { return UI.Octer.PageContainer.GetComponentsInChildren<OcterItem>(); }

    static string[] _pagePrices() { return _tiles().Select(i => i.Price.text).ToArray(); }

    [Fact]
    public void WishListListsTheAddedProductsAndOpensOne()
    {
        _openWishList("ID_Tool_LipBrush", Foundation);
        Assert.Equal("Wish List", App.Screen);
        // Rows keep the order in which the products were added.
        Assert.Equal(new[] { "Lip Brush", "Liquid Foundation" }, _rows().Select(r => r.text));
        Assert.False(UI.WishList.EmptyMessage.activeSelf);

        _rows()[1].GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("Product Info", App.Screen);
        Assert.Equal("Liquid Foundation", UI.OcterCategory.Title.text);
        UI.OcterCategory.OnBack();
        UI.WishList.OnBack();
        Assert.Equal("Main Menu", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ProductInfoShowsTheProductAndSavesItsWishListState()
    {
        _openWishList(Foundation);
        _rows()[0].GetComponent<Button>().OnPointerClick(null);
        var info = UI.OcterCategory;
        Assert.Equal("A medium coverage foundation to even out the skin.", info.Description.text);
        Assert.NotNull(info.RenderImage.texture);
        Assert.True(info.AddButton.InWishlist);

        // Toggling the product off takes it off the list by the time Back returns, leaving the
        // empty message; the restart shows the removal was saved.
        info.ToggleWishlistAvailablity();
        Assert.False(info.AddButton.InWishlist);
        info.OnBack();
        App.Run(0.1f);
        Assert.Empty(_rows());
        Assert.True(UI.WishList.EmptyMessage.activeSelf);
        App.Start(freshFolder: false);
        Assert.Empty(UserData.Current.Data.GetWishList());

        // Product info opens straight from a WishListItem; toggling on adds the product and saves
        // it.
        UI.ShowOcterCategory(false, false, new WishListItem { DataItem = _product(Foundation) });
        UI.OcterCategory.ToggleWishlistAvailablity();
        Assert.True(UI.OcterCategory.AddButton.InWishlist);
        App.Start(freshFolder: false);
        Assert.Equal(Foundation, Assert.Single(UserData.Current.Data.GetWishList()).ID);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void WishListKeepsEachProductOnceAndRemovesIt()
    {
        // A duplicate add leaves one entry and moves Foundation after LashCurler, and removing an
        // absent product changes nothing.
        App.Start();
        var data = UserData.Current.Data;
        data.UpdateWishList(_product(Foundation), true);
        data.UpdateWishList(_product("ID_Tool_LashCurler"), true);
        data.UpdateWishList(_product(Foundation), true);
        Assert.Equal(new[] { "ID_Tool_LashCurler", Foundation }, data.GetWishList().Select(p => p.ID));
        data.UpdateWishList(_product("ID_Tool_LashCurler"), false);
        data.UpdateWishList(_product("ID_Tool_LashCurler"), false);
        Assert.Equal(Foundation, Assert.Single(data.GetWishList()).ID);
    }

    [Fact]
    public void ShopShowsTheCategoryInTheLowBandAfterLoading()
    {
        _openWishList(Foundation);
        _rows()[0].GetComponent<Button>().OnPointerClick(null);
        UI.OcterCategory.ShowOcterPage();
        Assert.Equal("Shopping", App.Screen);
        // The loading screen shows until the catalogue arrives. The shop opens on the lowest band,
        // where five products fit one page, so Next is hidden.
        Assert.True(UI.LoadScreen.gameObject.activeSelf);
        App.Run(0.5f);
        Assert.False(UI.LoadScreen.gameObject.activeSelf);
        Assert.Equal("£0 to £10", UI.Octer.PricePoint.text);
        Assert.Equal(new[] { "£4.99", "£6.50", "£7.99", "£8.99", "£9.50" }, _pagePrices());
        Assert.False(UI.Octer.NextPageBtn.gameObject.activeSelf);
        // A wide picture smaller than its tile grows to the tile's width.
        var tile = _tiles()[0];
        // FitToContainer grows a 100×50 image to the 200-wide tile and keeps its 2:1 shape, giving
        // 200×100.
        tile.ImageContainer.sizeDelta = new Vector2(200, 200);
        tile.ImageRect.sizeDelta = new Vector2(100, 50);
        tile.FitToContainer(tile.ImageRect);
        Assert.Equal(new Vector2(200, 100), tile.ImageRect.sizeDelta);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ShopPagesHoldEightProductsAndStopAtTheEnds()
    {
        _openShop(Foundation);
        var shop = UI.Octer;
        // Previous from £0 to £10 wraps round to the last band, £0 to £60.
        shop.PreviousPrice();
        App.Run(0.5f);
        Assert.Equal("£0 to £60", shop.PricePoint.text);
        Assert.Equal(8, _pagePrices().Length);
        Assert.False(shop.PreviousPageBtn.gameObject.activeSelf);
        Assert.True(shop.NextPageBtn.gameObject.activeSelf);
        // Pages hold eight, and the fourth page holds four, so this band lists 28 products.
        shop.NextPage();
        Assert.Equal("£14.99", _pagePrices()[0]);
        shop.NextPage();
        shop.NextPage();
        Assert.Equal(new[] { "£32.00", "£36.50", "£42.00", "£48.00" }, _pagePrices());
        Assert.False(shop.NextPageBtn.gameObject.activeSelf);
        Assert.True(shop.PreviousPageBtn.gameObject.activeSelf);
        // At the last page DisplayedPages holds indices 1 and 2; back on the first page, only one
        // OcterPage remains under the container.
        Assert.Equal(new[] { 1, 2 }, shop.DisplayedPages.Select(p => p.PageIndex).OrderBy(i => i));
        shop.PreviousPage();
        shop.PreviousPage();
        shop.PreviousPage();
        Assert.Equal("£4.99", _pagePrices()[0]);
        Assert.Single(shop.PageContainer.GetComponentsInChildren<OcterPage>());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void PriceBandsCycleAndStartAgainOnTheFirstPage()
    {
        _openShop(Foundation);
        var shop = UI.Octer;
        // Each band change reloads and starts on its first page; £10 to £25 has a second page of
        // two, so it lists ten products.
        shop.NextPrice();
        App.Run(0.5f);
        Assert.Equal("£10 to £25", shop.PricePoint.text);
        shop.NextPage();
        Assert.Equal(new[] { "£22.50", "£24.99" }, _pagePrices());
        shop.NextPrice();
        App.Run(0.5f);
        Assert.Equal("£25 to £60", shop.PricePoint.text);
        Assert.Equal(new[] { "£27.00", "£32.00", "£36.50", "£42.00", "£48.00" }, _pagePrices());
        shop.NextPrice();
        App.Run(0.5f);
        shop.NextPrice();
        App.Run(0.5f);
        Assert.Equal("£0 to £10", shop.PricePoint.text);
        // Previous moves backward through the same four bands.
        shop.PreviousPrice();
        App.Run(0.5f);
        shop.PreviousPrice();
        App.Run(0.5f);
        Assert.Equal("£25 to £60", shop.PricePoint.text);
        Assert.Equal(5, _pagePrices().Length);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AFailedCatalogueRequestGoesBackToTheWishList()
    {
        _openWishList(Foundation);
        // The catalogue has nothing for these IDs; the loading screen clears and the app falls
        // back to the wish list with its row still there.
        var range = new OcterPriceRange("0", "10");
        UI.ShowWishListOcter(false, true, new OcterCatagoryDataItem("OCT_None", "CAT_None", "Face", "None", range, range, range, range));
        Assert.True(UI.LoadScreen.gameObject.activeSelf);
        App.Run(0.5f);
        Assert.False(UI.LoadScreen.gameObject.activeSelf);
        Assert.Equal("Wish List", App.Screen);
        Assert.Single(_rows());
    }

    [Fact]
    public void ProductFocusShowsTheProductItsDescriptionAndBuysIt()
    {
        _openShop(Foundation);
        // The third tile opens the focus view after a load. A product on sale shows the sale
        // image, with the other price in SaleText and the current price in PriceText.
        _tiles()[2].ShowOcterFocus();
        Assert.True(UI.LoadScreen.gameObject.activeSelf);
        App.Run(0.5f);
        var focus = UI.OcterFocus;
        Assert.Equal("Shopping Focus", App.Screen);
        Assert.False(UI.LoadScreen.gameObject.activeSelf);
        Assert.True(focus.SaleImage.gameObject.activeSelf);
        Assert.Equal("£10.99", focus.SaleText.text);
        Assert.Equal("£7.99", focus.PriceText.text);
        Assert.Equal("Northbrook", focus.ProductManufacturer.text);
        Assert.Equal("Northbrook Dewy Skin Tint 30ml", focus.ProductName.text);
        Assert.NotNull(focus.ItemImage.texture);

        focus.OnDescription();
        Assert.Equal("Dewy Skin Tint 30ml by Northbrook.", focus.Description.Description.text);
        focus.Description.Close();
        Assert.False(focus.Description.gameObject.activeSelf);
        // Purchase opens the product's shop link, seen as an OpenURL line in the log; Back returns
        // to the same five-product page.
        focus.PurchaseItem();
        Assert.Contains("Application.OpenURL: https://www.example.com/octer/OCT_FND_03", Debug.Lines);
        focus.OnBack();
        App.Run(0.5f);
        Assert.Equal(5, _pagePrices().Length);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
