using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The card gallery: buttons for the hearts, diamonds, spades, clovers and jokers (the
    /// script sets their art), and the zoom overlay with its OFF button.</summary>
    public static void Collection_1()
    {
        Collection_1 collection = Add<Collection_1>("Collection_1");
        collection.Card1 = Row("Card1", 13);
        collection.Card2 = Row("Card2", 13);
        collection.Card3 = Row("Card3", 13);
        collection.Card4 = Row("Card4", 13);
        collection.Card5 = Row("Card5", 2);

        collection.ZoomCard1 = Img("ZoomCard1", null, Art("Zoom")).gameObject;
        Btn("OFF", collection.ZoomCard1.transform, collection.OFF, Art("OFF"));
        collection.ZoomCard2 = Img("ZoomCard2", collection.ZoomCard1.transform).gameObject;
    }

    static Button[] Row(string field, int count) =>
        Enumerable.Range(0, count).Select(i => Btn(field + "[" + i + "]", null)).ToArray();
}
