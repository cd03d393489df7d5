/*
 * Keeps card set names, an ID with long and short names each, in insertion order, sorts them by ID
 * on request and finds them by ID.
 */
using System.Collections.Generic;

namespace Wizard
{
    public class CardSetName
    {
        public CardSetName(string id, string longName, string shortName)
        {
            ID = id;
            LongName = longName;
            ShortName = shortName;
        }

        public string ID { get; private set; }
        public string LongName { get; private set; }
        public string ShortName { get; private set; }
    }

    public class CardSetNameMgr
    {
        List<CardSetName> _list = new List<CardSetName>();
        static System.Comparison<CardSetName> dis;

        public void Add(CardSetName cardSetName)
        {
            _list.Add(cardSetName);
        }

        public void SortById()
        {
            // string.CompareTo uses the current culture, so the order can differ from a plain
            // ordinal one.
            _list.Sort((a, b) => { return a.ID.CompareTo(b.ID); });
        }

        public List<CardSetName> GetList()
        {
            return _list;
        }

        public CardSetName Get(string id)
        {
            // Returns the first match in current list order, or null for an unknown ID.
            CardSetName result = _list.Find(x => x.ID == id);
            return result;
        }
    }
}
