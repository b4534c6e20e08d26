// Stand-in for Android.Views.IMenu, IMenuItem and MenuInflater (Mono.Android): options menus read from Resources/menu/NAME.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Android.Views
{
    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
    }

    // The menu the stand-in hands to OnCreateOptionsMenu.
    public class SimpleMenu : Java.Lang.Object, IMenu
    {
        readonly List<IMenuItem> items = new List<IMenuItem>();

        public int Size()
        {
            return items.Count;
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public IMenuItem FindItem(int id)
        {
            return items.Find(i => i.ItemId == id);
        }

        public IMenuItem Add(int itemId, string title)
        {
            var item = new SimpleMenuItem(itemId, title);
            items.Add(item);
            return item;
        }
    }

    public class SimpleMenuItem : Java.Lang.Object, IMenuItem
    {
        public SimpleMenuItem(int itemId, string title)
        {
            ItemId = itemId;
            Title = title;
        }

        public int ItemId { get; }
        public string Title { get; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public MenuInflater(Android.Content.Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            string name = Android.StandIn.Phone.ResourceName(menuRes);
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "menu", name.Substring(name.IndexOf('/') + 1) + ".xml");
            // Android's MenuInflater fills any menu; this cast needs a SimpleMenu and throws
            // InvalidCastException for any other IMenu.
            var target = (SimpleMenu)menu;
            // Descendants also finds items inside a nested menu, so submenu items join this flat
            // list, where Android builds them into a submenu.
            foreach (XElement item in XDocument.Load(path).Descendants("item"))
            {
                string id = (string)item.Attribute(AndroidNs + "id");
                string title = (string)item.Attribute(AndroidNs + "title") ?? "";
                target.Add(Android.StandIn.Phone.ResourceId("id", id.Substring(id.IndexOf('/') + 1)), LayoutInflater.ResolveString(title));
            }
        }
    }
}
