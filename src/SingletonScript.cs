/// <summary>
/// The game's shared state: the two save arrays and the values that scenes hand to each other.
/// Cash and the move count are kept multiplied by the key in wardrobe[156].
/// </summary>
public static class SingletonScript
{
    public static int[] variable_bouquet = new int[150];
    public static int[] variable_wardrobe = new int[200];
    // 1 marks a guide step as still pending.
    public static int[] guide_value = { 1, 1, 1, 1, 1, 1 };
    public static int[] cargo_export = new int[0];
    public static int crossway_index;
    public static int particles_index;
    public static int trailer_index;
    public static bool is_load_area;

    public delegate void change_cash(int cash_value, int count_value, int rating_value);
    public static event change_cash CashChange;

    public static bool CheckCash(int price_value)
    {
        if (variable_wardrobe[151] / variable_wardrobe[156] >= price_value)
        {
            variable_wardrobe[151] -= price_value * variable_wardrobe[156];
            CashUpdate();
            return true;
        }
        return false;
    }

    public static bool CheckCount()
    {
        if (variable_wardrobe[152] / variable_wardrobe[156] >= 1)
        {
            variable_wardrobe[152] -= variable_wardrobe[156];
            CashUpdate();
            return true;
        }
        return false;
    }

    public static void CashUpdate()
    {
        if (CashChange != null)
        {
            CashChange(variable_wardrobe[151] / variable_wardrobe[156], variable_wardrobe[152] / variable_wardrobe[156], variable_wardrobe[157]);
        }
    }

    // The full version; only the store sets wardrobe[154], and the store is not part of this code.
    public static bool CheckF()
    {
        return variable_wardrobe[154] > 0;
    }
}
