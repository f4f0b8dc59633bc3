// Stand-in for the Octer product catalogue web service client (Octer, OcterData, OcterProduct,
// OcterProductData). A small working replacement: it answers from the catalogue kept in
// stubs/Octer/catalogue.json (embedded in the assembly), filtered by category and price band, up to the
// count asked. Answers come on the next frame, as a web request's would. Images are a blank placeholder
// file (Octer/placeholder.png next to the assembly), given as file:// URLs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class Octer : MonoBehaviour
{
    static Octer _instance;
    static List<Entry> _catalogue;

    /// <summary>The client, on a GameObject of its own kept across scenes; made again if destroyed.</summary>
    public static Octer Instance
    {
        get
        {
            if (!_instance)
            {
                var go = new GameObject("Octer");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<Octer>();
            }
            return _instance;
        }
    }

    /// <summary>Products of the category priced within [min, max], up to
    /// count, in catalogue order. onFail if the catalogue does not hold the category.</summary>
    public void RequestProducts(Action<OcterData> onSuccess, Action onFail, string categoryId, float min, float max, string[] brands, int count)
    {
        var catalogue = _load();
        if (!catalogue.Any(e => e.Category == categoryId))
        {
            StartCoroutine(_answer(onFail));
            return;
        }
        var products = catalogue
            .Where(e => e.Category == categoryId && e.Product.Price >= min && e.Product.Price <= max)
            .Take(Math.Max(count, 0))
            .Select(e => new OcterProduct(e.Product))
            .ToList();
        StartCoroutine(_answer(() => onSuccess(new OcterData(products))));
    }

    /// <summary>Fills in the product's OcterProductData and answers with the same product; onFail if the
    /// catalogue does not hold it.</summary>
    public void RequestProductImages(Action<OcterProduct> onSuccess, Action onFail, OcterProduct product)
    {
        var entry = product == null ? null : _load().FirstOrDefault(e => e.Product.Id == product.ProductId);
        if (entry == null)
        {
            StartCoroutine(_answer(onFail));
            return;
        }
        var p = entry.Product;
        product.OcterProductData = new OcterProductData(p.Description, PlaceholderUrl, p.Brand, p.Name);
        StartCoroutine(_answer(() => onSuccess(product)));
    }

    IEnumerator _answer(Action callback)
    {
        yield return null;
        if (callback != null) callback();
    }

    internal static string PlaceholderUrl
    {
        get { return "file://" + Path.Combine(AppContext.BaseDirectory, "Octer", "placeholder.png"); }
    }

    static List<Entry> _load()
    {
        if (_catalogue != null) return _catalogue;
        using (var stream = typeof(Octer).Assembly.GetManifestResourceStream("Octer.catalogue.json"))
        {
            var file = JsonSerializer.Deserialize<CatalogueFile>(stream, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            _catalogue = file.Categories.SelectMany(c => c.Products.Select(p => new Entry { Category = c.Id, Product = p })).ToList();
        }
        return _catalogue;
    }

    sealed class Entry
    {
        public string Category;
        public CatalogueProduct Product;
    }

    sealed class CatalogueFile
    {
        public List<CatalogueCategory> Categories { get; set; }
    }

    sealed class CatalogueCategory
    {
        public string Id { get; set; }
        public List<CatalogueProduct> Products { get; set; }
    }
}

/// <summary>One product of catalogue.json.</summary>
internal sealed class CatalogueProduct
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Brand { get; set; }
    public float Price { get; set; }
    public float ListPrice { get; set; }
    public string Description { get; set; }
}

/// <summary>The answer to RequestProducts.</summary>
public class OcterData
{
    internal OcterData(List<OcterProduct> products) { Products = products; }
    public List<OcterProduct> Products { get; private set; }
}

public class OcterProduct
{
    internal OcterProduct(CatalogueProduct p)
    {
        ProductId = p.Id;
        Price = p.Price;
        ListPrice = p.ListPrice;
        ImageUrl = Octer.PlaceholderUrl;
        BuyUrl = "https://www.example.com/octer/" + p.Id;
    }

    public string ProductId { get; private set; }
    public float Price { get; private set; }
    /// <summary>The price before a sale; the same as Price when not on sale.</summary>
    public float ListPrice { get; private set; }
    public string ImageUrl { get; private set; }
    public string BuyUrl { get; private set; }
    public bool OnSale { get { return Price < ListPrice; } }

    /// <summary>Null until RequestProductImages has answered for this product.</summary>
    public OcterProductData OcterProductData { get; internal set; }

    /// <summary>The price now, e.g. "£12.50".</summary>
    public string GetPriceString() { return _format(Price); }

    /// <summary>The list price (before any sale), e.g. "£15.99".</summary>
    public string GetPriceListString() { return _format(ListPrice); }

    static string _format(float price) { return "£" + price.ToString("0.00", CultureInfo.InvariantCulture); }
}

public class OcterProductData
{
    internal OcterProductData(string productDesc, string webMainUrl, string brandName, string storeName)
    {
        ProductDesc = productDesc;
        WebMainURL = webMainUrl;
        BrandName = brandName;
        StoreName = storeName;
    }

    public string ProductDesc { get; private set; }
    /// <summary>The main image's URL.</summary>
    public string WebMainURL { get; private set; }
    public string BrandName { get; private set; }
    /// <summary>The product's name as the store lists it.</summary>
    public string StoreName { get; private set; }
}
