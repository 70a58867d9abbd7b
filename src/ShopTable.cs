/*
 * Builds a static shop catalogue from the tab-separated "shop" table and answers lookups over it.
 * Load must run before the other methods, because they all read the types array it fills. Marker
 * rows split the items into pages, and getTypes keeps one entry per normalised name for a page.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopTable : TableBase
{
    public static ShopType[] types;
    private static string pageTag = "page:";
    public static string startPage = string.Empty;

    /// <summary>
    /// A missing key counts as 0 rather than throwing.
    /// </summary>
    public static int getCount(Dictionary<string, int> pParams, string pName)
    {
        if (!pParams.ContainsKey(pName)) return 0;
        return pParams[pName];
    }
    public static bool IsShopItemExist(string itemName, string pageName)
    {
        // Linear scan with exact, case-sensitive matches on both name and page, unlike the
        // normalised names used by getTypes.
        for (int i = 0; i < types.Length; ++i)
        {
            if (types[i].name == itemName && types[i].page == pageName) return true;
        }

        return false;
    }

    public static Dictionary<string, int> nowAvail(int pLevel)
    {
        Dictionary<string, int> res = new Dictionary<string, int>();
        foreach (ShopType type in types)
        {
            // Only types whose minimum level equals pLevel exactly are reported, and a later type
            // with the same name overwrites an earlier one; maxCount 10 with ExMaxCount 3 gives 7.
            if (type.minLevel() == pLevel)
            {
                if (type.ExMaxCount() == 0) res[type.name] = 0;
                else
                {
                    res[type.name] = type.maxCount - type.ExMaxCount();
                }
            }
        }
        return res;
    }

    public static Dictionary<string, ShopType> getTypes(Dictionary<string, int> pParams, string pPage)
    {
        Dictionary<string, ShopType> res = new Dictionary<string, ShopType>();
        // Writes into the caller's dictionary, so pParams keeps the LEVEL entry after the call.
        pParams["LEVEL"] = Player.instance.level;
        foreach (ShopType type in types)
        {
            if (type.page != pPage) continue;
            // Upper-casing and trimming make "Apple " and "apple" compete for one slot.
            string name = type.name.ToUpper().Trim();
            disableType status = type.checkConditions(pParams);

            // The first type seen for a name is kept. It is replaced only while the kept one has a
            // non-null status, and only by a type whose status is null, or none where the kept
            // status is not none.
            if (!res.ContainsKey(name) || res[name].disabled != null)
            {
                if (!res.ContainsKey(name))
                {
                    res[name] = type;
                    type.disabled = status;
                }
                else if (status == null || (status.type == disableTypes.none && res[name].disabled.type != disableTypes.none))
                {
                    res[name] = type;
                    type.disabled = status;
                }
            }
        }
        return res;
    }

    public static void Load()
    {
        string page = string.Empty;
        ArrayList lines = new ArrayList();
        
        Table table = Tables.GetTable("shop");
        
        lines.Clear();
        Hashtable pars = new Hashtable();
        foreach (string line in table.lines)
        {
            string[] cells = line.Split('\t');
            string name = cells[0];
            if (name == string.Empty) continue;
            
            // заголовок таблицы товаров
            if (name == "name")
            {
                // Maps each column heading to its index; Hashtable.Add throws on a repeated
                // heading or a second header row.
                for (int i = 0; i < cells.Length; ++i) pars.Add(cells[i], i);
                continue;
            }
            
            // страница магаза
            int pageIndex = name.IndexOf(pageTag);
            // The marker may sit anywhere in the first cell, and the trimmed text after it becomes
            // the page for all following items. Items before any marker get an empty page, and
            // startPage is set only while it is still empty.
            if (pageIndex > -1)
            {
                pageIndex += pageTag.Length;
                page = name.Substring(pageIndex, name.Length - pageIndex).Trim();
                if (startPage == string.Empty) startPage = page;
                continue;
            }
            
            // обычный товар
            
            ShopType pr = new ShopType();
            pr.name = name;
            pr.page = page;
            pr.price = GetCell(cells, pars["price"], string.Empty);
            pr.init(GetCell(cells, pars["condition"], string.Empty));
            lines.Add(pr);
        }
        
        // сохранение
        types = new ShopType[lines.Count];
        for (int i = 0; i < lines.Count; ++i)
            types[i] = lines[i] as ShopType;
    }
}
