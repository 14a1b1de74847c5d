/*
 * Builds the shop: price and money labels, four pack buttons on a movable panel, the Buy1 overlay
 * with its close button, Buy2 and card image, and four pack prefabs, each made of a top and a
 * bottom image.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The pack shop: price and money, four packs (heart, diamond, spade, clover) and the
    /// overlay where a bought pack opens onto its card.</summary>
    public static void Shop_1()
    {
        Shop_1 shop = Add<Shop_1>("Shop_1");
        shop.priceText = Text("priceText", null);
        shop.moneyText = Text("moneyText", null);

        string[] suits = { "Heart", "Diamond", "Spade", "Clover" };
        shop.handMovePanel = (RectTransform)Obj("handMovePanel").transform;
        shop.Puck = suits.Select((suit, i) => Btn("Puck[" + i + "]", shop.handMovePanel, null, Art(suit + "Pack"))).ToArray();

        shop.Buy1 = Img("Buy1", null, Art("Buy")).gameObject;
        Btn("FadeOutBuy1", shop.Buy1.transform, shop.FadeOutBuy1);
        shop.Buy2 = Obj("Buy2", shop.Buy1.transform).transform;
        shop.Card1 = Img("Card1", shop.Buy1.transform).gameObject;

        // Index i is the same suit in Puck and cardPackPrefabs; Engine.Prefab takes each pack out
        // of the scene, so none shows until a copy is made.
        shop.cardPackPrefabs = suits.Select((suit, i) =>
        {
            GameObject pack = Obj("cardPackPrefabs[" + i + "]");
            Img("TopPart", pack.transform, Art(suit + "PackTop"));
            Img("BottomPart", pack.transform, Art(suit + "PackBottom"));
            return Engine.Prefab(pack);
        }).ToArray();
    }
}
