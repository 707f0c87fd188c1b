/*
 * An item record: key, unlocked flag, money, paint color and icon name; Scenes registers the icon
 * name as Icon/ plus the name.
 */
using UnityEngine;

namespace GameDataEditor
{
    public class GDEItemData
    {
        public string Key;
        public bool isunlcok;
        public int money;
        public Color paintcolor;
        public string icon;
    }
}
