/*
 * Copies sprite arrays set in the inspector into static arrays, so other code can read card,
 * joker, back, book and clear-time images without a reference to this object. It also joins the
 * four suits and the jokers into ALLCard1. The first instance persists across scenes, and
 * duplicates destroy themselves. The static arrays are filled only in Start, so code that reads
 * them earlier finds null entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class Image_1 : MonoBehaviour
{
    public static Sprite[] Clover10 = new Sprite[13];
    public static Sprite[] Spade10 = new Sprite[13];
    public static Sprite[] Diamond10 = new Sprite[13];
    public static Sprite[] Heart10 = new Sprite[13];
    public static Sprite[] Joker10 = new Sprite[2];
    public static Sprite[] Back10 = new Sprite[1];
    /// <summary>
    /// Filled in Start with 13 sprites from each suit and then 2 jokers: indices 0-12 come from
    /// Clover10, 13-25 from Spade10, 26-38 from Diamond10, 39-51 from Heart10 and 52-53 from
    /// Joker10.
    /// </summary>
    public static Sprite[] ALLCard1 = new Sprite[54];
    public Sprite[] Clover1;
    public Sprite[] Spade1;
    public Sprite[] Diamond1;
    public Sprite[] Heart1;
    public Sprite[] Joker1;
    public Sprite[] Back1;
    public Sprite[] Book1;
    public static Sprite[] Book10;
    public Sprite[] ClearTime1;
    public static Sprite[] ClearTime10 = new Sprite[2];
    
    // シングルトン用の静的インスタンス（プロパティに変更）
    public static Image_1 Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject); // シーン遷移してもオブジェクトを破棄しない
            Instance = this;
        }
        else
        {
            Destroy(gameObject); // 重複するインスタンスを破棄
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        CopySprites(Clover1, Clover10);
        CopySprites(Spade1, Spade10);
        CopySprites(Diamond1, Diamond10);
        CopySprites(Heart1, Heart10);
        CopySprites(Joker1, Joker10);
        CopySprites(Back1, Back10);
        Book10 = new Sprite[Book1.Length]; // Book10 を適切なサイズに初期化
        CopySprites(Book1, Book10);
        CopySprites(ClearTime1, ClearTime10);

        int index = 0;
        index = AddToAllCards(Clover10, index);
        index = AddToAllCards(Spade10, index);
        index = AddToAllCards(Diamond10, index);
        index = AddToAllCards(Heart10, index);
        index = AddToAllCards(Joker10, index);
    }

    private void CopySprites(Sprite[] source, Sprite[] destination)
    {
        // Copies only up to the shorter length, so a 10-element source leaves destination entries
        // 10 to 12 unchanged.
        for (int i = 0; i < Mathf.Min(source.Length, destination.Length); i++)
        {
            destination[i] = source[i];
        }
    }

    /// <summary>
    /// Writes from startIndex onward, drops any entry past the end of ALLCard1 and returns the next
    /// free index. After Clover10 and Spade10 the index is 26.
    /// </summary>
    private int AddToAllCards(Sprite[] source, int startIndex)
    {
        for (int i = 0; i < source.Length; i++)
        {
            if (startIndex < ALLCard1.Length)
            {
                ALLCard1[startIndex++] = source[i];
            }
        }
        return startIndex;
    }
}
